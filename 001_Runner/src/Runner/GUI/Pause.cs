using UnityEngine;

namespace Runner.GUI
{
	/// <summary>
	/// Pause screen that freezes the game on start by dropping Time.timeScale near zero, and wires
	/// up its buttons. Retry and menu load a scene and restore the saved time scale at once. Resume
	/// or Escape instead starts a countdown, driven by Update and ShowCountDown, that shows three,
	/// two, one and go before restoring time, showing the HUD and destroying the screen. While the
	/// countdown runs, isResuming blocks every button handler.
	/// </summary>
	public class Pause : MonoBehaviour
	{
		// botones para restart, resume y menu
		[SerializeField]
		private Button m_retry;
		[SerializeField]
		private Button m_resume;
		[SerializeField]
		private Button m_menu;
		[SerializeField]
		private Button _BtnSound;
		[SerializeField]
		private Button _BtnMusic;

		[SerializeField]
		private GameObject _LightBtnRetry;
		[SerializeField]
		private GameObject _LightBtnMenu;
		[SerializeField]
		private GameObject _LightBtnResume;

		[SerializeField]
		private GameObject numberOne;
		[SerializeField]
		private GameObject numberTwo;
		[SerializeField]
		private GameObject numberThree;
		[SerializeField]
		private GameObject spriteGo;

		//cuenta regresiva
		int numberToShow = 0;
		/// <summary>
		/// Time.deltaTime is scaled by the near-zero time scale, so this tiny interval still spans
		/// real frames: at 60 fps each frame adds about 0.0167*0.00001 seconds, so one countdown
		/// step lasts roughly 30 frames, or half a second.
		/// </summary>
		float timeToNumber = 0.000005f;
		float timeActually;
		/// <summary>
		/// Holds the time scale that was in effect before pausing, so every exit path can restore
		/// it.
		/// </summary>
		float lastTimeScale;

		bool isResuming = false;

		/// <summary>
		/// Last countdown step already shown, so each step's renderers and sound change only once
		/// even though ShowCountDown runs every frame.
		/// </summary>
		int lastNumber = 0;

		// Use this for initialization
		void Start()
		{
			SoundManager.Instance.Play("pausemusic");
			// bindear los botones a su acción correspondiente
			m_retry.Click += RetryClick;
			m_resume.Click += ResumeClick;
			m_menu.Click += MenuClick;
			_BtnMusic.Click += MusicClick;
			_BtnSound.Click += SoundClick;
			m_retry.ClickMove += RetryClickMove;
			m_resume.ClickMove += ResumeClickMove;
			m_menu.ClickMove += MenuClickMove;

			_BtnSound.gameObject.GetComponent<Toggle>().setSoundSprite();
			_BtnMusic.gameObject.GetComponent<Toggle>().setMusicSprite();
			// detiene el tiempo del juego
			lastTimeScale = Time.timeScale;
			// With a scale of exactly zero, Time.deltaTime would be zero and the countdown in
			// Update would never advance.
			Time.timeScale = 0.00001f;
			// Starting the timer at its limit makes the first resuming frame advance straight to
			// step 1 with no wait.
			timeActually = timeToNumber;
		}

		// Update is called once per frame
		void Update()
		{
			if(isResuming){
				if(timeActually < timeToNumber){
					timeActually += Time.deltaTime;
				} else {
					// pasar al siguiente numero
					numberToShow++;
					timeActually = 0;
				}

				ShowCountDown(numberToShow);
			}

			// Escape starts the same countdown as the resume button but skips its sound and
			// highlight reset.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				isResuming = true;
			}
		}

		private void ResumeClick(Button button, Vector3 pointer)
		{
			if(!isResuming){
				SoundManager.Instance.Play("botonsound");
				Color colorBtn = _LightBtnResume.GetComponent<SpriteRenderer>().color;
				colorBtn.a = 0;
				_LightBtnResume.GetComponent<SpriteRenderer>().color = colorBtn;
				isResuming = true;
			}
		}

		private void RetryClick(Button button, Vector3 pointer) {
			if(!isResuming){
				SoundManager.Instance.Play("botonsound");
				Color colorBtn = _LightBtnRetry.GetComponent<SpriteRenderer>().color;
				colorBtn.a = 0;
				_LightBtnRetry.GetComponent<SpriteRenderer>().color = colorBtn;
				IxviRo.GetInstance().EnterGame();
				Application.LoadLevel("Game");
				Time.timeScale = lastTimeScale;
				UserData.SetPauseState(false);
				Destroy(gameObject);
			}
		}

