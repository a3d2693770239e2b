/*
 * Applies a force along a stored direction on every physics step while crouching is on, and can
 * clamp the rigidbody's speed per axis into a band. Duck turns crouching on with a zero direction,
 * Move turns it on with a direction, and Stop turns both off; FixedUpdate only reads the flag and
 * direction that these calls leave behind.
 */
using UnityEngine;

namespace Character2DController {
	public class Crouch : Action {

		#region Fields

		[SerializeField]
		protected bool m_clampVelocity;
		[SerializeField]
		protected float m_movementImpulse;
		[SerializeField]
		protected Vector2 m_minimunVelocity;
		[SerializeField]
		protected Vector2 m_maximunVelocity;

		protected bool m_crouching;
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



		#endregion

		#region Implementation of Action

		public override bool isRunning { get { return m_crouching; } }

		public Vector2 direction { get { return m_direction; } }

		private void Awake(){
			m_crouching = false;
			m_direction = Vector2.zero;
		}

		private void FixedUpdate(){
			if (m_crouching) {
				Motion(direction);
				if (clampVelocity) {
					Vector2 velocity = rigidbody2D.velocity;
					// Each axis is clamped by magnitude and keeps its sign: with min 1 and max 5,
					// x = 7 becomes 5, x = 0.2 becomes 1 and x = -7 becomes -5. An axis at exactly
					// 0 counts as positive and is raised to the minimum.
					velocity.x = ( velocity.x >= 0 )? Mathf.Clamp( velocity.x, m_minimunVelocity.x, m_maximunVelocity.x ) : Mathf.Clamp( velocity.x, -m_maximunVelocity.x, -m_minimunVelocity.x );
					velocity.y = ( velocity.y >= 0 )? Mathf.Clamp( velocity.y, m_minimunVelocity.y, m_maximunVelocity.y ) : Mathf.Clamp( velocity.y, -m_maximunVelocity.y, -m_minimunVelocity.y );
					// The velocity is written back only when the clamp changed it.
					if( rigidbody2D.velocity != velocity ){
						rigidbody2D.velocity = velocity;
					}
				}
			}
		}

		protected virtual void Motion( Vector2 direction ){
			rigidbody2D.AddForce (movementImpulse * direction);
		}

		#endregion

		#region Interface

		public virtual void Duck(){
			// With a zero direction the force is zero, so while ducking only the clamp acts on the
			// velocity.
			Move(Vector2.zero);
		}

		public virtual void Move( Vector2 direction ){
			m_direction = direction;
			m_crouching = true;
		}

		public virtual void Stop(){
			m_direction = Vector2.zero;
			m_crouching = false;
		}

		#endregion

	}
}
