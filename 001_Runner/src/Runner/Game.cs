/*
 * Runs one round of the endless runner: it spawns the chosen character and the chaser, counts
 * distance, speeds up time as the run goes on, and places scenery, birds and light sprites ahead
 * of the player. Awake builds the character first, because Initialize reads its position. Each
 * physics step adds to the distance count, which LateUpdate then pushes to the HUD and UserData. A
 * Catch overload starts the death flow: either the continue popup or a delayed Over. After a paid
 * revive, Respawn starts a fade and Update finishes the reset once the fade ends. Over saves
 * coins, score and totals, then the lose-ad callback loads the game-over scene.
 */
using UnityEngine;
using Runner.Stage;

namespace Runner
{
	public class Game : MonoBehaviour , IBXListener
	{
		#region Variabales
		
#pragma warning disable 0649
		[SerializeField]private GameObject _TutorialPrefab;
		[SerializeField]private GameObject SignPrefab;
        [SerializeField]private GameObject[] CharactersPrefab;
        [SerializeField] private GameObject FuckinMummyPrefab;
        [SerializeField] private GameObject FuckinMummySpawnPosition;
		[SerializeField]private GameObject characterSpawnPosition;
		[SerializeField]private GameObject SceneContinuePrefab;
        [SerializeField]private GameObject BirdPrefab;
		[SerializeField]private Sprite[] SunLightSprite;
		[SerializeField]private Sprite[] RocksLightSprite;
		[SerializeField]private GameObject SpawnPositionSunLight;
		[SerializeField]private GameObject SpawnPositionRockLight;
		[SerializeField]private GameObject SpawnBirdPos;
		[SerializeField]private GameObject PwpEffect;
		[SerializeField]private Color[] _PwpColors;
		[SerializeField]private SpriteRenderer[] _PwpEffectParts;
		[SerializeField]private GameObject AnimSmoke;
		[SerializeField]private GameObject _CoinIndicator;  
		[SerializeField]private bool TutorialMode;

		
		
		private Character m_character;
		
		/// <summary>
		/// Integer x of the character at the last physics step; FixedUpdate adds the difference to
		/// m_metters and treats 0 as "not yet seeded".
		/// </summary>
		private int m_dtMetters;
		private int m_metters;

		private Runner.GUI.HUD m_hud;

		/// <summary>
		/// Set by any Catch overload and cleared by Update only after ReplaceActualModule has set
		/// _replaced, so a second catch in between is ignored.
		/// </summary>
		private bool _Catched;
		/// <summary>
		/// Set by Respawn and checked in Update, which waits until the FadeCamera stops fading
		/// before it repositions things and fades back in.
		/// </summary>
		private bool _fadeStarted;
		private bool _replaced;

		private Runner.Stage.Spawner _ModuleSpawner;

		/// <summary>
		/// Revives used this run; ShowContinuePopup prices the next one at 2 to this power in
		/// hearts.
		/// </summary>
		private int _reviveTimes;

		private WildBoarScript _Bicho;
		private CucoReloaded _Cuco;

		private TutorialHandler _TutorialHandler;
		private Collider2D _CharacterFeet;
		private Collider2D _CharacterBody;
		private UnderObstacleChecker _CharacterUnderObstacle;
		private GameObject _Mummy;
		private SpriteRenderer _CharacterRender;
		private CameraMotion _CameraMotion;
		/// <summary>
		/// Set only by the lava Catch; it makes Update hide the character instead of launching it,
		/// and makes the reset call UnBurnCharacter.
		/// </summary>
		private bool _Burning;
		private GameObject _SceneContinue;

#pragma warning restore 0649

		private float lastvel;
		private float lastPositionSpawnBird;
		private float lastPositionSpawnSunLight;
		private float lastPositionSpawnRockLight;
		private float mettersToSpawnBird;
		private float mettersToSpawnSunLight;
		private float mettersToSpawnRockLight;
		/// <summary>
		/// Distance total seen by the previous Update, used to work out how much time scale to add.
		/// </summary>
		private float lastFrameMetters;

		/// <summary>
		/// Set once the dying character has been launched, so LaunchWhenDie runs once per catch;
		/// ResetCharacter clears it.
		/// </summary>
		private bool launched;
		private bool Revive;

		/// <summary>
		/// Set by Over so that OnApplicationPause does not open the pause scene while the round is
		/// ending.
		/// </summary>
		private bool showingAd;

		/// <summary>
		/// Per-achievement "already unlocked" flags, seeded from PlayerPrefs so that
		/// UnlockAchievements reports each one at most once.
		/// </summary>
		private bool _Run1k;
		private bool _Run5k;
		private bool _Run10k;
		private bool _Run25k;
		private bool _Jump100;
		private bool _Jump250;
		private bool _Jump500;
		private bool _Jump1000;
		private bool _Pwp25;
		private bool _Pwp50;
		private bool _Pwp100;
		private bool _Pwp250;

