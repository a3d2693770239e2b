/*
 * Runs a timed, three-stage input tutorial (jump, slide, parachute) and then a closing message,
 * with the stage held in the shared UserData.TutorialStep. Other code reports each action through
 * JumpOnTutorial, SlideOnTutorial and ParachuteOnTutorial. Update compares those counts with the
 * configured targets. When a target is reached, Invoke schedules the End method, which fades the
 * text out and schedules the next Start method two seconds later. Each Start method advances the
 * step and re-arms the text, the check marks and the fade-in. Five seconds after the final step
 * begins, every object the tutorial created is destroyed.
 */
using UnityEngine;

public class TutorialHandler : MonoBehaviour
{
	[SerializeField]
	GameObject _TutorialHandPrefab;

	[SerializeField]
	GameObject _TutorialChecksPrefab;

	[SerializeField]
	int _TutorialJumpTimes;

	[SerializeField]
	int _TutorialSlideTimes;

	[SerializeField]
	int _TutorialParachuteTimes;

	[SerializeField]
	Sprite _SpriteCheckOn;

	[SerializeField]
	Sprite _SpriteCheckOff;

	[SerializeField]
	Sprite _TextJump_EN;
	[SerializeField]
	Sprite _TextJump_ES;
	[SerializeField]
	Sprite _TextSlide_EN;
	[SerializeField]
	Sprite _TextSlide_ES;
	[SerializeField]
	Sprite _TextParachute_EN;
	[SerializeField]
	Sprite _TextParachute_ES;
	[SerializeField]
	Sprite _TextFinishTutorial_EN;
	[SerializeField]
	Sprite _TextFinishTutorial_ES;

	[SerializeField]
	float _StartDelay;

	/// <summary>
	/// Action counts for the current run. Reset in InitializeTutorialTimes and compared against the
	/// serialized _Tutorial*Times targets.
	/// </summary>
	int _JumpTimes;
	int _SlideTimes;
	int _ParachuteTimes;

	SpriteRenderer _TutorialTextRender;
	SpriteRenderer[] _ChecksRender;

	GameObject _TutorialText;
	Animator _HandAnimator;
	GameObject[] _Checks;

	/// <summary>
	/// Count last drawn by ActivateCheck, so the check sprites are redrawn only when the active
	/// counter changes.
	/// </summary>
	int _LastCheck;

	/// <summary>
	/// One-shot guards. _TextShowed and _Init are re-armed by each Start method, and the *Finished
	/// flags stop the End methods from being scheduled again on later frames.
	/// </summary>
	bool _TextShowed;
	bool _Init;
	bool _Ready;
	bool _FadeIn;
	bool _FadeOut;
	bool _JumpTutorialFinished;
	bool _SlideTutorialFinished;
	bool _ParachuteTutorialFinished;
	bool _FinishTutorial;

	string _Language;

	float _TutorialTextAlpha;
	float _TimeToDestroy;

	public int TutorialJumpTimes
	{
		get{ return _TutorialJumpTimes; }
	}

	public int TutorialSlideTimes
	{
		get{ return _TutorialSlideTimes; }
	}

	public int TutorialParachuteTimes
	{
		get{ return _TutorialParachuteTimes; }
	}

	public int JumpTimes
	{
		get{ return _JumpTimes; }
	}

	public int SlideTimes
	{
		get{ return _SlideTimes; }
	}

	public int ParachuteTimes
	{
		get{ return _ParachuteTimes; }
	}

	// Use this for initialization
	void Start ()
	{
		// Setup is delayed by _StartDelay seconds. Until it runs, _Ready stays false and Update
		// does nothing.
		Invoke("InitializeTutorial", _StartDelay);
	}
	// Update is called once per frame
	void Update ()
	{
		if (_Ready)
		{
			UpdateTutorialStep();
			UpdateChecks();
			UpdateTutorialText();
			UpdateFades();
			UpdateDestroyAtFinish();
		}
	}

