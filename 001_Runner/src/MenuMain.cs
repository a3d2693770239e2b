/*
 * Drives the main menu. Start hooks every Button's Click and ClickMove events to handlers, loads
 * saved selections and totals from PlayerPrefs, and opens the store at once if Main asks for it.
 * Two flags, _IsShowingStore and _IsShowingConfig, record which panel is open. Opening a panel
 * turns off the background buttons' colliders, and closing it turns them back on. Update handles
 * Escape, a two-second lockout after the store closes, and a per-frame alpha fade of the store and
 * achievements buttons. ClickMove handlers brighten a highlight sprite while the pointer moves,
 * and Click handlers set it back to transparent before acting.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour, IBXListener {

	[SerializeField]
	private Button _BtnPlay;
	[SerializeField]
	private Button _BtnLeaderboards;
	[SerializeField]
	private Button _BtnRate;
	[SerializeField]
	private Button _BtnShare;
	[SerializeField]
	private Button _BtnStore;
	[SerializeField]
	private Button _BtnAchievements;
	[SerializeField]
	private Button _BtnSound;
	[SerializeField]
	private Button _BtnMusic;
	[SerializeField]
	private Button _BtnConfig;
	[SerializeField]
	private Button _BtnTutorial;
	[SerializeField]
	private Button _BtnBackConfig;
	[SerializeField]
	private Button _BtnBackStore;

	[SerializeField]
	private Button _BtnSpanish;
	[SerializeField]
	private Button _BtnEnglish;

	[SerializeField]
	private GameObject _LightBtnPlay;
	[SerializeField]
	private GameObject _LightBtnConfig;
	[SerializeField]
	private GameObject _LightBtnStore;
	[SerializeField]
	private GameObject _LightBtnShare;
	[SerializeField]
	private GameObject _LightBtnRate;
	[SerializeField]
	private GameObject _LightBtnLeaderboards;
	[SerializeField]
	private GameObject _LightBtnBackConfig;
	[SerializeField]
	private GameObject _LightBtnBackStore;
	[SerializeField]
	private GameObject _LightBtnAchievements;

	[SerializeField]
	private Animator _ConfigAnimator;
	[SerializeField]
	private Animator _StoreAnimator;
	[SerializeField]
	private Animator _SelectorAnimator;
	[SerializeField]
	private Animator _LogoAnimator;

	[SerializeField]
	private TextMesh _TextLang;

	/// <summary>
	/// Escape checks these in order: the store is closed first, then config, and only when neither
	/// is open does the game exit.
	/// </summary>
	private bool _IsShowingStore;
	private bool _IsShowingConfig;

	/// <summary>
	/// Set each time the store closes. It blocks StoreClick and StoreClickMove until Update has
	/// counted _TimerLockStoreButton up to 2 seconds.
	/// </summary>
	private bool _LockStoreButton;
	private float _TimerLockStoreButton;

	/// <summary>
	/// Cached in Start because the fade methods read and write these renderers every frame.
	/// </summary>
	SpriteRenderer _RendererBtnAchievements;
	SpriteRenderer _RendererBtnStore;

	// Use this for initialization
	void Start () {
		// Unfreexe time :)
		Time.timeScale = 1;
		// Sets the language toggles to match the stored application language before any input is
		// handled.
		CheckLanguage ();
		SoundManager.Instance.Play("menumusic");

		IxviRo.GetInstance().ShowGooglePlus();
		// Removed again in OnDestroy; while registered, closing the exit ad quits through
		// onAdExitClosed.
		IxviRo.GetInstance().AddListener(this);
		_BtnPlay.Click += PlayClick;
		_BtnLeaderboards.Click += LeaderboarsClick;
		_BtnRate.Click += RateClick;
		_BtnShare.Click += ShareClick;
		_BtnStore.Click += StoreClick;
		_BtnAchievements.Click += AchievementsClick;
		_BtnSound.Click += SoundClick;
		_BtnMusic.Click += MusicClick;
		_BtnConfig.Click += ConfigClick;
		_BtnBackConfig.Click += BackConfigClick;
		_BtnSpanish.Click += SpanishClick;
		_BtnEnglish.Click += EnglishClick;
		_BtnBackStore.Click += BackStoreClick;
		_BtnTutorial.Click += TutorialClick;

		_BtnPlay.ClickMove += PlayClickMove;
		_BtnConfig.ClickMove += ConfigClickMove;
		_BtnStore.ClickMove += StoreClickMove;
		_BtnShare.ClickMove += ShareClickMove;
		_BtnRate.ClickMove += RateClickMove;
		_BtnLeaderboards.ClickMove += LeaderboarsClickMove;
		_BtnBackConfig.ClickMove += BackConfigClickMove;
		_BtnBackStore.ClickMove += BackStoreClickMove;
		_BtnAchievements.ClickMove += AchievementsClickMove;
		// Sets the sound and music toggle sprites to the current state without changing that
		// state.
		_BtnSound.gameObject.GetComponent<Toggle>().setSoundSprite();
		_BtnMusic.gameObject.GetComponent<Toggle>().setMusicSprite();

		// GetInt returns 0 for a missing key, so a first run gets the enum value 0 for both
		// selections.
		UserData.ParachuteSelected = (ParachuteSelected)PlayerPrefs.GetInt("ParachuteSelected");
		UserData.CharacterSelected = (CharacterSelected)PlayerPrefs.GetInt("CharacterSelected");

		// Until "Tutorial" holds "Showed", every achievement key is written back to "Incomplete"
		// each time the menu starts.
		if (PlayerPrefs.GetString ("Tutorial") != "Showed") {
			PlayerPrefs.SetString ("Run1000", "Incomplete");
			PlayerPrefs.SetString ("Run5000", "Incomplete");
			PlayerPrefs.SetString ("Run10000", "Incomplete");
			PlayerPrefs.SetString ("Run25000", "Incomplete");
			PlayerPrefs.SetString ("Jump100", "Incomplete");
			PlayerPrefs.SetString ("Jump250", "Incomplete");
			PlayerPrefs.SetString ("Jump500", "Incomplete");
			PlayerPrefs.SetString ("Jump1000", "Incomplete");	
			PlayerPrefs.SetString ("Pwp25", "Incomplete");
			PlayerPrefs.SetString ("Pwp50", "Incomplete");
			PlayerPrefs.SetString ("Pwp100", "Incomplete");
			PlayerPrefs.SetString ("Pwp250", "Incomplete");
		} 

		// Like the selections above, the totals read as 0 when they were never saved.
		UserData.SetMettersTotal (PlayerPrefs.GetInt ("MettersTotal"));
		UserData.SetJumpsTotal (PlayerPrefs.GetInt ("JumpsTotal"));
		UserData.SetPWPUse (PlayerPrefs.GetInt ("PwpUsed"));

		_RendererBtnAchievements = _BtnAchievements.GetComponent <SpriteRenderer>();
		_RendererBtnStore = _BtnStore.GetComponent <SpriteRenderer>() ;

		// Any of the three Main flags opens the store here, using StoreClick's steps without the
		// sound or the highlight reset. Only ShowStore is cleared, so ShowStoreAndLifePack and
		// ShowStoreAndCoinPack stay true.
		if(Main.Instance.ShowStore || Main.Instance.ShowStoreAndLifePack || Main.Instance.ShowStoreAndCoinPack)
		{
			// On a fresh Start both fields are still false, so this check passes whenever a flag
			// is set.
			if (!_IsShowingStore && !_LockStoreButton) {
				IxviRo.GetInstance().HideGooglePlus();
				
				_StoreAnimator.SetTrigger ("Show");
				_SelectorAnimator.SetTrigger ("Show");
				_LogoAnimator.SetTrigger ("Hide");
				DisableSecondPlaneButtons ();
				_IsShowingStore = true;
				Main.Instance.ShowStore = false;
			}
		}
	}
	
	void OnDestroy()
	{
		IxviRo.GetInstance().RemoveListener(this);
	}


	// Update is called once per frame
	void Update () {
		
		// Escape works like a back key, closing the top panel or, with nothing open, handing the
		// exit to IxviRo.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(_IsShowingStore)
			{
				CloseStore();
			}
			else if (_IsShowingConfig)
			{
				CloseConfig();
			}else{
				IxviRo.GetInstance().OnExitGame();
			}
		}

		// The timer counts up only while locked. At 60 fps roughly 120 frames pass before the lock
		// clears, and it resets to 0 for the next close.
		if (_LockStoreButton) {
			if(_TimerLockStoreButton >= 2)
			{
				_LockStoreButton = false;
				_TimerLockStoreButton =0;
			}else{

				_TimerLockStoreButton += Time.deltaTime;
			}
		}

		

		// Runs every frame, so the two buttons fade out for as long as a panel is open and fade
		// back in once both panels are closed.
		if (_IsShowingStore || _IsShowingConfig) {
			FadeOutStoreAndAchievements();
		}else{
			FadeInStoreAndAchievements ();
		}
	}
	

	// check language
	void CheckLanguage()
	{
		// Any language code other than "en" or "es" falls back to English.
		if(IxviRo.GetInstance().GetApplicationLanguaje() == "en")
		{
			SetEnglish();
		}else if(IxviRo.GetInstance().GetApplicationLanguaje() == "es")
		{
			SetSpanish();
		}else
		{
			SetEnglish();
		}

	}

	void SetEnglish()
	{

		_BtnSpanish.GetComponent<GenericToggle>().SetState(false);
		_BtnEnglish.GetComponent<GenericToggle>().SetState(true);
	}
	
	void SetSpanish()
	{
		_BtnSpanish.GetComponent<GenericToggle>().SetState(true);
		_BtnEnglish.GetComponent<GenericToggle>().SetState(false);
	}

	/// <summary>
	/// Raises alpha by 0.02 per frame, so a full fade from 0 takes about 50 frames. Only the
	/// achievements alpha is tested, and the store alpha simply follows it. When a step passes 1,
	/// the next call clamps both to exactly 1.
	/// </summary>
	void FadeInStoreAndAchievements()
	{
		Color achievementsColor = _RendererBtnAchievements.color;
		Color storeColor = _RendererBtnStore.color;
		if(achievementsColor.a < 1.0f)
		{
			achievementsColor.a +=0.02f;
			storeColor.a +=0.02f;
			_RendererBtnAchievements.color = achievementsColor;
			_RendererBtnStore.color = storeColor;
		}else if(achievementsColor.a !=1.0f)
		{
			achievementsColor.a = 1.0f;
			storeColor.a = 1.0f;
			_RendererBtnAchievements.color = achievementsColor;
			_RendererBtnStore.color = storeColor;
		}
	}
	/// <summary>
	/// Mirror of the fade-in: 0.02 is taken off per frame while the achievements alpha is above 0,
	/// and an overshoot below 0 is clamped to 0 on the following call.
	/// </summary>
	void FadeOutStoreAndAchievements()
	{
		Color achievementsColor = _RendererBtnAchievements.color;
		Color storeColor = _RendererBtnStore.color;
		if(achievementsColor.a >0)
		{
			achievementsColor.a -=0.02f;
			storeColor.a -=0.02f;
			_RendererBtnAchievements.color = achievementsColor;
			_RendererBtnStore.color = storeColor;
		}else if(achievementsColor.a !=0.0f)
		{
			achievementsColor.a = 0f;
			storeColor.a = 0f;
			_RendererBtnAchievements.color = achievementsColor;
			_RendererBtnStore.color = storeColor;
		}
	}
	/// <summary>
	/// Disables the colliders of the buttons behind a panel so they cannot be pressed while it
	/// covers them. Sound, music, language, tutorial and back buttons keep their colliders.
	/// </summary>
	void DisableSecondPlaneButtons()
	{
		_BtnPlay.gameObject.collider2D.enabled = false;
		_BtnRate.gameObject.collider2D.enabled = false;
		_BtnShare.gameObject.collider2D.enabled = false;
		_BtnLeaderboards.gameObject.collider2D.enabled = false;
		_BtnConfig.gameObject.collider2D.enabled = false;
		_BtnStore.gameObject.collider2D.enabled = false;
		_BtnAchievements.gameObject.collider2D.enabled = false;
	}

	void EnableSecondPlaneButtons()
	{
		_BtnPlay.gameObject.collider2D.enabled = true;
		_BtnRate.gameObject.collider2D.enabled = true;
		_BtnShare.gameObject.collider2D.enabled = true;
		_BtnLeaderboards.gameObject.collider2D.enabled = true;
		_BtnConfig.gameObject.collider2D.enabled = true;
		_BtnStore.gameObject.collider2D.enabled = true;
		_BtnAchievements.gameObject.collider2D.enabled = true;
	}

	/// <summary>
	/// Escape path for the store. It does the same as BackStoreClick except for the sound and the
	/// highlight reset, and it also starts the lockout.
	/// </summary>
	void CloseStore()
	{
		IxviRo.GetInstance().ShowGooglePlus();
		
		_StoreAnimator.SetTrigger ("Hide");
		_SelectorAnimator.SetTrigger ("Hide");
		_LogoAnimator.SetTrigger ("Show"); 

		_SelectorAnimator.gameObject.GetComponent<MenuSelectScript> ().setSelectedOnCloseStore ();
		EnableSecondPlaneButtons ();
		_IsShowingStore = false;
		
		_LockStoreButton = true;
	}

	/// <summary>
	/// Escape path for config; unlike BackConfigClick it plays no sound and leaves the highlight
	/// alone.
	/// </summary>
	void CloseConfig()
	{
		_ConfigAnimator.SetTrigger ("Hide");
		_IsShowingConfig = false;
		EnableSecondPlaneButtons ();
	}

	/// <summary>
	/// Sets tutorial mode and its first step before the Game scene is requested, so that scene can
	/// read them.
	/// </summary>
	void TutorialClick(Button button, Vector3 pointer)
	{
		
		SoundManager.Instance.Play("botonsound");
		UserData.SetTutorialState (true);
		UserData.TutorialStep = TutorialStep.JumpTutorial;
		// The calls below still run, because the scene change only happens later, not inside this
		// call.
		Application.LoadLevel ("Game");
		
		IxviRo.GetInstance().HideGooglePlus();
		IxviRo.GetInstance().EnterGame();
	}

	void PlayClick(Button button, Vector3 pointer)
	{

		SoundManager.Instance.Play("botonsound");
		// Each Click handler sets its highlight alpha back to 0, removing the glow that ClickMove
		// built up.
		Color aux = _LightBtnPlay.GetComponent <SpriteRenderer>().color;
		aux.a = 0;
		_LightBtnPlay.GetComponent <SpriteRenderer>().color = aux;

		Application.LoadLevel ("Game");
		
		IxviRo.GetInstance().HideGooglePlus();

		IxviRo.GetInstance().EnterGame();
	}

	void LeaderboarsClick (Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		Color aux = _LightBtnLeaderboards.GetComponent <SpriteRenderer>().color;
		aux.a = 0;
		_LightBtnLeaderboards.GetComponent <SpriteRenderer>().color = aux;
		if (IxviRo.GetInstance() != null) {
			IxviRo.GetInstance().GPGShowLeaderboard("YOUR_LEADERBOARD_ID");
		}

	
	}

	void RateClick (Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		Color aux = _LightBtnRate.GetComponent <SpriteRenderer>().color;
		aux.a = 0;
		_LightBtnRate.GetComponent <SpriteRenderer>().color = aux;
		if (IxviRo.GetInstance() != null) {
			IxviRo.GetInstance().OnRate("https://play.google.com/store/apps/details?id=com.example.runnergame");
		}
	}

	void ShareClick (Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		Color aux = _LightBtnShare.GetComponent <SpriteRenderer>().color;
		aux.a = 0;
		_LightBtnShare.GetComponent <SpriteRenderer>().color = aux;
		if (IxviRo.GetInstance() != null) {
			IxviRo.GetInstance().OnShare(IxviRo.GetInstance().GetLanguageValue("titulo_share"), IxviRo.GetInstance().GetLanguageValue("description_share"));
		}
	}

	/// <summary>
	/// Ignored while the store is already open or during the two-second lockout after it closed.
	/// </summary>
	void StoreClick (Button button, Vector3 pointer)
	{
		if (!_IsShowingStore && !_LockStoreButton) {
			SoundManager.Instance.Play("botonsound");
			IxviRo.GetInstance().HideGooglePlus();
			
			Color aux = _LightBtnStore.GetComponent <SpriteRenderer>().color;
			aux.a = 0;
			_LightBtnStore.GetComponent <SpriteRenderer>().color = aux;
			_StoreAnimator.SetTrigger ("Show");
			_SelectorAnimator.SetTrigger ("Show");
			_LogoAnimator.SetTrigger ("Hide");
			DisableSecondPlaneButtons ();
			_IsShowingStore = true;
		}
	}

	/// <summary>
	/// Acts only while the store is open. It undoes StoreClick's triggers and colliders, and it
	/// also starts the lockout.
	/// </summary>
	void BackStoreClick(Button button, Vector3 pointer)
	{
		if (_IsShowingStore) {
			SoundManager.Instance.Play("botonsound");
			IxviRo.GetInstance().ShowGooglePlus();
			
			Color aux = _LightBtnBackStore.GetComponent <SpriteRenderer>().color;
			aux.a = 0;
			_LightBtnBackStore.GetComponent <SpriteRenderer>().color = aux;
			_StoreAnimator.SetTrigger ("Hide");
			_SelectorAnimator.SetTrigger ("Hide");
			_LogoAnimator.SetTrigger ("Show");
			
			
			_SelectorAnimator.gameObject.GetComponent<MenuSelectScript> ().setSelectedOnCloseStore ();
			EnableSecondPlaneButtons ();
			_IsShowingStore = false;
			_LockStoreButton = true;
		}
	}

	/// <summary>
	/// Opens the achievements view on top of the menu without touching any panel flags.
	/// </summary>
	void AchievementsClick(Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		IxviRo.GetInstance().GPShowAchievements();
		
		Color aux = _LightBtnAchievements.GetComponent <SpriteRenderer>().color;
		aux.a = 0;
		_LightBtnAchievements.GetComponent <SpriteRenderer>().color = aux;
	}

	/// <summary>
	/// The Toggle component flips the sound state and its own sprite; this handler only plays the
	/// click.
	/// </summary>
	void SoundClick (Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		_BtnSound.gameObject.GetComponent<Toggle>().ToggleSound();
		
	}

	void MusicClick (Button button, Vector3 pointer)
	{

		SoundManager.Instance.Play("botonsound");
		_BtnMusic.gameObject.GetComponent<Toggle>().ToggleMusic();

	}

	/// <summary>
	/// Config opens with the "Show2" trigger, while both close paths use "Hide".
	/// </summary>
	void ConfigClick(Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		_IsShowingConfig = true;
		
		Color aux = _LightBtnConfig.GetComponent <SpriteRenderer>().color;
		aux.a = 0;
		_LightBtnConfig.GetComponent <SpriteRenderer>().color = aux;
		_ConfigAnimator.SetTrigger ("Show2");
		DisableSecondPlaneButtons ();
	}

	void BackConfigClick(Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		_IsShowingConfig = false;
		Color aux = _LightBtnBackConfig.GetComponent <SpriteRenderer>().color;
				aux.a = 0;
		_LightBtnBackConfig.GetComponent <SpriteRenderer>().color = aux;
		_ConfigAnimator.SetTrigger ("Hide");
		EnableSecondPlaneButtons ();
	}

	/// <summary>
	/// Stores "es" and updates the toggles, then asks the store panel (the back-store button's
	/// parent) and BtnUnlockAll to refresh their text through SendMessage. This needs an active
	/// object named BtnUnlockAll; otherwise Find returns null and the call fails.
	/// </summary>
	void SpanishClick (Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		IxviRo.GetInstance().SetApplicationLanguage("es");
		CheckLanguage ();

		// SendMessage calls SetLabels by name, so renaming that method breaks the call with no
		// compile error.
		_BtnBackStore.gameObject.transform.parent.gameObject.GetComponent<MenuStore>().SendMessage("SetLabels");
		GameObject.Find("BtnUnlockAll").GetComponent<UnlockAllTranslate>().SendMessage("CheckLanguage");
	}

	/// <summary>
	/// Same sequence as SpanishClick, with "en".
	/// </summary>
	void EnglishClick (Button button, Vector3 pointer)
	{
		SoundManager.Instance.Play("botonsound");
		IxviRo.GetInstance().SetApplicationLanguage("en");
		CheckLanguage ();
		_BtnBackStore.gameObject.transform.parent.gameObject.GetComponent<MenuStore>().SendMessage("SetLabels");
		GameObject.Find("BtnUnlockAll").GetComponent<UnlockAllTranslate>().SendMessage("CheckLanguage");
	}

	/// <summary>
	/// Each move event adds 0.2 alpha, so five events from 0 reach 1. Nothing caps the value here,
	/// and the matching Click sets it back to 0.
	/// </summary>
	void AchievementsClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnAchievements.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnAchievements.GetComponent <SpriteRenderer>().color = aux;
	}
	void PlayClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnPlay.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnPlay.GetComponent <SpriteRenderer>().color = aux;
	}

	void ConfigClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnConfig.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnConfig.GetComponent <SpriteRenderer>().color = aux;
	}

	/// <summary>
	/// Uses the same guard as StoreClick, so the highlight does not grow while the store cannot
	/// open.
	/// </summary>
	void StoreClickMove(Button button, Vector3 pointer)
	{
		if (!_IsShowingStore && !_LockStoreButton) {
			Color aux = _LightBtnStore.GetComponent <SpriteRenderer>().color;
			aux.a +=0.2f;
			_LightBtnStore.GetComponent <SpriteRenderer>().color = aux;
		}
	}

	void LeaderboarsClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnLeaderboards.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnLeaderboards.GetComponent <SpriteRenderer>().color = aux;
	}

	void RateClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnRate.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnRate.GetComponent <SpriteRenderer>().color = aux;
	}

	void ShareClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnShare.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnShare.GetComponent <SpriteRenderer>().color = aux;
	}

	void BackConfigClickMove(Button button, Vector3 pointer)
	{
		Color aux = _LightBtnBackConfig.GetComponent <SpriteRenderer>().color;
		aux.a +=0.2f;
		_LightBtnBackConfig.GetComponent <SpriteRenderer>().color = aux;
	}

	/// <summary>
	/// The back-store highlight grows only while the store is open, matching BackStoreClick's
	/// guard.
	/// </summary>
	void BackStoreClickMove(Button button, Vector3 pointer)
	{
		if (_IsShowingStore) {
			Color aux = _LightBtnBackStore.GetComponent <SpriteRenderer>().color;
			aux.a +=0.2f;
			_LightBtnBackStore.GetComponent <SpriteRenderer>().color = aux;
		}
	}

	/// <summary>
	/// These ad callbacks belong to IBXListener; the menu does nothing when these ads close.
	/// </summary>
	public void onAdLoadClosed()
	{
	}
	
	public void onAdWinClosed()
	{
	}
	
	public void onAdLoseClosed()
	{
	}
	
	public void onAdRewardedClosed()
	{
	}

	/// <summary>
	/// Closing the exit ad is what actually quits the application from the menu.
	/// </summary>
	public void onAdExitClosed()
	{
		Application.Quit ();
	}

}