		/// <summary>
		/// Pool of three bird slots that SpawnBird fills or reuses; it is created in Start, so
		/// CheckSpawnBird needs Start to have run.
		/// </summary>
		private GameObject[] birds;

		/// <summary>
		/// Singleton reference; Awake keeps the first Game and destroys any later one.
		/// </summary>
		private static Game g_instance = null;

		#endregion

		#region Propierties

		public Character character
		{
			get
			{
				return m_character;
			}
			set
			{
				m_character = value;
			}
		}

		public static Game Instance
		{
			get{ return g_instance;}
		}

		public int metters
		{
			get{ return m_metters;}
		}

		public Runner.GUI.HUD Hud
		{
			get{return m_hud;}
		}

		public bool Catched
		{
			get{ return _Catched;}
		}

		/// <summary>
		/// Setting this changes the heart price of the next revive, since ShowContinuePopup
		/// computes it from this value.
		/// </summary>
		public int TimesRevived
		{
			get{ return _reviveTimes;}
			set
			{
				_reviveTimes = value;
			}
		}

		public TutorialHandler TutorialHandler
		{
			get
			{
				return _TutorialHandler;
			}
		}

		public Collider2D CharacterFeet
		{
			get{ return _CharacterFeet;}
		}

		public Collider2D CharacterBody
		{
			get{ return _CharacterBody;}
		}

		public UnderObstacleChecker CharacterUnderObstacle
		{
			get{ return _CharacterUnderObstacle;}
		}

		public GameObject CoinIndicator
		{
			get{ return _CoinIndicator;}
		}
		public GameObject Mummy
		{
			get{ return _Mummy;}
		}

		public SpriteRenderer CharacterRender
		{
			get{ return _CharacterRender;}
		}

		public CameraMotion CameraMotion
		{
			get{ return _CameraMotion;}
		}

		#endregion

		/// <summary>
		/// Multi-touch is turned off before anything else. The tutorial is loaded when PlayerPrefs
		/// "Tutorial" is not "Showed" or the tutorial state is still on, and the state is then
		/// forced on. Only the first instance runs the set-up, in the order character, scene
		/// references, achievement flags.
		/// </summary>
		void Awake () 
		{
			UnityEngine.Input.multiTouchEnabled = false;

			if(PlayerPrefs.GetString("Tutorial")!="Showed" || UserData.GetTutorialState())
			{
				GameObject gobj = Instantiate(_TutorialPrefab,Vector3.zero,Quaternion.identity) as GameObject;

				_TutorialHandler = gobj.GetComponent<TutorialHandler>();

				UserData.SetTutorialState(true);
			}

			if(g_instance == null)
			{
				g_instance = this;
				InitCharacter();
				Initialize();
				InitAchievementsState();

			}
			else
			{

				Destroy(this.gameObject);
			}
		}
        /// <summary>
        /// Time scale is reset to 1 because Update raises it during play. The listener registered
        /// here is removed in OnDestroy.
        /// </summary>
        void Start()
        {
            Time.timeScale = 1;
            IxviRo.GetInstance().AddListener(this);
            m_hud = FindObjectOfType<Runner.GUI.HUD>();

            SoundManager.Instance.Play("ingamemusic");
            SoundManager.Instance.Play("gongsound");
            InstantiateSignBest();

			birds = new GameObject[3];
        }

		void OnDestroy()
		{
			IxviRo.GetInstance().RemoveListener(this);
		}
						
		/// <summary>
		/// Camera and spawner are found by object name, so those scene objects must keep these
		/// names. Distance is seeded from the character's current x outside the tutorial; in the
		/// tutorial both counters start at zero. Integer Random.Range excludes its upper bound, so
		/// light gaps are 25 to 99 units and the first bird gap is 50 to 99.
		/// </summary>
		void Initialize()
		{	
			_CameraMotion = GameObject.Find("Main Camera").GetComponent<CameraMotion>();
				
			_ModuleSpawner = GameObject.Find("Spawner").GetComponent<Spawner>();

			Application.LoadLevelAdditive("HUD");

			if(!UserData.GetTutorialState())
			{
				m_dtMetters = (int)character.transform.position.x;
				m_metters = 0;
			}

			else
			{
				m_dtMetters = 0;
				m_metters = 0;
			}

			mettersToSpawnSunLight = Random.Range(25,100);
			mettersToSpawnRockLight = Random.Range(25,100);
            mettersToSpawnBird = Random.Range(50,100);

        }

		void InitCharacter()
		{

            // The saved character index selects the prefab, and the spawn marker gives both
            // position and scale.
            GameObject obj = Instantiate(CharactersPrefab[UserData.GetCharacterSelected()], characterSpawnPosition.transform.position, Quaternion.identity) as GameObject;
            obj.transform.localScale = characterSpawnPosition.transform.localScale;
            obj.name = CharactersPrefab[0].name;
            character = obj.GetComponent<Character>();

			// Body and Feet are found by global name, so GameObject.Find returns whichever object
			// with that name it finds first in the scene.
			_CharacterBody = GameObject.Find("Body").collider2D;
			_CharacterFeet = GameObject.Find("Feet").collider2D;
			_CharacterUnderObstacle = character.GetComponentInChildren<UnderObstacleChecker>();

			// When several child renderers are named "Render", the last one found is kept.
			foreach(SpriteRenderer renderer in character.gameObject.GetComponentsInChildren<SpriteRenderer>() )
			{
				if(renderer.gameObject.name == "Render")
				{
					_CharacterRender=renderer;
				}
			}

			// Changes the feet's shared physics material, so every collider that uses the same
			// material gets zero friction too.
			_CharacterFeet.sharedMaterial.friction = 0.0f;

		}