		private void MenuClick(Button button, Vector3 pointer) {
			if(!isResuming){
				SoundManager.Instance.Play("botonsound");
				Color colorBtn = _LightBtnMenu.GetComponent<SpriteRenderer>().color;
				colorBtn.a = 0;
				_LightBtnMenu.GetComponent<SpriteRenderer>().color = colorBtn;
				Application.LoadLevel("Menu");
				Time.timeScale = lastTimeScale;
				UserData.SetPauseState(false);
				Destroy(gameObject);

			}
		}

		private void SoundClick(Button button, Vector3 pointer)
		{
			if(!isResuming){
				SoundManager.Instance.Play("botonsound");
				_BtnSound.gameObject.GetComponent<Toggle>().ToggleSound();
			}
		}

		private void MusicClick(Button button, Vector3 pointer)
		{
			if(!isResuming){
				SoundManager.Instance.Play("botonsound");
				_BtnMusic.gameObject.GetComponent<Toggle>().ToggleMusic();
			}
		}

		/// <summary>
		/// ClickMove handlers raise a button's highlight alpha; the click handlers reset it to zero
		/// before acting.
		/// </summary>
		private void ResumeClickMove(Button button, Vector3 pointer) {
			if(!isResuming){
				Color colorBtn = _LightBtnResume.GetComponent<SpriteRenderer>().color;
				colorBtn.a += 0.2f/Time.timeScale;
				_LightBtnResume.GetComponent<SpriteRenderer>().color = colorBtn;
			}
		}

		private void RetryClickMove(Button button, Vector3 pointer) {
			if(!isResuming){
				Color colorBtn = _LightBtnRetry.GetComponent<SpriteRenderer>().color;
				colorBtn.a += 0.2f;
				_LightBtnRetry.GetComponent<SpriteRenderer>().color = colorBtn;
			}
		}

		private void MenuClickMove(Button button, Vector3 pointer) {
			if(!isResuming){
				Color colorBtn = _LightBtnMenu.GetComponent<SpriteRenderer>().color;
				colorBtn.a += 0.2f;
				_LightBtnMenu.GetComponent<SpriteRenderer>().color = colorBtn;
			}
		}

		private void HideButtons()
		{
			m_retry.renderer.enabled = false;
			m_resume.renderer.enabled = false;
			m_menu.renderer.enabled = false;
			_BtnMusic.renderer.enabled = false;
			_BtnMusic.transform.GetChild(0).renderer.enabled = false;
			_BtnSound.renderer.enabled = false;
			_BtnSound.transform.GetChild(0).renderer.enabled = false;
		}

		private void ShowCountDown(int number)
		{
			// Step 1 hides the buttons and shows numberThree, step 2 shows numberTwo, step 3 shows
			// numberOne, step 4 shows only spriteGo, and step 5 resumes play.
			if(number == 1 && lastNumber != number){
				HideButtons ();
				lastNumber = number;
				numberOne.renderer.enabled = false;
				numberTwo.renderer.enabled = false;
				numberThree.renderer.enabled = true;
				SoundManager.Instance.Play("regresivecount");
			} else if(number == 2 && lastNumber != number) {
				lastNumber = number;
				numberOne.renderer.enabled = false;
				numberTwo.renderer.enabled = true;
				numberThree.renderer.enabled = false;	
				SoundManager.Instance.Play("regresivecount");

			} else if(number == 3 && lastNumber != number) {
				lastNumber = number;
				numberOne.renderer.enabled = true;
				numberTwo.renderer.enabled = false;
				numberThree.renderer.enabled = false;
				SoundManager.Instance.Play("regresivecount");

			} else if(number == 4 && lastNumber != number){
				lastNumber = number;
				numberOne.renderer.enabled = false;
				numberTwo.renderer.enabled = false;
				numberThree.renderer.enabled = false;
				spriteGo.renderer.enabled = true;
				SoundManager.Instance.Play("finishregresivecount");

			} else if(number == 5){
				SoundManager.Instance.Play("ingamemusic");
				Time.timeScale = lastTimeScale;
				Game.Instance.ShowHUD();
				IxviRo.GetInstance().EnterGame();
				Destroy(gameObject);
				UserData.SetPauseState(false);
				isResuming=false;
			}
		}
	}
}
