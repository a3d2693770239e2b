/*
 * Chases the game character along x. On each physics step it pushes its rigidbody with a force,
 * clamps its speed, keeps itself inside a distance window behind the character and tunes its top
 * speed to the gap. Touching the character's body or feet outside the caught state plays the death
 * trigger, reports the catch to Game and stops running. While caught it coasts to a halt, and once
 * the caught state ends it runs right again. _InitialDirection is both the run direction and the
 * on/off switch: StopRun zeroes it and CheckReviveTarget restores it.
 */
using UnityEngine;
using Runner;

public class CucoReloaded : MonoBehaviour
{
    [SerializeField]
    private Vector2 _InitialDirection;
    [SerializeField]
    private float _Impulse;
    [SerializeField]
    private Vector2 _MaxVelocity;
    [SerializeField]
    private Vector2 _MinVelocity;
    [SerializeField]
    private Vector2 _VelocityUpFactor;
    [SerializeField]
    private Vector2 _MetersToUpVelocity;
    [SerializeField]
    private Vector2 _MaxDistanceToTarget;
    [SerializeField]
    private bool _ClampVelocity;

    private bool _RunPaused = false;
    private Vector2 _LastDirection;

    private void FixedUpdate()
    {
        if (_InitialDirection != Vector2.zero)
        {
            // A zero direction means stopped.
            Run(_InitialDirection);
            if (_ClampVelocity)
            {
                Vector2 velocity = rigidbody2D.velocity;
                velocity.x = (velocity.x >= 0) ? Mathf.Clamp(velocity.x, _MinVelocity.x, _MaxVelocity.x) : Mathf.Clamp(velocity.x, -_MaxVelocity.x, -_MinVelocity.x);
                velocity.y = (velocity.y >= 0) ? Mathf.Clamp(velocity.y, _MinVelocity.y, _MaxVelocity.y) : Mathf.Clamp(velocity.y, -_MaxVelocity.y, -_MinVelocity.y);
                if (rigidbody2D.velocity != velocity)
                {
                    rigidbody2D.velocity = velocity;
                }
            }
        }

        // The position clamp runs first, so the speed tuning and the distance reset below read the
        // clamped position.
        CheckDistanceToTarget();
        CheckCatchTarget();
        CheckReviveTarget();
        VelocityControl();
        CheckRestablishDistance();
    }

    void OnTriggerEnter2D(Collider2D cReference)
    {
        if (Game.Instance.Catched == false)
        {
            // The object is caught only by the character's body or feet colliders as held by Game,
            // and only once per caught state, because of the Catched check.
            if (cReference.Equals(Game.Instance.CharacterBody) || cReference.Equals(Game.Instance.CharacterFeet))
            {
                Game.Instance.character.animator.SetTrigger("Die");
                Game.Instance.Catch( this );
                Game.Instance.character.AnimationScaleRun = true;
                StopRun();
            }
        }
    }

    /// <summary>
    /// Speed tuning with a dead zone. Within 5 units behind the character the max x speed drops by
    /// 2 while it is at least 9; more than 8 behind, it rises by 2 while it is at most 7. For
    /// example, 11 becomes 9 and then 7 over two close steps. Between 5 and 8 units behind, and
    /// while IsMummySlowed is set, nothing changes.
    /// </summary>
    void VelocityControl()
    {
        if (Game.Instance.character.IsMummySlowed == false)
        {
            if (transform.position.x > Game.Instance.character.transform.position.x - 5f)
            {
                if (_MaxVelocity.x >= 9)
                {
                    RestVelocity(new Vector2(2, 0));
                }
                
            }
            else if (transform.position.x < Game.Instance.character.transform.position.x - 8)
            {
                if (_MaxVelocity.x <= 7)
                {
                    SumVelocity(new Vector2(2, 0));
                }
                
            }
        }
    }

    /// <summary>
    /// Once the allowed gap is 15 or more, for example after SumDistanceToCharacter, coming within
    /// 10 units of the character sets the gap back to 10.
    /// </summary>
    void CheckRestablishDistance()
    {
        if (Game.Instance.character.IsMummySlowed == false)
        {
            if( _MaxDistanceToTarget.x >= 15)
            {
                if (transform.position.x > Game.Instance.character.transform.position.x - 10)
                {
                    if (_MaxDistanceToTarget.x != 10)
                    {
                        _MaxDistanceToTarget.x = 10;
                    }

                }
            }
            
        }
    }

    /// <summary>
    /// Keeps x inside [character.x - gap, character.x]. With the character at 100 and a gap of 10,
    /// x = 85 snaps to 90 and x = 101 snaps to 100; y and velocity are not changed.
    /// </summary>
    void CheckDistanceToTarget()
    {
        if (transform.position.x < Game.Instance.character.transform.position.x - _MaxDistanceToTarget.x)
        {
            Vector2 position = transform.position;
            position.x = Game.Instance.character.transform.position.x - _MaxDistanceToTarget.x;
            transform.position = position;
        }
        else if (transform.position.x > Game.Instance.character.transform.position.x)
        {
            Vector2 position = transform.position;
            position.x = Game.Instance.character.transform.position.x;
            transform.position = position;
        }
    }

    /// <summary>
    /// While caught, each step clears the run direction and lowers positive x velocity by 0.03 per
    /// step, a drop not scaled by time. Zero or negative x velocity is set to 0.
    /// </summary>
    void CheckCatchTarget()
    {
        if (Game.Instance.Catched == true)
        {
            StopRun();
            Vector2 Velocity = rigidbody2D.velocity;

            if (Velocity.x > 0)
            {
				Velocity.x = Velocity.x - 0.03f;
            }
            else
            {
                Velocity.x = 0;
            }
            rigidbody2D.velocity = Velocity;
            
        }
    }

    void CheckReviveTarget()
    {
        // Outside the caught state a zero direction is always turned back into rightward running
        // on the next step, so a StopRun there lasts one step; PauseRun still holds through
        // _RunPaused.
        if (Game.Instance.Catched == false)
        {
            if (_InitialDirection == Vector2.zero)
            {
                _InitialDirection = Vector2.right;
            }
        }
    }

    public void Run(Vector2 direction)
    {
        if (_RunPaused)
        {
            return;
        }

        rigidbody2D.AddForce(_Impulse * direction);
    }

    public void Step(Vector2 direction)
    {
        Run(direction);
    }

    public void StopRun()
    {
        if (_InitialDirection != Vector2.zero)
        {
            _InitialDirection = Vector2.zero;
        }
    }

    public void PauseRun()
    {
        _RunPaused = true;
        _LastDirection = _InitialDirection;
        StopRun();
    }

    public void ResumeRun()
    {
        _RunPaused = false;
        _InitialDirection = _LastDirection;
        // Besides restoring the saved direction, ResumeRun applies one force at once.
        Run(_LastDirection);
    }

    /// <summary>
    /// These change the clamp's maximum and the distance window; VelocityControl calls RestVelocity
    /// and SumVelocity on each step where it adjusts speed.
    /// </summary>
    public void RestVelocity(Vector2 pVel)
    {
        _MaxVelocity -= pVel;
            
    }

    public void SumVelocity(Vector2 pVel)
    {
        _MaxVelocity += pVel;
    }

    public void RestDistanceToCharacter(Vector2 pDist)
    {
        _MaxDistanceToTarget -= pDist;
    }

    public void SumDistanceToCharacter(Vector2 pDist)
    {
        _MaxDistanceToTarget += pDist;
    }
}