		/// <summary>
		/// Places the best-score sign at the stored best distance measured from the character's
		/// start x. For example, best 300 with the start at x = 5 gives x = 305. No sign appears
		/// while the best is 0.
		/// </summary>
		protected void InstantiateSignBest()
		{
			if(PlayerPrefs.GetInt("BestScore")>0)
			{
				Vector3 pos = new Vector3(PlayerPrefs.GetInt("BestScore")+character.transform.position.x, -0.1f, -20f);
				Instantiate(SignPrefab,pos,Quaternion.identity);
			}
		}

		/// <summary>
		/// Per-run jump and power-up counters are reset here. Each flag is set when its PlayerPrefs
		/// key reads "Complete".
		/// </summary>
		protected void InitAchievementsState()
		{

			UserData.SetJumps(0);
			UserData.SetPwps(0);
			if(PlayerPrefs.GetString("Run1000")=="Complete")
			{
				_Run1k=true;
			}
			if(PlayerPrefs.GetString("Run5000")=="Complete")
			{
				_Run5k=true;
			}
			if(PlayerPrefs.GetString("Run10000")=="Complete")
			{
				_Run10k=true;
			}
			if(PlayerPrefs.GetString("Run25000")=="Complete")
			{
				_Run25k=true;
			}
			if(PlayerPrefs.GetString("Jump100")=="Complete")
			{
				_Jump100=true;
			}
			if(PlayerPrefs.GetString("Jump250")=="Complete")
			{
				_Jump250=true;
			}
			if(PlayerPrefs.GetString("Jump500")=="Complete")
			{
				_Jump500=true;
			}
			if(PlayerPrefs.GetString("Jump1000")=="Complete")
			{
				_Jump1000=true;
			}
			if(PlayerPrefs.GetString("Pwp25")=="Complete")
			{
				_Pwp25=true;
			}
			if(PlayerPrefs.GetString("Pwp50")=="Complete")
			{
				_Pwp50=true;
			}
			if(PlayerPrefs.GetString("Pwp100")=="Complete")
			{
				_Pwp100=true;
			}
			if(PlayerPrefs.GetString("Pwp250")=="Complete")
			{
				_Pwp250=true;
			}
		}

		/// <summary>
		/// Runs after all Updates, so the HUD and UserData hold this frame's distance and coins.
		/// SaveScore reads UserData.GetMetters and depends on this copy.
		/// </summary>
		void LateUpdate()
		{
			m_hud.metters = metters;
			UserData.SetMetters(metters);
			m_hud.coins = character.CoinsCollected();
			UserData.SetCoins(character.CoinsCollected());
		}