	void InitializeTutorial()
	{
		CheckLanguage();
		InitializeTutorialTimes();
		// These are world positions. Parenting to the camera afterwards keeps that world position,
		// and the objects then follow the camera.
		InstantiateHand(new Vector3(11f, 9f, 0));
		InstantiateChecks(new Vector3(13.5f, 8.5f, 0));
		InstantiateText(new Vector3(15f, 10f, 0));
		StartJumpTutorial();
		_Ready = true;
	}

	void InitializeTutorialTimes()
	{
		_JumpTimes = 0;
		_SlideTimes = 0;
		_ParachuteTimes = 0;
	}

	void InstantiateHand(Vector3 instPos)
	{
		GameObject hand = Instantiate(_TutorialHandPrefab,instPos, Quaternion.identity) as GameObject;
		hand.transform.parent = Runner.Game.Instance.CameraMotion.gameObject.transform;
		_HandAnimator = hand.GetComponent<Animator>();
	}

	void InstantiateChecks(Vector3 instPos)
	{
		GameObject checks = Instantiate(_TutorialChecksPrefab,instPos, Quaternion.identity) as GameObject;
		checks.transform.parent = Runner.Game.Instance.CameraMotion.gameObject.transform;
		// One check mark per child of the prefab. UpdateDestroyAtFinish and SetPositionChecks
		// reach the group root through _Checks[0], so the prefab needs at least one child.
		_Checks = new GameObject[checks.transform.childCount];
		_ChecksRender = new SpriteRenderer[checks.transform.childCount];
		for (int i = 0; i < checks.transform.childCount; i++)
		{
			_Checks[i] = checks.transform.GetChild(i).gameObject;
			_ChecksRender[i] = checks.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>();
		}
		// Makes the first UpdateChecks switch every mark to the off sprite.
		_Init = true;
	}

	void InstantiateText(Vector3 instPos)
	{
		_TutorialText = new GameObject();
		_TutorialText.name = "TutorialText";
		_TutorialText.transform.position = instPos;
		_TutorialText.transform.parent = Runner.Game.Instance.CameraMotion.gameObject.transform;

		_TutorialText.AddComponent<SpriteRenderer>();
		_TutorialTextRender = _TutorialText.GetComponent<SpriteRenderer>();
		Color nCol = _TutorialTextRender.color;
		// The text starts fully transparent so FadeInTutorial can raise it from 0.
		// _TutorialTextAlpha mirrors the renderer's alpha.
		nCol.a = 0;
		_TutorialTextRender.color = nCol;
		_TutorialTextAlpha = nCol.a;
	}

	void UpdateChecks()
	{
		if (UserData.TutorialStep == TutorialStep.JumpTutorial)
		{
			if (_Init)
			{
				// On the first frame of a stage, all marks are reset. After that, marks are
				// redrawn only when the counter differs from _LastCheck. A new stage shows 0
				// against the previous count, so ActivateCheck(0) just resyncs _LastCheck.
				ReinitCheck();
			}
			else if (_LastCheck != JumpTimes)
			{
				ActivateCheck(_JumpTimes);
			}
		}
		else if (UserData.TutorialStep == TutorialStep.SlideTutorial)
		{
			if (_Init)
			{
				ReinitCheck();
			}
			else if (_LastCheck != _SlideTimes)
			{
				ActivateCheck(_SlideTimes);
			}
		}
		else if (UserData.TutorialStep == TutorialStep.ParachuteTutorial)
		{
			if (_Init)
			{
				ReinitCheck();
			}
			else if (_LastCheck != _ParachuteTimes)
			{
				ActivateCheck(_ParachuteTimes);
			}
		}
	}

