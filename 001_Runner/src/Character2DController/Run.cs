/*
 * Drives a rigidbody with a force along a stored direction on every physics step, optionally
 * clamping per-axis speed into a band whose upper bound can be raised permanently or for a while.
 * Move sets the direction, Stop clears it, and Pause and Resume save and restore it while blocking
 * all forces. Force is applied only with ground contact, unless no ground checker is set or the
 * game character's parachute is active. A timed raise remembers the old maximum in
 * maximunVelocityTemp, counts fixed time, then steps the x maximum back down by 2 per step until
 * the old value is restored.
 */
using System;
using UnityEngine;
using Runner;

namespace Character2DController
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Run : Action
    {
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
        protected GroundChecker m_groundChecker = null;

        /// <summary>
        /// Holds the direction saved by Pause so that Resume can restore it.
        /// </summary>
        protected Vector2 m_directionTMP;
        protected Vector2 m_direction;
        protected bool m_paused;

        /// <summary>
        /// Timed-raise state: duringTime is the length of the raise, timeElapsed counts fixed time,
        /// maximunVelocityTemp is the maximum to return to (zero means no raise is pending), and
        /// decelerate marks the step-down phase.
        /// </summary>
        float duringTime;
        float timeElapsed;
        Vector2 maximunVelocityTemp;
        bool decelerate = false;

        #endregion

        #region Properties

        public bool clampVelocity
        {
            get { return m_clampVelocity; }
            set { m_clampVelocity = value; }
        }

        public float movementImpulse
        {
            get { return m_movementImpulse; }
            set { m_movementImpulse = value; }
        }

        public Vector2 minimunVelocity
        {
            get { return m_minimunVelocity; }
            set { m_minimunVelocity = value; }
        }

        public Vector2 maximunVelocity
        {
            get { return m_maximunVelocity; }
            set { m_maximunVelocity = value; }
        }

        public GroundChecker groundChecker { get { return m_groundChecker; } }

        public Vector2 direction { get { return m_direction; } }

        #endregion

        #region Implementation of Action

        /// <summary>
        /// Move called while paused can set a direction, so the pause check keeps such a state from
        /// reporting as running.
        /// </summary>
        public override bool isRunning { get { return ( ( direction != Vector2.zero ) && (! m_paused ) )? true : false; } }


        private void Awake()
        {
            m_paused = false;
            m_direction = Vector2.zero;
            m_directionTMP = Vector2.zero;
  
        }

        public virtual void FixedUpdate()
        {
            // Everything in this block, including the timed-raise countdown, advances only while a
            // direction is set, so stopping or pausing also freezes the countdown.
            if (direction != Vector2.zero)
            {			
      
                Motion( direction );
                if (clampVelocity) {
					Vector2 velocity = rigidbody2D.velocity;
					// Clamping is sign-aware per axis, as in Crouch: negative speeds are held
					// between -max and -min.
					velocity.x = (velocity.x >= 0) ? Mathf.Clamp( velocity.x, m_minimunVelocity.x, m_maximunVelocity.x) : Mathf.Clamp( velocity.x, -m_maximunVelocity.x, -m_minimunVelocity.x );
					velocity.y = (velocity.y >= 0) ? Mathf.Clamp( velocity.y, m_minimunVelocity.y, m_maximunVelocity.y ) : Mathf.Clamp( velocity.y, -m_maximunVelocity.y, -m_minimunVelocity.y );
					if( rigidbody2D.velocity != velocity ){
						rigidbody2D.velocity = velocity;
					}
				}

                // Example: max x is 10 and increaseMaxVelocityForAWhile((4,0), 1) makes it 14 with
                // temp 10. Once timeElapsed passes 1 the step-down starts, the maximum goes 14,
                // then 12, then 10, and on the next step the full temp vector is restored and temp
                // is cleared.
                if ( timeElapsed > duringTime && maximunVelocityTemp != m_maximunVelocity && maximunVelocityTemp != Vector2.zero)
                {
                    timeElapsed = 0;
                    duringTime = 0;
                    decelerate = true;


                }
                else if (maximunVelocityTemp != Vector2.zero)
                {
                    timeElapsed += Time.fixedDeltaTime;
                }

                if (decelerate)
                {
                    // Only x steps down. The restore assigns the whole saved vector, so any y
                    // change or increaseMaxVelocity made during the raise is dropped at that
                    // point.
                    if (maximunVelocityTemp.x < m_maximunVelocity.x)
                    {
                        // Max keeps the step from undershooting the saved value.
                        m_maximunVelocity.x = Mathf.Max(m_maximunVelocity.x - 2f, maximunVelocityTemp.x);
                    }
                    else if (maximunVelocityTemp.x >= m_maximunVelocity.x)
                    {
                        decelerate = false;
                        m_maximunVelocity = maximunVelocityTemp;
                        maximunVelocityTemp = Vector2.zero;
                    }
                }
            }
        }

		/// <summary>
		/// Blocking forces here while paused also covers the one-off pushes from Step.
		/// </summary>
		protected virtual void Motion( Vector2 direction ){
            if (m_paused)
            {
                return;
            }
            if (groundChecker!=null)
            {
                if (groundChecker.isColliding)
                {
                    rigidbody2D.AddForce(movementImpulse * direction);
                }
                else if (Game.Instance.character.ParachuteActive)
                {
                    rigidbody2D.AddForce(movementImpulse * direction);
                } 
            }else{
				rigidbody2D.AddForce (movementImpulse * direction);
			}
		}

        #endregion

        #region	Interface

        public virtual void Move(Vector2 direction)
        {
            m_direction = direction;
        }

        /// <summary>
        /// Applies one step's force now, without changing the stored direction and without
        /// clamping.
        /// </summary>
        public virtual void Step(Vector2 direction)
        {
            Motion(direction);
        }

        public virtual void Stop()
        {
            if (direction != Vector2.zero)
            {
                m_direction = Vector2.zero;
            }
        }

        public virtual void Pause()
        {
            // The direction is saved before Stop clears it; calling Pause a second time before
            // Resume saves the cleared zero, so Resume then restores no motion.
            m_paused = true;
            m_directionTMP = direction;
            Stop();
        }

        public virtual void Resume()
        {
            m_paused = false;
            Move(m_directionTMP);
        }

        public virtual void increaseMaxVelocity(Vector2 quantityToSum)
        {
            m_maximunVelocity += quantityToSum;
        }
        /// <summary>
        /// A second timed raise while one is pending takes the current, already raised maximum as
        /// the value to return to.
        /// </summary>
        public virtual void increaseMaxVelocityForAWhile(Vector2 quantityToSum, float duration)
        {
            maximunVelocityTemp = m_maximunVelocity;
            m_maximunVelocity += quantityToSum;
            duringTime = duration;
            timeElapsed = 0;
        }
        public virtual void decreaseMaxVelocity(Vector2 quantityToRest)
        {
            m_maximunVelocity -= quantityToRest;
        }
        public virtual Vector2 obtainMaxVelocity()
        {
            return m_maximunVelocity;
        }

        #endregion

    }
}
