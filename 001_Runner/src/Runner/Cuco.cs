/*
 * A chaser that runs toward the player character through the Run component. Reaching the
 * character's x or touching the target collider counts as a catch, and a trigger tagged
 * "JumpCollider" starts a jump. On each physics step it also keeps itself within maxDistanceToChar
 * behind the character and raises Run's maximum speed each time the character covers another
 * distanceToIncVelocity. A jump pauses Run and sets gravity; IsJump and IsFall track the jump
 * against the jump collider's middle and destination points, and landing removes gravity and
 * resumes Run. Animator parameters are fed from the velocity each frame.
 */
using UnityEngine;
using Character2DController;

namespace Runner
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(Character2DController.Run))]
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class Cuco : MonoBehaviour
    {
        [SerializeField]
        private Vector2 m_initialDirection = Vector2.zero;
        [SerializeField] private int jumpGravity;

        [SerializeField]
        private Vector2 maxRangeVelocity;
        [SerializeField]
        private Vector2 increaseVelocityQuantity;
        [SerializeField]
        private float distanceToIncVelocity;
        [SerializeField]
        private float maxDistanceToChar;



        private Collider2D m_target;
        private JumpColliderScript m_jumpCollider;
        protected Animator m_animator;
        private Run m_run;
        private float lastDistance;

        private bool IsJump;
        private bool IsFall;
        private bool Gravity;


        public Collider2D target { get { return m_target; } set { m_target = value; } }

        public Animator animator { get { return m_animator; } }

        public Vector2 velocity
        {
            get
            {
                return (rigidbody2D != null) ? rigidbody2D.velocity : Vector2.zero;
            }
            set
            {
                if (rigidbody2D != null)
                {
                    rigidbody2D.velocity = value;
                }
            }
        }



        private void Awake()
        {
            m_animator = GetComponent<Animator>();
            m_run = GetComponent<Run>();
            m_jumpCollider = GetComponent<JumpColliderScript>();
            // The target is the BoxCollider2D on the object that GameObject.Find returns for
            // "Body"; the trigger catch works only while it is set.
            m_target = GameObject.Find("Body").GetComponent<BoxCollider2D>();
        }

        private void Start()
        {
            // Start runs after the Awake calls of this object's components, so Run's Awake reset
            // has already happened and does not overwrite this direction.
            m_run.Move(m_initialDirection);
        }

        private void Update()
        {
            animator.SetFloat("Velocity", velocity.magnitude);
            animator.SetFloat("Vertical Velocity", velocity.y);
            animator.SetBool("Gravity", Gravity);
        }

        private void FixedUpdate()
        {
            // Reaching or passing the player's x counts as a catch, checked every physics step
            // while the game is not already in the caught state.
            if (!Game.Instance.Catched && transform.position.x >= Game.Instance.character.transform.position.x)
            {
                Catch();
            }
            // Example: with the character at 50 and maxDistanceToChar 12, a chaser at x = 30 snaps
            // to 38 and keeps its y.
            if (Game.Instance.character.transform.position.x - transform.position.x > maxDistanceToChar)
            {
                transform.position = new Vector2(Game.Instance.character.transform.position.x - maxDistanceToChar, transform.position.y);
            }
            
            // lastDistance starts at 0. With distanceToIncVelocity 20, the first raise happens
            // when the character reaches x = 20.3, the next at 40.3, and so on. A raise is allowed
            // while the max x is at most maxRangeVelocity.x, so the cap can be passed by one
            // increase: with a range of 12 and an increase of 2, a max of 12 becomes 14.
            if( distanceToIncVelocity + lastDistance <= Game.Instance.character.transform.position.x  )
            {
                lastDistance = Game.Instance.character.transform.position.x;

                if (m_run.obtainMaxVelocity().x <= maxRangeVelocity.x){

                m_run.increaseMaxVelocity(increaseVelocityQuantity);
                                          
                }

            }

            // The rise ends once x passes the jump collider's middle point; the fall ends once y
            // drops to its destination height.
            if (IsFall == false && IsJump == true)
            {
                if( transform.position.x >= m_jumpCollider.middlePointPosition())
                {
                    IsFall = true;
                }
            }

            if (IsJump == true && IsFall == true)
            {
                if (transform.position.y <= m_jumpCollider.destinyYPosition() )
                {
                    // Landing turns gravity off and zeroes the vertical speed so the chaser moves
                    // level again, then Run resumes the direction saved when the jump paused it.
                    rigidbody2D.gravityScale = 0;
                    IsJump = false;
                    IsFall = false;
                    Gravity = false;
                    velocity = new Vector2(velocity.x, 0);
                    m_run.Resume();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // All trigger handling needs target to be set, so after a catch, which clears it, jump
            // colliders are ignored as well.
            if (target != null)
            {
                if (other.Equals(target))
                {
                    Catch();
                }
                else if (other.CompareTag("JumpCollider"))
                {
                    // Pause saves the run direction for the Resume at landing. The triggering
                    // collider's script replaces the one found in Awake, and FixedUpdate then
                    // reads its points.
                    m_run.Pause();
                    m_jumpCollider = other.gameObject.GetComponent<JumpColliderScript>();
                    rigidbody2D.gravityScale = jumpGravity;
                    Jump(transform.up);
                    IsJump = true;
                    Gravity = true;
                }
            }
        }

        private void Catch()
        {
            animator.SetTrigger("Reach");
            m_run.Stop();
            velocity = Vector2.zero;
            // Clearing target prevents a second catch through the trigger; the catch check in
            // FixedUpdate relies on Game.Instance.Catched instead.
            target = null;
            if (Game.Instance != null)
            {
                Game.Instance.Catch();
            }
        }
        public virtual void Jump(Vector2 direction)
        {
        }


    }
}