	void UpdateTutorialText()
	{
		// Assigns the stage's sprite once per stage, because SetText sets _TextShowed.
		// CheckLanguage guarantees _Language is "en" or "es", so one branch always matches.
		if (UserData.TutorialStep == TutorialStep.JumpTutorial)
		{
			if (!_TextShowed)
			{
				if (_Language == "en")
				{
					SetText(_TextJump_EN);	
				}
				else if (_Language == "es")
				{
					SetText(_TextJump_ES);
				}
			}
		}
		else if (UserData.TutorialStep == TutorialStep.SlideTutorial)
		{
			if (!_TextShowed)
			{
				if (_Language == "en")
				{
					SetText(_TextSlide_EN);	
				}
				else if (_Language == "es")
				{
					SetText(_TextSlide_ES);
				}
			}
		}
		else if (UserData.TutorialStep == TutorialStep.ParachuteTutorial)
		{
			if (!_TextShowed)
			{
				if (_Language == "en")
				{
					SetText(_TextParachute_EN);	
				}
				else if (_Language == "es")
				{
					SetText(_TextParachute_ES);
				}
			}
		}
		else if (UserData.TutorialStep == TutorialStep.RunForYourLife)
		{
			if (!_TextShowed)
			{
				if (_Language == "en")
				{
					SetText(_TextFinishTutorial_EN);	
				}
				else if (_Language == "es")
				{
					SetText(_TextFinishTutorial_ES);
				}
			}
		}
	}

	void UpdateTutorialStep()
	{
		if (UserData.TutorialStep == TutorialStep.JumpTutorial)
		{
			if (_JumpTimes >= _TutorialJumpTimes)
			{
				if (!_JumpTutorialFinished)
				{
					// Example timeline: once _JumpTimes reaches the target, EndJumpTutorial runs 1
					// s later and StartSlideTutorial 2 s after that. The flag stops the call from
					// being scheduled again on every frame in between.
					Invoke("EndJumpTutorial",1f);
					_JumpTutorialFinished = true;
				}
			}
		}
		else if (UserData.TutorialStep == TutorialStep.SlideTutorial)
		{
			if (_SlideTimes >= _TutorialSlideTimes)
			{
				if (!_SlideTutorialFinished)
				{
					Invoke("EndSlideTutorial",1f);
					_SlideTutorialFinished = true;
				}
			}
		}
		else if (UserData.TutorialStep == TutorialStep.ParachuteTutorial)
		{
			if (_ParachuteTimes >= _TutorialParachuteTimes)
			{
				if (!_ParachuteTutorialFinished)
				{
					Invoke("EndParachuteTutorial",1f);
					_ParachuteTutorialFinished = true;
				}
			}
		}
		else if (UserData.TutorialStep == TutorialStep.RunForYourLife)
		{
			if (!_FinishTutorial)
			{
				// Armed on the first frame of the final step. It also starts the destroy timer in
				// UpdateDestroyAtFinish.
				Invoke("EndFinishTutorial",2.0f);
				_FinishTutorial = true;
			}
		}
	}

	void UpdateFades()
	{
		// Fade-in takes priority when both flags are set.
		if (_FadeIn)
		{
			FadeInTutorial();
		}
		else if (_FadeOut)
		{
			FadeOutTutorial();
		}
	}

	void UpdateDestroyAtFinish()
	{
		if (_FinishTutorial)
		{
			// _TimeToDestroy accumulates frame time from the start of the final step. After 5 s,
			// the handler and the hand, checks and text objects it created are destroyed.
			if (_TimeToDestroy >= 5.0f)
			{
				Destroy(this.gameObject);
				Destroy(_HandAnimator.gameObject);
				// Destroys the parent of the first check, which is the root of the instantiated
				// checks prefab.
				Destroy(_Checks[0].transform.parent.gameObject);
				Destroy(_TutorialText.gameObject);
			}
			else
			{
				_TimeToDestroy += Time.deltaTime;
			}
		}
	}

