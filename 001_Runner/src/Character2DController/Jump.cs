/*
 * Each Leap pushes the rigidbody with a force of direction times impulse, but only while the
 * ground checker reports contact, or on every call if no checker is set. After a leap with a
 * checker, m_jumped is set and locked for lockInterval seconds. Once the lock ends, the first
 * physics step with ground contact clears m_jumped.
 */
using UnityEngine;

namespace Character2DController {
	[RequireComponent(typeof(Rigidbody2D))]
	public class Jump : Action {

		#region Fields

		[SerializeField]
		protected float m_impulse;

		[Range( 0 ,0.16f )]
		[SerializeField]
		protected float m_lockInterval;

		[SerializeField]
		protected GroundChecker m_groundChecker = null;

		protected bool m_locked;
		protected bool m_jumped;
		protected Vector2 m_direction;
		#endregion

		#region Properties

		public float impulse {
			get { return m_impulse; }
			set { m_impulse = value; }
		}

		public float lockInterval {
			get { return m_lockInterval; }
			set { m_lockInterval = value; }
		}

		public GroundChecker groundChecker {
			get { return m_groundChecker; }
		}


		#endregion

		#region Implementation of Enable

		public override bool isRunning { get { return m_jumped; } }
		public Vector2 direction { get{ return m_direction; } set{ m_direction = value; } }

		private void Awake(){
			m_locked = false;
		}

		private void FixedUpdate(){
			// The lock stops the contact that is still present at takeoff from clearing m_jumped
			// in the first steps after the leap.
			if (m_groundChecker != null && m_groundChecker.isColliding && !m_locked) {
				m_jumped = false;
			}
		}

		#endregion

		#region	Interface

		public virtual void Leap( Vector2 direction ){
			this.direction = direction;
			if(groundChecker != null){
				if( groundChecker.isColliding ){
					rigidbody2D.AddForce(this.direction * impulse);
				}
			}else{
				rigidbody2D.AddForce(this.direction * impulse);
			}
			// FixedUpdate is the only place that clears m_jumped, and it needs a checker, so the
			// flag is set only when a checker exists.
			if (m_groundChecker != null) {
				m_jumped = true;
				m_locked = true;
				// Unlock is invoked by name, so renaming it would silently stop the lock from
				// ending.
				Invoke ("Unlock", lockInterval);
			}
		}

		#endregion

		protected virtual void Unlock(){
			m_locked = false;
		}

	}
}
