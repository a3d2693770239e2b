/*
 * A swinging rope. A RopeChild collision makes notifyCollision tie the runner's body to ropeEnd
 * with a DistanceJoint2D. It also moves the rope to layer 16, makes the segments dynamic and
 * pushes them with impulseForce. Each physics step, checkLeaveRope releases the runner with a
 * forward push once ropeEnd's z angle is between 40 and 60 degrees, or drops the runner if it was
 * caught. A touch outside the m_touchExclusion colliders also releases it. Update mirrors the
 * joint's enabled state into the "Rope" animator bool.
 */
using UnityEngine;
using System;
using Runner;

namespace Runner
{
	public class RopeScript : MonoBehaviour 
	{
		[SerializeField]
		private Vector2 impulseForce;
		
		[SerializeField]
		private GameObject ropeEnd;

		[SerializeField] 
		protected LayerMask m_touchExclusion;
		
		private DistanceJoint2D ropedj;
		// Use this for initialization
		void Start () 
		{
			ropedj = null;
		}
		
		// Update is called once per frame
		void Update () 
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began)
				{
					OnPointerDown(new Vector3(touch.position.x, touch.position.y, 0));
				}
			}
			if(ropedj != null)
			{
				Runner.Game.Instance.character.animator.SetBool("Rope", ropedj.enabled);
			}
		}
		
		void FixedUpdate()
		{
			checkLeaveRope();
		}
		
		/// <summary>
		/// The first call adds the joint; a second hit before release sets up the same joint
		/// again, so releasing it lets go of the runner.
		/// </summary>
		public void notifyCollision(Rigidbody2D rig)
		{
			if(ropedj == null)
				ropedj = ropeEnd.AddComponent<DistanceJoint2D>();
			ropedj.distance = 0.2f;
			ropedj.connectedAnchor = new Vector2(0.56f, 0.91f);
			ropedj.collideConnected = true;
			ropedj.connectedBody = rig;
			
			SetLayerRecursively(gameObject, 16);
			
			// Only the first child and its descendants become dynamic, and the root keeps its own
			// kinematic setting.
			OffKinematicRecursively(transform.GetChild(0).gameObject);
			
			// The same force goes to every object in the hierarchy, the root included.
			AddForceRecursively(gameObject, impulseForce);
		}
		
		private void checkLeaveRope()
		{
			// The runner is released only while ropeEnd's z angle reads 40 to 60 degrees and the
			// joint still holds a body.
			if(ropeEnd.transform.eulerAngles.z >= 40.0f && ropeEnd.transform.eulerAngles.z <= 60.0f && ropedj.enabled && ropedj.connectedBody != null)
			{
				GameObject rigGO = ropedj.connectedBody.gameObject;
				
				// Cuidar a velocidade para que mantenho a velocidade "máxima" do personagem
				
				rigGO.GetComponent<Character2DController.Run>().increaseMaxVelocityForAWhile(new Vector2(30.0f, 0.0f), 0.3f);
				ropedj.enabled = false;
				ropedj.connectedBody = null;
				// A flat push of 500 on x follows the short rise in max velocity.
				rigGO.rigidbody2D.AddForce(new Vector2(500, 0));
				DeleteComponentRecursively(gameObject);
			}
			
			if(Runner.Game.Instance.Catched && ropedj != null)
			{
				if(ropedj.enabled && ropedj.connectedBody != null)
				{
					ropedj.enabled = false;
					ropedj.connectedBody = null;
					DeleteComponentRecursively(gameObject);
				}
			}
		}
		
		void OnPointerDown(Vector3 pointer)
		{
			// A touch is ignored when a collider in m_touchExclusion lies under it.
			if(Overlap (pointer, m_touchExclusion))
				return;

			if(ropedj != null)
			{
				if(ropedj.enabled && ropedj.connectedBody != null)
				{
					ropedj.enabled = false;
					ropedj.connectedBody = null;
					DeleteComponentRecursively(gameObject);
				}
			}
		}
		
		
		private void SetLayerRecursively(GameObject obj, int newLayer)
		{
			obj.layer = newLayer;
			foreach (Transform child in obj.transform) 
			{
				SetLayerRecursively(child.gameObject, newLayer);
			}
		}

		
		
		/// <summary>
		/// Only RopeChild components are removed. The rope keeps its bodies and joint but stops
		/// reporting collisions, so it can't grab again.
		/// </summary>
		private void DeleteComponentRecursively(GameObject obj)
		{
			if(obj.GetComponent<RopeChild>() != null)
			{
				UnityEngine.Object.Destroy(obj.GetComponent<RopeChild>());
			}
			foreach (Transform child in obj.transform) 
			{
				DeleteComponentRecursively(child.gameObject);
			}
		}
		
		private void OffKinematicRecursively(GameObject obj)
		{
			obj.rigidbody2D.isKinematic = false;
			foreach (Transform child in obj.transform) 
			{
				OffKinematicRecursively(child.gameObject);
			}
		}
		
		
		private void AddForceRecursively(GameObject obj, Vector2 force)
		{
			obj.rigidbody2D.AddForce(force);
			foreach (Transform child in obj.transform) 
			{
				AddForceRecursively(child.gameObject, force);
			}
		}
		
		
		/// <summary>
		/// Converts the screen point through each camera and returns true at the first camera that
		/// has a collider in layerMask under the point.
		/// </summary>
		bool Overlap(Vector2 point, int layerMask)
		{
			bool ret = false;
			foreach(Camera camera in Camera.allCameras)
			{
				Vector3 wp = camera.ScreenToWorldPoint(point);
				Collider2D col  = Physics2D.OverlapPoint(wp, layerMask);
				if(col != null)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}
		
	}
}
