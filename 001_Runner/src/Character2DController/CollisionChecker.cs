/*
 * Tracks whether this object is touching anything on the layers in m_collisionMask, optionally
 * counting only contacts that involve the collider in m_collider, and raises enter and exit when
 * that state changes. Unity's collision callbacks drive the flag: enter and stay can only switch
 * it on, and exit switches it off when the leaving contact passes the same filter.
 */
using UnityEngine;

namespace Character2DController {
	[RequireComponent(typeof(Collider2D))]
	public class CollisionChecker : MonoBehaviour {

		public delegate void CollisionEVT(CollisionChecker checker);
		public event CollisionEVT enter;
		public event CollisionEVT exit;
		[SerializeField]
		protected Collider2D m_collider = null;
		[SerializeField]
		protected LayerMask m_collisionMask = 0;

		protected bool m_colliding;
		public virtual bool isColliding { get { return m_colliding; } }

		void Awake() {
			m_colliding = false;
		}

		/// <summary>
		/// Enter fires only on a false-to-true change, so a second filtered collider touching while
		/// already colliding raises no event, and a collider that fails the filter leaves the state.
		/// </summary>
		protected void OnCollisionEnter2D(Collision2D collision) {
			bool lastState = m_colliding;
			m_colliding = lastState || Filter(collision);
			if (!lastState && isColliding && enter != null) {
				enter(this);
			}
		}

		protected void OnCollisionStay2D(Collision2D collision) {
			// Stay re-checks only while not colliding, so a contact that failed the filter on
			// enter but passes later still switches the state on and fires enter.
			if (!isColliding) {
				bool lastState = isColliding;
				m_colliding = Filter(collision);
				if (!lastState && isColliding && enter != null) {
					enter(this);
				}
			}
		}

		protected void OnCollisionExit2D(Collision2D collision) {
			// Any one filtered contact leaving clears the state, even if another filtered contact
			// is still touching; a later Stay callback from that remaining contact sets it again
			// and fires enter again.
			if (Filter(collision)) {
				m_colliding = false;
				if (exit != null) {
					exit(this);
				}
			}
		}

		protected virtual bool Filter( Collision2D collision ) {
			bool filterResult = false;
			// Bit n of the mask must be set for a collider on layer n; for example, layer 8 passes
			// only if the mask value has bit 256 set.
			if ((m_collisionMask.value & (1 << collision.gameObject.layer)) > 0) {
				// With no own collider assigned the layer test alone decides; otherwise some
				// contact point must report m_collider as its otherCollider.
				if (m_collider != null) {
					foreach (ContactPoint2D contact in collision.contacts) {
						if (contact.otherCollider.Equals( m_collider )) {
							filterResult = true;
							break;
						}
					}
				} else {
					filterResult = true;
				}
			}
			
			return filterResult;
		}
	}
}
