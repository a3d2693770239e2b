/*
 * Forwards collisions from any child of an object named "Indy", except the "UnderObstacle" child,
 * to the rope, passing the parent's Rigidbody2D.
 */
using UnityEngine;
using Runner;

namespace Runner
{
	public class RopeChild : MonoBehaviour 
	{
		[SerializeField]
		private RopeScript ropeFather;
	
		void OnCollisionEnter2D(Collision2D cInfo)
		{
			if(cInfo.collider.gameObject.name != "UnderObstacle" && cInfo.collider.gameObject.transform.parent.name == "Indy")
			{
				ropeFather.notifyCollision(cInfo.collider.gameObject.transform.parent.rigidbody2D);
			}
		}
	}
}
