/*
 * Moves a boar with a constant force and per-axis speed clamping once a camera sees it, or gives
 * it a single push at start when it is not camera-activated; in that case isVisible is never set,
 * so no per-step force or clamp applies. The sound plays on becoming visible and once more after a
 * second of visible physics time. A collision with a child of an object named "Indy" turns off the
 * boar's collisions with the character's body and feet, detaches it from its parent, and plays a
 * clash animation that returns to running after 0.2 seconds. The character's death and the catch
 * happen only when no object named "Continue" is found.
 */
using UnityEngine;

namespace Runner
{
    public class WildBoarScript : MonoBehaviour
    {
        [SerializeField]
        private Vector2 impulse;
        [SerializeField]
        private Vector2 minimunVelocity;
        [SerializeField]
        private Vector2 maximunVelocity;

        [SerializeField]
        private bool activateByCamera;

        private bool isVisible = false;
        private float timeToSoundAgain;
        private bool SoundAgain = false;

		private bool _Clash = false;
        private float _TimeClash;

        void Start()
        {
            // A positive x impulse only logs an error (it says the boar's X impulse must be below
            // 0) and skips the start push.
            if (impulse.x > 0)
            {
                Debug.LogError("El valor en X del Impulso del Jabali debe ser menor que 0");
            }
            else if (activateByCamera == false)
            {
                rigidbody2D.AddForce(this.impulse);
            }
        }

        void FixedUpdate()
        {
            if (isVisible)
            {

                rigidbody2D.AddForce(this.impulse);

                //maximum velocity

                Vector2 velocity = rigidbody2D.velocity;
                // With min 2 and max 6, x = -8 becomes -6 and x = -1 becomes -2; an x of exactly 0
                // is raised to +2, the positive direction.
                velocity.x = (velocity.x >= 0) ? Mathf.Clamp(velocity.x, this.minimunVelocity.x, this.maximunVelocity.x) : Mathf.Clamp(velocity.x, -maximunVelocity.x, -this.minimunVelocity.x);
                velocity.y = (velocity.y >= 0) ? Mathf.Clamp(velocity.y, this.minimunVelocity.y, this.maximunVelocity.y) : Mathf.Clamp(velocity.y, -this.maximunVelocity.y, -this.minimunVelocity.y);
                if (rigidbody2D.velocity != velocity)
                {
                    rigidbody2D.velocity = velocity;
                }

                // The second sound plays once visible time reaches 1 second; after that the
                // counter keeps growing, but SoundAgain blocks any replay.
                if (timeToSoundAgain >= 1 && SoundAgain != true)
                {
                    SoundManager.Instance.Play("wildboarsound");
                    SoundAgain = true;
                }
                else
                {
                    timeToSoundAgain += Time.fixedDeltaTime;
                }
            }

            // The clash timer runs whether the boar is visible or not; inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            if (_Clash)
            {
                if (_TimeClash >= 0.2f)
                {
                    GetComponent<Animator>().SetTrigger("Run");
                    _Clash = false;
                }
                else
                {
                    _TimeClash += Time.deltaTime;
                }
            }
        }

        void OnBecameVisible()
        {
            if (this.activateByCamera)
            {
                SoundManager.Instance.Play("wildboarsound");

                this.isVisible = true;
            }
        }

        void OnCollisionEnter2D(Collision2D cInfo)
        {
            // Only colliders whose parent is named "Indy" count.
            if (cInfo.collider.gameObject.transform.parent != null && cInfo.collider.gameObject.transform.parent.name == "Indy")
            {
                if (GameObject.Find("Continue") == null)
                {
                    // Ignoring both character colliders stops further contacts with the character,
                    // so each branch runs at most once for those colliders.
                    Physics2D.IgnoreCollision(this.collider2D, Game.Instance.CharacterBody);
                    Physics2D.IgnoreCollision(this.collider2D, Game.Instance.CharacterFeet);
                    // Once detached, the boar no longer follows its former parent's transform.
                    this.transform.parent = null;
                    GetComponent<Animator>().SetTrigger("Clash");
					Game.Instance.character.animator.SetTrigger("Die");
					Catch();
                    _Clash = true;
                }
                else
                {
                    Physics2D.IgnoreCollision(this.collider2D, Game.Instance.CharacterBody);
                    Physics2D.IgnoreCollision(this.collider2D, Game.Instance.CharacterFeet);
                    this.transform.parent = null;
                    GetComponent<Animator>().SetTrigger("Clash");
                    _Clash = true;
                }              
            }
        }

        /// <summary>
        /// The report to Game is skipped when Game.Instance is not set.
        /// </summary>
        private void Catch()
        {
            if (Game.Instance != null)
            {
                Game.Instance.Catch( this );
            }
        }
    }
}
