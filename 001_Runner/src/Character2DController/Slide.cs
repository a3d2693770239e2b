/*
 * While sliding, pushes the rigidbody with a force along a stored direction on every physics step,
 * but only with ground contact or when no ground checker is set, and can clamp its per-axis speed.
 * Move starts a slide; when limitedByTime is set it becomes a timed slide, and Invoke calls Stop
 * after timeLimit seconds. Stop clears both the direction and the sliding flag, whether it is
 * called directly or by the timer.
 */
using UnityEngine;

namespace Character2DController {
	[RequireComponent(typeof(Rigidbody2D))]
	public class Slide : Action {

		#region Fields

		[SerializeField]
		protected bool m_clampVelocity;
		[SerializeField]
		protected float m_movementImpulse;
		[SerializeField]
		protected Vector2 m_minimunVelocity;
		[SerializeField]
		protected Vector2 m_maximunVelocity;

		[SerializeField]
		protected bool m_limitedByTime = false;
		[SerializeField]
		protected float m_timeLimit;

		[SerializeField]
		protected GroundChecker m_groundChecker = null;

		protected bool m_sliding;
		protected Vector2 m_direction;

		#endregion

		#region Properties

		public bool clampVelocity {
			get { return m_clampVelocity; }
			set { m_clampVelocity = value; }
		}

		public float movementImpulse { get { return m_movementImpulse; } }

		public Vector2 minimunVelocity {
			get { return m_minimunVelocity; }
			set { m_minimunVelocity = value; }
		}

		public Vector2 maximunVelocity {
			get { return m_maximunVelocity; }
			set { m_maximunVelocity = value; }
		}

		public bool limitedByTime {
			get { return m_limitedByTime; }
			set { m_limitedByTime = value; }
		}

		public float timeLimit { get{ return m_timeLimit; } }

		public GroundChecker groundChecker { get { return m_groundChecker; } }

		#endregion

		#region Implementation of Enable

		public override bool isRunning { get { return m_sliding; } }
		public Vector2 direction { get{ return m_direction; } }

		private void Awake(){
			m_sliding = false;
		}

		/// <summary>
		/// The clamp runs on every sliding step even when the force was skipped in the air, so
		/// speed in the air is still held inside the band.
		/// </summary>
		private void FixedUpdate(){
			if (m_sliding) {
				Motion( direction );
				if (clampVelocity) {
					Vector2 velocity = rigidbody2D.velocity;
					// With min 2 and max 8, x = -10 becomes -8 and x = 0 becomes 2.
					velocity.x = (velocity.x >= 0) ? Mathf.Clamp(velocity.x, m_minimunVelocity.x, m_maximunVelocity.x) : Mathf.Clamp(velocity.x, -m_maximunVelocity.x, -m_minimunVelocity.x);
					velocity.y = (velocity.y >= 0) ? Mathf.Clamp(velocity.y, m_minimunVelocity.y, m_maximunVelocity.y) : Mathf.Clamp(velocity.y, -m_maximunVelocity.y, -m_minimunVelocity.y);
					if( rigidbody2D.velocity != velocity ){
						rigidbody2D.velocity = velocity;
					}
				}
			}
		}

		private void Motion( Vector2 direction ){
			if (groundChecker!=null)
			{
				if(groundChecker.isColliding ){
					rigidbody2D.AddForce (movementImpulse * direction);
				}
			} else {
				rigidbody2D.AddForce (movementImpulse * direction);
			}
		}


		#endregion

		#region	Interface

		public virtual void Move(Vector2 direction){
			if (limitedByTime) {
				Move(direction, timeLimit);
			} else {
				// An untimed Move does not cancel a Stop still pending from an earlier timed
				// slide, so that timer can still end this slide.
				m_sliding = true;
				m_direction = direction;
			}
		}

		public virtual void Move( Vector2 direction, float time ){
			m_sliding = true;
			m_direction = direction;
			// A new timed slide drops the Stop still pending from an earlier one.
			CancelInvoke("Stop");
			// Stop is invoked by name, so renaming it would silently disable timed slides.
			Invoke("Stop", time);
		}

		public virtual void Stop(){
			m_direction = Vector2.zero;
			m_sliding = false;
		}

		#endregion
	}
}
