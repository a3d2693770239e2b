/*
 * Drives a rolling barrel that is pushed either once at start or, when camera-activated, on every
 * physics step after it is seen, with per-axis speed held between limits. Its solid colliders
 * ignore the character's body and feet, so the character passes through while the trigger still
 * detects it. That trigger starts a break animation that ends by destroying the barrel.
 */
using UnityEngine;

namespace Runner
{
	public class BarrelScript : MonoBehaviour
	{
		[SerializeField]
		private Vector2 impulse;

		[SerializeField]
		private Vector2 minimunVelocity;
		[SerializeField]
		private Vector2 maximunVelocity;

		[SerializeField]
		private bool activateByCamera = false;

		[SerializeField]
		private Sprite[] _Animation;
		[SerializeField]
		private float _TimeBetweenFrames;

		private int index;
		private float frameTime;
		private bool _Animate;
		private SpriteRenderer mySpr;
		private float tmr;

		bool isVisible;

		// Use this for initialization
		void Start()
		{
			mySpr = GetComponent<SpriteRenderer> ();
			if (!activateByCamera) rigidbody2D.AddForce(impulse);

			Collider2D[] cols = GetComponents<Collider2D>();
			for (int i = 0; i < GetComponents<Collider2D>().Length; i++)
			{
				if (!cols[i].isTrigger)
				{
					Physics2D.IgnoreCollision(cols[i], Game.Instance.CharacterBody, true);
					Physics2D.IgnoreCollision(cols[i], Game.Instance.CharacterFeet, true);
				}
			}
		}

		// Update is called once per frame
		void Update()
		{
			if (rigidbody2D.velocity.x < 0)
			{
				// Spin scales with horizontal speed and turns against the direction of travel; for
				// velocity.x -2, maximunVelocity.x 3 and a 0.02 s frame it turns 2*3*0.02*10 = 1.2
				// degrees.
				transform.Rotate(new Vector3(0,0,Mathf.Abs(rigidbody2D.velocity.x) * maximunVelocity.x * Time.deltaTime*10));
			}
			else
			{
				transform.Rotate(new Vector3(0,0,Mathf.Abs(rigidbody2D.velocity.x) * maximunVelocity.x * Time.deltaTime*-10));
			}

			if (transform.position.y < -10)
				Destroy(gameObject);

			if(_Animate){
				if(frameTime >= _TimeBetweenFrames){
					if(index < _Animation.Length) {
						mySpr.sprite = _Animation[index];
						frameTime = 0;
						index++;
					} else {
						DestroyRock();
					}
				} else {
					frameTime += Time.deltaTime;
				}
			}
		}

		void FixedUpdate()
		{
			// isVisible only becomes true for camera-activated barrels, so barrels pushed in Start
			// get no further force or clamping.
			if (isVisible)
			{
				rigidbody2D.AddForce(impulse);

				Vector2 clampedVelocity = rigidbody2D.velocity;
				// Clamps each axis's magnitude into the minimum to maximum range while keeping its
				// sign, with zero treated as positive: with limits 1 and 5, 0.5 becomes 1 and -7
				// becomes -5.
				clampedVelocity.x = clampedVelocity.x >= 0.0f ? Mathf.Clamp(clampedVelocity.x, minimunVelocity.x, maximunVelocity.x) : Mathf.Clamp(clampedVelocity.x, -maximunVelocity.x, -minimunVelocity.x);
				clampedVelocity.y = clampedVelocity.y >= 0.0f ? Mathf.Clamp(clampedVelocity.y, minimunVelocity.y, maximunVelocity.y) : Mathf.Clamp(clampedVelocity.y, -maximunVelocity.y, -minimunVelocity.y);

				if (rigidbody2D.velocity != clampedVelocity)
					rigidbody2D.velocity = clampedVelocity;
			}
		}

		void OnBecameVisible()
		{
			if (activateByCamera)
				isVisible = true;
		}

		private void OnTriggerEnter2D(Collider2D cReference)
		{
			if(cReference.gameObject.transform.parent != null && cReference.gameObject.transform.parent.name == "Indy"){
				_Animate = true;
				SoundManager.Instance.Play("destroyboxbarrelsound");
			}
		}

		private void DestroyRock(){
			Destroy(gameObject);
		}
	}
}
