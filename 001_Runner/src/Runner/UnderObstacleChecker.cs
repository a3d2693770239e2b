/*
 * Sets two bools on the parent's Animator every frame. "Cut Slide" is true for exactly one Update
 * after CutSlide is called and then resets, which makes a one-frame pulse. getCanJump returns a
 * flag that Awake sets to true.
 */
namespace Runner
{
	using UnityEngine;
	using Character2DController;

	public class UnderObstacleChecker : MonoBehaviour
	{
		private Slide slide;
		private Animator anim;
		private bool needSlide;
		private bool cutAnimation;
		private bool canJump;

		void Awake()
		{
			slide = transform.parent.GetComponent<Slide>();
			anim = transform.parent.GetComponent<Animator>();
			canJump = true;
		}

		void Update ()
		{
			anim.SetBool("Need Slide",needSlide);
			anim.SetBool("Cut Slide",cutAnimation);
			if(cutAnimation)
			{
				cutAnimation = false;
			}
		}

		public bool getCanJump()
		{
			return canJump;
		}

		public void CutSlide()
		{
			cutAnimation = true;

		}

	}
}