		/// <summary>
		/// Adds only whole-unit progress: x from 12.7 to 15.2 truncates to 12 and 15, which adds 3.
		/// If the stored x is 0, it is re-seeded first so the jump from 0 is not counted.
		/// </summary>
		void FixedUpdate()
		{
			if(!UserData.GetTutorialState())
			{
				if(m_dtMetters == 0)
				{
					m_dtMetters = (int)character.transform.position.x;
					m_metters = 0;
				}
				m_metters += (int)character.transform.position.x - m_dtMetters;
				m_dtMetters = (int)character.transform.position.x;
			}
			

		}
		void Update()
		{
			// Run every frame, so thresholds are checked against the live distance plus the saved
			// totals.
			UnlockAchievements();

				
			// Escape opens the pause scene additively, but only while not already paused and not
			// caught.
			if(Input.GetKeyDown(KeyCode.Escape) && !UserData.GetPauseState() && !_Catched)
			{
				UserData.SetPauseState(true);
				Application.LoadLevelAdditive("Pause");
				IxviRo.GetInstance().ExitGame();
				HideHUD();
			}
			CheckSpawnSunLight();
			CheckSpawnRockLight();
			CheckSpawnBird();

			// Recreates the chaser whenever it is missing outside the tutorial.
			if(_Mummy == null && !UserData.GetTutorialState())
			{
				_Mummy = Instantiate(FuckinMummyPrefab,FuckinMummySpawnPosition.transform.position,Quaternion.identity) as GameObject;
			}
			if(!UserData.GetPauseState())
			{

				// Time speeds up in step with distance: gaining 3 units since the last frame adds
				// 3 / 10000 = 0.0003 to timeScale. Nothing here lowers it again.
				float metterPerFrame =  Mathf.Abs(lastFrameMetters - metters)/10000f; 
				lastFrameMetters = metters;
				Time.timeScale+=metterPerFrame;
			}
				if(_Catched)
				{

					// With no cuco and no lava, the character is launched forward once. Lava hides
					// the character instead.
					if(_Cuco == null && !_Burning && !launched)
					{
						LaunchWhenDie();
					}

					else if(_Burning)
					{
						BurnCharacter();
					}

					// The next steps run only after the fade started by Respawn has finished. They
					// restore boar collisions and destroy the boar, drop the cuco reference, put
					// the chaser 10 units behind, and fade the overlay back from opaque over 1
					// second.
					if(_fadeStarted ==true && !Camera.main.GetComponent<FadeCamera>().isFading() )
					{
						if(_Bicho != null)
						{
							Physics2D.IgnoreCollision(_Bicho.collider2D, CharacterBody,false);
							Physics2D.IgnoreCollision(_Bicho.collider2D, CharacterFeet,false);
							DestroyImmediate(_Bicho.gameObject);
							_Bicho=null;	
						}
						if(_Cuco != null)
						{
							_Cuco = null;
						}
						SetPositionMummyX(character.transform.position.x-10);
						Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(83/255f,146/255f,147/255f,1));
                        Camera.main.GetComponent<FadeCamera>().StartFade(new Color(83/255f, 146/255f, 147/255f, 0), 1.0f);
						_fadeStarted=false;
						// Usually sets _replaced, which lets the block below finish the revive in
						// the same frame.
						ReplaceActualModule();


					}


					// Ends the catch. Lava undoes the hiding; other catches resume running with
					// zero foot friction. The character is then put at y = 1.35 and its state
					// reset.
					if(_replaced == true)
					{
						_Catched=false;
						_replaced=false;
						if(_Burning)
						{
							UnBurnCharacter();
						}

						else
						{
							UnfreezeCharacterAndSetFrictionDie(0.0f);
						}

						SetPositionCharacterY(1.35f);
						ResetCharacter();
						
						
					}
				}

		}
			


		/// <summary>
		/// Opens the pause scene when the app is sent to the background. This is skipped while the
		/// pause scene, the continue popup or the end-of-round flow is already active.
		/// </summary>
		void OnApplicationPause(bool pauseStatus) 
		{
			if(GameObject.Find("Pause")==null)
			{
				if(pauseStatus==true && GameObject.Find("Continue")==null && showingAd==false)
				{
					SoundManager.Instance.Play("botonsound");
					UserData.SetPauseState(true);
					Application.LoadLevelAdditive("Pause");
					IxviRo.GetInstance().ExitGame();
					Game.Instance.HideHUD();
				}
			}
		}

		/// <summary>
		/// The revive price doubles each time: 1 heart for the first, then 2, then 4. If that much
		/// is in stock, the popup is added as a child of the camera and named "Continue", the name
		/// the Catch checks look for. Otherwise the round ends after 2 seconds.
		/// </summary>
		public void ShowContinuePopup()
		{
			if((int)Mathf.Pow(2,TimesRevived)<= MyStore.instance.FindCurrency("heart").Stock)
			{
				m_hud.DisablePauseButton();
				_SceneContinue = Instantiate(SceneContinuePrefab,Camera.main.transform.position,Quaternion.identity) as GameObject;
				_SceneContinue.transform.parent = Camera.main.transform;
				_SceneContinue.name = "Continue";

			}

			else
			{
				Invoke("Over",2.0f);
			}

		}				

		/// <summary>
		/// All Catch overloads share one guard: no popup may be open and no catch may be in
		/// progress. They differ only in the state they record for Update.
		/// </summary>
		public void Catch()
		{
			if(GameObject.Find("Continue")==null && _Catched == false)
			{
				_Catched = true;
				ShowContinuePopup();
			}
		}

		public void Catch(LavaScript lava)
		{
			if(GameObject.Find("Continue")==null && _Catched == false)
			{
				_Burning=true;
				_Catched = true;
				ShowContinuePopup();

			}
		}

		public void Catch(WildBoarScript bicho)
		{
			if(GameObject.Find("Continue")==null && _Catched == false)
			{
				_Bicho = bicho;
				_Catched = true;
				ShowContinuePopup();
			}
		}

		public void Catch(CucoReloaded cuco)
		{
			if(GameObject.Find("Continue")==null && _Catched == false)
			{
				_Cuco = cuco;
				_Catched = true;
				ShowContinuePopup();
			}

		}

