/*
 * Handles a climbable or low obstacle that the runner touches. In platform mode, a hit by the
 * runner's Body, or by its Feet while not falling, starts a climb. That sets the character's
 * IsScaling flag and the "Scalar" animation trigger. The next Update then halts the camera, moves
 * the runner to PointToTeleport and freezes it, until the character reports AnimationScaleRun and
 * OnAnimationScaleFinish undoes all of this. Outside platform mode, entering the trigger cancels
 * any slide. Separately, objects not named "TriggerEscalar" or "RopeTrunk" switch their collider
 * off while the runner rises, so it can pass up through them and land on top.
 */
using UnityEngine;
using Runner;

public class EscalarRockScript : MonoBehaviour 
{
	[SerializeField]
	private bool PlatformMode;
	
	[SerializeField]
	private GameObject PointToTeleport;
	
	private bool beginScale = false;

	private bool applyActiveCollider;
	
	// Use this for initialization
	void Awake () 
	{
		// The collider state is read once, at load. An object whose collider starts disabled never
		// takes part in the one-way toggle in Update.
		if(gameObject.collider2D.enabled)
		{
			applyActiveCollider = true;
		}
		else
		{
			applyActiveCollider = false;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.name != "TriggerEscalar" && gameObject.name != "RopeTrunk" && applyActiveCollider)
		{
			// A rise of 0.5 or more disables the collider, and anything lower (falling or resting)
			// enables it. So 0.4 keeps the collider solid.
			if(Runner.Game.Instance.character.rigidbody2D.velocity.y >= 0.5f)
			{
				if(collider2D.enabled)
				{
					collider2D.enabled = false;
				}
			}
			else
			{
				if(!collider2D.enabled)
				{
					collider2D.enabled = true;
				}
			}
		}

		if(PlatformMode)
		{
			// OnTriggerEnter2D sets beginScale and this block clears it, so the camera stop,
			// teleport and freeze run once, on the first frame after the climb starts.
			if(beginScale)
			{
				Runner.Game.Instance.CameraMotion.Move = false;
				// The parent's "Destrabar" tag selects the stone stop instead of the platform
				// stop.
				if(gameObject.transform.parent.CompareTag("Destrabar"))
				{
					Runner.Game.Instance.CameraMotion.setStoppedOneMomentInStone(true);
				}
				else
				{
					Runner.Game.Instance.CameraMotion.setStoppedOneMomentInPlatform(true);
				}
				// Only x and y come from the teleport point, and the runner keeps its own z.
				Runner.Game.Instance.character.transform.position = new Vector3(PointToTeleport.transform.position.x, PointToTeleport.transform.position.y, Runner.Game.Instance.character.transform.position.z);
				Runner.Game.Instance.FreezeCharacter();
				beginScale = false;
			}
			if(Runner.Game.Instance.character.AnimationScaleRun)
			{
				OnAnimationScaleFinish();
				// The flag is cleared here so the finish runs once per climb.
				Runner.Game.Instance.character.AnimationScaleRun = false;
			}
		}
	}

	void OnTriggerEnter2D (Collider2D cReference)
	{
		if(!Game.Instance.Catched)
		{
			if(PlatformMode)
			{
				if(cReference.gameObject.name == "Body")
				{
					// IsScaling stops a second climb from starting while one is under way, from
					// this climbable or any other.
					if(!Runner.Game.Instance.character.IsScaling)
					{
						Runner.Game.Instance.character.IsScaling = true;
						Runner.Game.Instance.character.animator.SetTrigger("Scalar");
						beginScale = true;
					}
				}
				else if(cReference.gameObject.name == "Feet")
				{
					if(!Runner.Game.Instance.character.IsScaling)
					{
						// Feet start a climb only when the runner's y velocity is zero or upward.
						if(Runner.Game.Instance.character.rigidbody2D.velocity.y >= 0)
						{
							if(gameObject.name == "TriggerEscalar")
							{
								Runner.Game.Instance.character.IsScaling = true;
								Runner.Game.Instance.character.animator.SetTrigger("Scalar");
								beginScale = true;
							}
							else if(gameObject.name == "RopeTrunk")
							{
								Runner.Game.Instance.character.IsScaling = true;
								Runner.Game.Instance.character.animator.SetTrigger("Scalar");
								beginScale = true;
							}
							else
							{
								Runner.Game.Instance.character.IsScaling = true;
								Runner.Game.Instance.character.animator.SetTrigger("Scalar");
								beginScale = true;
							}
						}
					}
				}
			}
			else
			{
				Runner.Game.Instance.character.SetIsSlide(false);
				Runner.Game.Instance.CharacterUnderObstacle.CutSlide();
				Runner.Game.Instance.character.SlideScript.Stop();
			}
		}
	}

	/// <summary>
	/// Undoes the stop in Update. The climbable that ends the climb may not be the one that began
	/// it, so both camera stop flags are cleared.
	/// </summary>
	private void OnAnimationScaleFinish()
	{
		Runner.Game.Instance.CameraMotion.setStoppedOneMomentInStone(false);
		Runner.Game.Instance.CameraMotion.setStoppedOneMomentInPlatform(false);
		Runner.Game.Instance.CameraMotion.Move = true;
		Runner.Game.Instance.UnfreezeCharacter();
		Runner.Game.Instance.character.IsScaling = false;
	}
}