	void StartJumpTutorial()
	{
		if (_Language == "es")
		{
			// Offsets are applied to the current position, so the per-language moves in later
			// stages add up. Spanish shifts the hand 0.9 units left here.
			SetPositionHand(new Vector3(_HandAnimator.gameObject.transform.position.x - 0.9f,_HandAnimator.transform.position.y, _HandAnimator.transform.position.z));	
		}
		_HandAnimator.SetTrigger("StartJump");
		_FadeIn = true;
	}

	void StartSlideTutorial()
	{
		UserData.TutorialStep = TutorialStep.SlideTutorial;
		if (_Language == "en")
		{
			// Both languages move the hand up 0.4 units.
			SetPositionHand(new Vector3(_HandAnimator.gameObject.transform.position.x,_HandAnimator.transform.position.y + 0.4f, _HandAnimator.transform.position.z));	
		}
		else if (_Language == "es")
		{
			SetPositionHand(new Vector3(_HandAnimator.gameObject.transform.position.x,_HandAnimator.transform.position.y + 0.4f, _HandAnimator.transform.position.z));	
		}
		_HandAnimator.SetTrigger("StartSlide");
		_FadeIn = true;
		_TextShowed = false;
		_Init = true;
	}

	void StartParachuteTutorial()
	{
		UserData.TutorialStep = TutorialStep.ParachuteTutorial;
		if (_Language == "en")
		{
			// Only English moves things here: the hand goes 1.1 left and 0.4 down, and the text
			// goes 0.1 right.
			SetPositionHand(new Vector3(_HandAnimator.gameObject.transform.position.x - 1.1f,_HandAnimator.transform.position.y - 0.4f, _HandAnimator.transform.position.z));
			SetPositionText(new Vector3(_TutorialText.transform.position.x + 0.1f,_TutorialText.transform.position.y, _TutorialText.transform.position.z));
		}
		_HandAnimator.SetTrigger("StartParachute");
		_FadeIn = true;
		_TextShowed = false;
		_Init = true;
	}

	void StartFinishTutorial()
	{
		UserData.TutorialStep = TutorialStep.RunForYourLife;
		if (_Language == "en")
		{
			SetPositionHand(new Vector3(_HandAnimator.gameObject.transform.position.x,_HandAnimator.transform.position.y, _HandAnimator.transform.position.z));	
			// The hand stays where it is. The text drops 0.8 units in English or 0.7 in Spanish.
			SetPositionText(new Vector3(_TutorialText.transform.position.x, _TutorialText.transform.position.y - 0.8f, _TutorialText.transform.position.z));
		}
		else if (_Language == "es")
		{
			SetPositionHand(new Vector3(_HandAnimator.gameObject.transform.position.x,_HandAnimator.transform.position.y, _HandAnimator.transform.position.z));	
			SetPositionText(new Vector3(_TutorialText.transform.position.x, _TutorialText.transform.position.y - 0.7f, _TutorialText.transform.position.z));
		}
		_HandAnimator.SetTrigger("StartFinish");
		_FadeIn = true;
		_TextShowed = false;
		_Init = true;
	}

	void EndJumpTutorial()
	{
		_HandAnimator.SetTrigger("EndJump");
		_FadeOut = true;
		// The 2 s delay gives the 0.02-per-frame fade-out (about 50 frames) time to finish before
		// the next stage fades in.
		Invoke("StartSlideTutorial",2.0f);
	}

	void EndSlideTutorial()
	{
		_HandAnimator.SetTrigger("EndSlide");
		_FadeOut = true;
		Invoke("StartParachuteTutorial",2.0f);
	}

	void EndParachuteTutorial()
	{
		_HandAnimator.SetTrigger("EndParachute");
		_FadeOut = true;
		Invoke("StartFinishTutorial",2.0f);
	}

	void EndFinishTutorial()
	{
		_HandAnimator.SetTrigger("EndFinish");
		_FadeOut = true;
	}