		/// <summary>
		/// Walks the spawned modules to find the pair whose first module is left of the character
		/// and whose next is right of it. It respawns the first, and also the next one if that is
		/// within 10 units. For example, with modules at 0, 30 and 60 and the character at 52: 30
		/// &lt; 52 &lt; 60, so index 1 is respawned, and |60 − 52| = 8 ≤ 10 also respawns index 2.
		/// At the last index with no match, that module is used. With an empty array nothing is
		/// set, and the catch stays active.
		/// </summary>
		public void ReplaceActualModule()
		{
			GameObject[] modules = _ModuleSpawner.getModulesInstantiated();
			int lastModule = modules.Length -1;
			for(int i = 0 ; i< modules.Length ; i++)
			{
				if( i!= lastModule)
				{
					if(modules[i].transform.position.x < character.transform.position.x)
					{
						if(modules[i+1].transform.position.x > character.transform.position.x)
						{
							_ModuleSpawner.SpawnContinue(modules[i].transform.position,i);

							if(Mathf.Abs(modules[i+1].transform.position.x - character.transform.position.x)<=10)
							{
								_ModuleSpawner.SpawnContinue(modules[i+1].transform.position,i+1);
							}
							_replaced = true;
							break;
						}
					}
				}
				else if(i == lastModule)
				{
					_ModuleSpawner.SpawnContinue(modules[i].transform.position,i);
					_replaced = true;
					break;
				}
			}

		}

		/// <summary>
		/// Called with the player's popup choice: true revives, false ends the round.
		/// </summary>
		public void Continue(bool choice)
		{
			if(choice)
			{
				Respawn();
			}
			else
			{
				Over();
			}
		}

		/// <summary>
		/// Fades the screen to opaque over 0.3 seconds. Update waits for this fade to end before it
		/// moves the character. The animator's Revive flag is held for 0.5 seconds by ClearRevive.
		/// </summary>
		protected void Respawn()
		{
			_reviveTimes++;
			_fadeStarted = true;
			Camera.main.GetComponent<FadeCamera>().SetScreenOverlayColor(new Color(83/255f,146/255f,147/255f,0));
			Camera.main.GetComponent<FadeCamera>().StartFade(new Color(83/255f,146/255f,147/255f,1),0.3f);
			Revive =true;
			character.animator.SetBool("Revive",Revive);
			Invoke("ClearRevive",0.5f);
			m_hud.EnablePauseButton();
		}

		void ClearRevive()
		{
			Revive=false;
			character.animator.SetBool("Revive",Revive);
		}

		/// <summary>
		/// Saving runs before the HUD is hidden. The scene change happens later, in onAdLoseClosed.
		/// </summary>
		protected void Over()
		{
			showingAd=true;
			SaveCoins();
			SaveScore();
			SaveAchievementValues();
			SoundManager.Instance.StopAllSounds();
			IxviRo.GetInstance().ExitGame();
			IxviRo.GetInstance().OnLose();
			m_hud.gameObject.SetActive(false);
		}

		/// <summary>
		/// The stored best is replaced, and reported with GPGReportScore, only when this run is
		/// strictly longer.
		/// </summary>
		protected void SaveScore()
		{
			if(UserData.GetMetters()>PlayerPrefs.GetInt("BestScore"))
			{
				PlayerPrefs.SetInt("BestScore",UserData.GetMetters());
				IxviRo.GetInstance().GPGReportScore(UserData.GetMetters(), "LEADERBOARD_BEST_SCORE_ID");
			}
		}

		/// <summary>
		/// Each lifetime total becomes the stored total plus this run's count, written to
		/// PlayerPrefs and then copied back into UserData.
		/// </summary>
		protected void SaveAchievementValues()
		{
			PlayerPrefs.SetInt("MettersTotal",UserData.GetMettersTotal()+UserData.GetMetters());
			UserData.SetMettersTotal(PlayerPrefs.GetInt("MettersTotal"));

			PlayerPrefs.SetInt("JumpsTotal",UserData.GetJumpsTotal()+UserData.GetJumps());
			UserData.SetJumpsTotal(PlayerPrefs.GetInt("JumpsTotal"));

			PlayerPrefs.SetInt("PwpUsed",UserData.GetPWPUse()+UserData.GetPwps());
			UserData.SetPWPUse(PlayerPrefs.GetInt("PwpUsed"));
		}