	void FadeInTutorial()
	{
		if (_TutorialTextAlpha < 1.0f)
		{
			Color nCol = _TutorialTextRender.color;
			// Alpha rises by 0.02 per frame, so 0 to 1 takes about 50 frames. The flag is cleared
			// on the first frame the alpha is 1 or more.
			nCol.a += 0.02f;
			_TutorialTextRender.color = nCol;
			_TutorialTextAlpha = nCol.a;
			// The check marks fade with the text except in the final step. They keep the alpha
			// they were left at there, which is faded out by EndParachuteTutorial.
			if (UserData.TutorialStep !=  TutorialStep.RunForYourLife)
			{
				for(int i = 0; i < _ChecksRender.Length; i++)
				{
					Color nChecksCol = _ChecksRender[i].color;
					nChecksCol.a += 0.02f;
					_ChecksRender[i].color = nChecksCol;
				}
			}
		}
		else if (_FadeIn)
		{
			_FadeIn = false;
		}
	}

	void FadeOutTutorial()
	{
		// This mirrors FadeInTutorial: alpha drops by 0.02 per frame until it is 0 or less, and
		// then _FadeOut is cleared.
		if (_TutorialTextAlpha > 0.0f)
		{
			Color nCol = _TutorialTextRender.color;
			nCol.a -= 0.02f;
			_TutorialTextRender.color = nCol;
			_TutorialTextAlpha = nCol.a;
			if (UserData.TutorialStep != TutorialStep.RunForYourLife)
			{
				for(int i = 0; i < _ChecksRender.Length; i++)
				{
					Color nChecksCol = _ChecksRender[i].color;
					nChecksCol.a -= 0.02f;
					_ChecksRender[i].color = nChecksCol;
				}
			}
		}
		else if (_FadeOut)
		{
			_FadeOut = false;
		}
	}

	void SetText(Sprite spr)
	{
		// _TextShowed is set only when the sprite is actually assigned, so a missing text object
		// leaves the step unshown.
		if (_TutorialText != null)
		{
			_TutorialTextRender.sprite = spr;
			_TextShowed = true;
		}
	}

	void ActivateCheck(int times)
	{
		for (int i = 0; i < times; i++)
		{
			// A mark is lit only while times does not exceed the number of checks. Example: with 3
			// checks, times = 2 lights checks 0 and 1, but times = 4 changes no sprite.
			if (times <= _Checks.Length)
			{
				_Checks[i].GetComponent<SpriteRenderer>().sprite = _SpriteCheckOn;
			}
		}
		// _LastCheck is updated even when no sprite changed, so the same count is not processed
		// again.
		_LastCheck = times;
	}

	void ReinitCheck()
	{
		for (int i = 0; i < _Checks.Length; i++)
		{
			_Checks[i].GetComponent<SpriteRenderer>().sprite = _SpriteCheckOff;
		}

		// Clearing _Init lets the following frames go to ActivateCheck.
		_Init = false;
	}

	void SetPositionHand(Vector3 pNewPos)
	{
		_HandAnimator.gameObject.transform.position = pNewPos;
	}

	void SetPositionText(Vector3 pNewPos)
	{
		_TutorialText.transform.position = pNewPos;
	}

	void SetPositionChecks(Vector3 pNewPos)
	{
		// Moves the whole checks group by repositioning the parent of the first check.
		_Checks[0].transform.parent.gameObject.transform.position = pNewPos;
	}

	void CheckLanguage()
	{
		// Any language other than "en" or "es" falls back to English, so _Language is always one
		// of the two.
		if(IxviRo.GetInstance().GetApplicationLanguaje() == "en")
		{
			_Language = "en";
		}
		else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es")
		{
			_Language = "es";
		}
		else
		{
			_Language = "en";
		}
	}

	/// <summary>
	/// Called by other code once per action. The counts are read only while the matching step is
	/// active.
	/// </summary>
	public void JumpOnTutorial()
	{
		_JumpTimes ++;
	}

	public void SlideOnTutorial()
	{
		_SlideTimes ++;
	}

	public void ParachuteOnTutorial()
	{
		_ParachuteTimes ++;
	}
}