		/// <summary>
		/// Each threshold compares this run plus the saved lifetime total. For example, 400 now
		/// plus 700 saved gives 1100 ≥ 1000 and unlocks Run1000. The flag and the PlayerPrefs key
		/// keep it from being sent again.
		/// </summary>
		protected void UnlockAchievements()
		{
			if(!_Run1k && metters+UserData.GetMettersTotal()>=1000)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_RUN_1000_ID");
				PlayerPrefs.SetString("Run1000","Complete");
				_Run1k=true;
			}
			if(!_Run5k && metters+UserData.GetMettersTotal()>=5000)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_RUN_5000_ID");
				PlayerPrefs.SetString("Run5000","Complete");
				_Run5k=true;
			}
			if(!_Run10k && metters+UserData.GetMettersTotal()>=10000)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_RUN_10000_ID");
				PlayerPrefs.SetString("Run10000","Complete");
				_Run10k=true;
			}
			if(!_Run25k && metters+UserData.GetMettersTotal()>=25000)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_RUN_25000_ID");
				PlayerPrefs.SetString("Run25000","Complete");
				_Run25k=true;
			}
			if(!_Jump100 && UserData.GetJumps()+UserData.GetJumpsTotal()>=100)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_JUMP_100_ID");
				PlayerPrefs.SetString("Jump100","Complete");
				_Jump100=true;
			}
			if(!_Jump250 && UserData.GetJumps()+UserData.GetJumpsTotal()>=250)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_JUMP_250_ID");
				PlayerPrefs.SetString("Jump250","Complete");
				_Jump250=true;
			}
			if(!_Jump500 && UserData.GetJumps()+UserData.GetJumpsTotal()>=500)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_JUMP_500_ID");
				PlayerPrefs.SetString("Jump500","Complete");
				_Jump500=true;
			}
			if(!_Jump1000 && UserData.GetJumps()+UserData.GetJumpsTotal()>=1000)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_JUMP_1000_ID");
				PlayerPrefs.SetString("Jump1000","Complete");
				_Jump1000=true;
			}
			if(!_Pwp25 && UserData.GetPwps()+UserData.GetPWPUse()>=25)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_PWP_25_ID");
				PlayerPrefs.SetString("Pwp25","Complete");
				_Pwp25=true;
			}
			if(!_Pwp50 && UserData.GetPwps()+UserData.GetPWPUse()>=50)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_PWP_50_ID");
				PlayerPrefs.SetString("Pwp50","Complete");
				_Pwp50=true;
			}
			if(!_Pwp100 && UserData.GetPwps()+UserData.GetPWPUse()>=100)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_PWP_100_ID");
				PlayerPrefs.SetString("Pwp100","Complete");
				_Pwp100=true;
			}
			if(!_Pwp250 && UserData.GetPwps()+UserData.GetPWPUse()>=250)
			{
				IxviRo.GetInstance().GPUnlockAchievement("ACHIEVEMENT_PWP_250_ID");
				PlayerPrefs.SetString("Pwp250","Complete");
				_Pwp250=true;
			}

		}

		/// <summary>
		/// Adds the coins picked up this run to the store's "coin" currency and saves the store.
		/// </summary>
		protected void SaveCoins()
		{
			MyStore.instance.Give(MyStore.instance.FindCurrency("coin"),m_character.CoinsCollected());
			MyStore.instance.Save();
		}
		/// <summary>
		/// Runs each frame while burning, but only the first call acts, because hiding the render
		/// is what it checks.
		/// </summary>
		private void BurnCharacter()
		{
			if(_CharacterRender.enabled)
			{
				character.TripOver(false);
				character.Stand();
				FreezeCharacter();
				_CharacterRender.enabled=false;
			}
		}

		private void UnBurnCharacter()
		{
			UnfreezeCharacter();
			_CharacterRender.enabled = true;
			_Burning=false;
		}

		/// <summary>
		/// The launch impulse of 100 is undone to 45 by ResetCharacter.
		/// </summary>
		private void LaunchWhenDie()
		{
			character.TripOver(false);
			character.RunScript.movementImpulse = 100f;
			launched=true;
		}

		public void FreezeCharacterAndSetFrictionDie(float friction)
		{
			character.RunScript.Pause();
			CharacterFeet.sharedMaterial.friction =friction;

		}
		public void UnfreezeCharacterAndSetFrictionDie(float friction)
		{
			character.RunScript.Resume();
			CharacterFeet.sharedMaterial.friction=friction;
		}

		/// <summary>
		/// Zeroes velocity as well as pausing the run script, so the hidden character stays in
		/// place.
		/// </summary>
		public void FreezeCharacter()
		{
			character.RunScript.Pause();
			character.rigidbody2D.velocity = Vector2.zero;
		}
		/// <summary>
		/// Resuming alone does not restart motion, so a rightward Move is issued as well.
		/// </summary>
		public void UnfreezeCharacter()
		{
			character.RunScript.Resume();
			character.RunScript.Move(Vector2.right);


		}
		/// <summary>
		/// Clears trip and barrel timers and the launched flag, and puts back the normal run
		/// impulse of 45.
		/// </summary>
		public void ResetCharacter()
		{
			character._TripOver=false;
			character.TimerExitTrip=0;
			character.TimerBarrel=0;
			launched=false;
			character.RunScript.movementImpulse = 45f;
		}

		public void SetPositionCharacter(Vector3 pPos)
		{
			character.transform.position = pPos;
		}
		public void SetPositionCharacterX(float pX)
		{
			Vector3 pos = character.transform.position;
			pos.x = pX;
			character.transform.position =pos;
		}
		public void SetPositionCharacterY(float pY)
		{
			Vector3 pos = character.transform.position;
			pos.y =pY;
			character.transform.position = pos;
		}
		public void SetPositionMummy(Vector3 pPos)
		{
			_Mummy.transform.position= pPos;
		}

		/// <summary>
		/// Needs _Mummy to exist; Update creates it outside the tutorial.
		/// </summary>
		public void SetPositionMummyX(float pX)
		{
			Vector3 pos = _Mummy.transform.position;
			pos.x = pX;
			_Mummy.transform.position =pos;
		}
		public void SetPositionMummyY(float pY)
		{
			Vector3 pos = _Mummy.transform.position;
			pos.y =pY;
			_Mummy.transform.position = pos;
		}

		/// <summary>
		/// Children with a SpriteRenderer also get their renderer turned back on, since HideHUD
		/// turns it off as well as deactivating them.
		/// </summary>
		public void ShowHUD()
		{
			for(int i=0; i < m_hud.transform.childCount ; i++)
			{
				if(m_hud.transform.GetChild(i).GetComponent<SpriteRenderer>()!= null)
				{
					m_hud.transform.GetChild(i).gameObject.SetActive(true);
					m_hud.transform.GetChild(i).gameObject.renderer.enabled=true; 
					
				}
				else
				{
				m_hud.transform.GetChild(i).gameObject.SetActive(true);
					
				}


			}
		}

		public void HideHUD()
		{
			for(int i=0; i < m_hud.transform.childCount ; i++)
			{
				if(m_hud.transform.GetChild(i).GetComponent<SpriteRenderer>()!= null)
				{
					m_hud.transform.GetChild(i).gameObject.renderer.enabled=false;
					m_hud.transform.GetChild(i).gameObject.SetActive(false); 

									
				}
				else
				{
				m_hud.transform.GetChild(i).gameObject.SetActive(false);
					
				}
			}
		}

        /// <summary>
        /// Spawns once the character has gone mettersToSpawnBird units past the last spawn point
        /// and its x exceeds that gap. The first time slot 0 is empty, so all three slots fill.
        /// After that, Random.Range(0,3) picks 0 to 2, which spawns 1 to 3 birds. The last spawn
        /// point then moves up to the current x.
        /// </summary>
        private void CheckSpawnBird()
        {
			if(character.transform.position.x - lastPositionSpawnBird>=mettersToSpawnBird)
			{
				if(character.transform.position.x>mettersToSpawnBird)
				{

					int lastSlot=0;
					if(birds[0]==null)
					{
						lastSlot=2;
					}
					else
					{
						lastSlot = Random.Range(0,3);
					}

					for(int i=0;i<=lastSlot;i++)
					{
						SpawnBird(i);
					}
					lastPositionSpawnBird+= character.transform.position.x - lastPositionSpawnBird;
					mettersToSpawnBird = Random.Range(25,100);
				}
			}
        }
		/// <summary>
		/// Same gap rule as birds. Random.Range(0,3) gives 0 to 2, so 1 to 3 sun lights are placed
		/// each time. The next gap is 25 to 99 units.
		/// </summary>
		private void CheckSpawnSunLight()
		{
			if(character.transform.position.x - lastPositionSpawnSunLight>=mettersToSpawnSunLight)
			{
				if(character.transform.position.x>mettersToSpawnSunLight)
				{
					int extraLights = Random.Range(0,3);

					for(int i=0;i<=extraLights;i++)
					{
						SpawnSunLight();
					}
					lastPositionSpawnSunLight+= character.transform.position.x - lastPositionSpawnSunLight;
					mettersToSpawnSunLight = Random.Range(25,100);
				}
			}
		}
		private void CheckSpawnRockLight()
		{
			if(character.transform.position.x - lastPositionSpawnRockLight>=mettersToSpawnRockLight)
			{
				if(character.transform.position.x>mettersToSpawnRockLight)
				{
					int extraLights = Random.Range(0,3);

					for(int i=0;i<=extraLights;i++)
					{
						SpawnRockLight();
					}
					lastPositionSpawnRockLight+= character.transform.position.x - lastPositionSpawnRockLight;
					mettersToSpawnRockLight = Random.Range(25,100);
				}
			}
		}

        /// <summary>
        /// Reuses a pooled bird when the slot is filled: it moves, rescales and reactivates the
        /// bird's root object. The bird goes 10 to 30 units ahead of the character at the marker's
        /// height, at a scale of 0.5 to 1.
        /// </summary>
        private void SpawnBird(int i)
        {
            float scale = Random.Range(0.5f, 1.0f);
            float posX = Random.Range(character.transform.position.x + 10, character.transform.position.x + 30);
       
            if (birds[i] == null)
            {
                birds[i] = Instantiate(BirdPrefab, new Vector3(posX, SpawnBirdPos.transform.position.y, character.transform.position.z), Quaternion.identity) as GameObject;
                birds[i].transform.localScale = new Vector3(scale, scale, scale);
            }
            else
            {
                birds[i].transform.position = new Vector3(posX, SpawnBirdPos.transform.position.y, character.transform.position.z);
                birds[i].transform.localScale = new Vector3(scale, scale, scale);
                birds[i].transform.root.gameObject.SetActive(true);
            }
        }
		/// <summary>
		/// Builds a bare sprite object 20 to 40 units ahead, using one of the first two sprites, at
		/// one of two depths (z = −51 or −15), and gives it a DistanceDelete component.
		/// </summary>
		private void SpawnSunLight()
		{
			GameObject light = new GameObject();
			SpriteRenderer renderer = light.AddComponent<SpriteRenderer>();
			
			int spriteIndex = Random.Range(0,2);
			int positionIndex= Random.Range(0,2);
			renderer.sprite = SunLightSprite[spriteIndex];
			
			if(positionIndex==0)
			{
				float posX = Random.Range(character.transform.position.x + 20, character.transform.position.x + 40);
				light.transform.position = new Vector3(posX,SpawnPositionSunLight.transform.position.y,-51);
			}
			else if(positionIndex==1)
			{
				float posX = Random.Range(character.transform.position.x + 20, character.transform.position.x + 40);
				light.transform.position = new Vector3(posX,SpawnPositionSunLight.transform.position.y,-15);
			}
			
			light.AddComponent<DistanceDelete>();
			light.name="SunLight";
			
		}

		/// <summary>
		/// Sprite index 1 is placed 0.5 lower than index 0; both sit at z = −1, 20 to 40 units
		/// ahead.
		/// </summary>
		private void SpawnRockLight()
		{
			GameObject rocksLight = new GameObject();
			SpriteRenderer renderer = rocksLight.AddComponent<SpriteRenderer>();
			
			int spriteIndex = Random.Range(0,2);
			renderer.sprite = RocksLightSprite[spriteIndex];
			
			float posX = Random.Range(character.transform.position.x + 20, character.transform.position.x + 40);
			if(spriteIndex==0)
			{
				rocksLight.transform.position = new Vector3(posX,SpawnPositionRockLight.transform.position.y,-1);
				rocksLight.AddComponent<DistanceDelete>();
			}
			else
			{
				rocksLight.transform.position = new Vector3(posX,SpawnPositionRockLight.transform.position.y-0.5f,-1);
				rocksLight.AddComponent<DistanceDelete>();
			}
			
			rocksLight.name="RockLight";
		}

		/// <summary>
		/// Smoke appears 0.7 below the character only when it is moving right at 0.1 or faster.
		/// </summary>
		public void SpawnSmokeCollision()
		{
			if(character.velocity.x >=0.1f)
			{
				Instantiate(AnimSmoke,new Vector3(character.transform.position.x,character.transform.position.y-0.7f,character.transform.position.z), Quaternion.identity);


			}

		}

		/// <summary>
		/// Colour slot 0 is for Magnet, 1 for Mummy and 2 for Coin. Mummy also tints the chaser by
		/// setting its green channel to 0.5, which DeactiveEffect puts back to 1. An unrecognised
		/// type does nothing.
		/// </summary>
		public void ActiveEffect(string type)
		{
			if(type=="Magnet")
			{
				SoundManager.Instance.Play("magnetactivesound");
				
				for(int i=0 ; i< _PwpEffectParts.Length; i++)
				{
					
					_PwpEffectParts[i].gameObject.SetActive(true);
					_PwpEffectParts[i].color = _PwpColors[0];
				}
			}

			else if(type=="Mummy")
			{
				SoundManager.Instance.Play("slowmummyactivesound");
				for(int i=0 ; i< _PwpEffectParts.Length; i++)
				{
					_PwpEffectParts[i].gameObject.SetActive(true);
					_PwpEffectParts[i].color = _PwpColors[1];
				}
				Color color = Mummy.GetComponent<SpriteRenderer>().color;
				color.g=0.5f;
				Mummy.GetComponent<SpriteRenderer>().color = color;
			}

			else if(type=="Coin")
			{
				for(int i=0 ; i< _PwpEffectParts.Length; i++)
				{
					_PwpEffectParts[i].gameObject.SetActive(true);
					_PwpEffectParts[i].color = _PwpColors[2];
				}
			}
		}

		public void DeactiveEffect(string type)
		{
			if(type=="Magnet")
			{
				SoundManager.Instance.StopSound("magnetactivesound");
				for(int i=0 ; i< _PwpEffectParts.Length; i++)
				{
					_PwpEffectParts[i].gameObject.SetActive(false);
				}
			}

			else if(type=="Mummy")
			{
				SoundManager.Instance.StopSound("slowmummyactivesound");
				for(int i=0 ; i< _PwpEffectParts.Length; i++)
				{
					_PwpEffectParts[i].gameObject.SetActive(false);
				}
				Color color = Mummy.GetComponent<SpriteRenderer>().color;
				color.g=1f;
				Mummy.GetComponent<SpriteRenderer>().color = color;
			}

			else if(type=="Coin")
			{
				for(int i=0 ; i< _PwpEffectParts.Length; i++)
				{
					_PwpEffectParts[i].gameObject.SetActive(false);
				}
			}
		}

        /// <summary>
        /// Leaves pause state, if set, before loading the game-over scene.
        /// </summary>
        public void onAdLoseClosed()
        {
            if(UserData.GetPauseState()==true)
            {
                UserData.SetPauseState(false);
            }

			Application.LoadLevel("Game Over");
        }

        public void onAdExitClosed()
        {
            
        }

        public void onAdLoadClosed()
        {
        }

        public void onAdWinClosed()
        {
        }

		public void onAdRewardedClosed()
		{
		}
    }
}
