/*
 * Tests the pause, results, tutorial, HUD and FPS screens. Each test builds a level's objects as
 * its scene lays them out, feeds in taps, keys, touches and frames through the host, and checks
 * texts, light alphas, recorded level loads, user data and plugin calls. BuildPause and
 * BuildResults wire children into the screen scripts with Host.Set while the root is inactive, so
 * each script wakes with all its references. Part and Text look those children up by path
 * afterwards. Spawned and Touchdown stand in for the spawner's trigger and for gravity during the
 * tutorial test.
 */
using System.Collections.Generic;
using System.Linq;
using Runner.GUI;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	/// <summary>The pause, results, tutorial and HUD screens.</summary>
	public class ScreenTests : RunTest
	{
		/// <summary>
		/// The countdown sprite names, in the order they must appear on resume. They are also the
		/// Pause field names the sprites are assigned to.
		/// </summary>
		static readonly string[] Countdown = { "numberThree", "numberTwo", "numberOne", "spriteGo" };

		/// <summary>The Pause level as its scene builds it: a button, with its light, for each
		/// action; sound and music buttons with a Toggle and their light as first child; the
		/// countdown sprites hidden.</summary>
		static GameObject BuildPause()
		{
			GameObject root = new GameObject("Pause");
			root.SetActive(false);
			Pause pause = root.AddComponent<Pause>();
			foreach (string name in new[] { "m_retry", "m_resume", "m_menu", "_BtnSound", "_BtnMusic" })
			{
				GameObject button = Child(root, name);
				button.AddComponent<SpriteRenderer>();
				Host.Set(pause, name, button.AddComponent<Button>());
				GameObject light = Child(button, "Light");
				light.AddComponent<SpriteRenderer>();
				// Sound and music lights go to a Toggle on the button as _LightBtnSound and
				// _LightBtnMusic. The other lights go on Pause with the name's third letter
				// upper-cased, so m_retry gives _LightBtnRetry.
				if (name.StartsWith("_Btn"))
					Host.Set(button.AddComponent<Toggle>(), "_LightBtn" + name.Substring(4), light);
				else
					Host.Set(pause, "_LightBtn" + char.ToUpper(name[2]) + name.Substring(3), light);
			}
			foreach (string name in Countdown)
			{
				GameObject number = Child(root, name);
				// Countdown sprites start disabled; the resume countdown must enable them one at a
				// time.
				number.AddComponent<SpriteRenderer>().enabled = false;
				Host.Set(pause, name, number);
			}
			root.SetActive(true);
			return root;
		}

		static GameObject Part(GameObject root, string name)
		{
			return root.transform.Find(name).gameObject;
		}

		bool HudShown()
		{
			// True only when every direct child of the HUD is active. A HUD with no children would
			// count as shown.
			return Enumerable.Range(0, hud.transform.childCount).All(i => hud.transform.GetChild(i).gameObject.activeSelf);
		}

		[Fact]
		public void PauseButtonPausesAndResumeCountsThreeTwoOneGo()
		{
			StartRun();
			Land();
			Host.Seconds(1);
			GameObject button = hud.transform.Find("BtnPause").gameObject;
			// Puts the button 10 units in front of the camera, so the touch's screen point falls
			// on it.
			button.transform.position = Camera.main.transform.position + new Vector3(5, 4, 10);
			Host.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(button.transform.position), TouchPhase.Began));
			button.SendMessage("OnMouseDown");
			Host.Frame();
			// Once Pause is recorded as loaded, the test builds that level's objects itself with
			// BuildPause.
			Assert.Equal("Pause", Host.Levels.Last());
			Assert.True(UserData.GetPauseState());
			Assert.False(HudShown());

			// The scale before the pause is kept, to check that the countdown brings it back
			// exactly.
			float scale = Time.timeScale;
			GameObject pause = BuildPause();
			Host.Frame();
			Assert.True(Time.timeScale < 0.001f);
			Click(Part(pause, "m_resume"));
			List<string> shown = new List<string>();
			// Steps up to 500 frames while the pause screen exists, recording each newly shown
			// countdown sprite once. The screen must destroy itself at the end.
			for (int i = 0; i < 500 && pause != null; i++)
			{
				string now = Countdown.FirstOrDefault(n => Part(pause, n).GetComponent<SpriteRenderer>().enabled);
				if (now != null && now != shown.LastOrDefault()) shown.Add(now);
				Host.Frame();
			}
			Assert.Equal(Countdown, shown);
			Assert.True(pause == null);
			Assert.Equal(scale, Time.timeScale);
			Assert.False(UserData.GetPauseState());
			Assert.True(HudShown());
		}

		[Theory]
		[InlineData("back key", false)]
		[InlineData("background", false)]
		[InlineData("back key", true)]
		[InlineData("background", true)]
		public void BackKeyOrBackgroundPausesOnceAndNotWhileCaught(string way, bool caught)
		{
			StartRun();
			Land();
			Host.Seconds(1);
			if (caught)
			{
				// After one heart is given, the chaser's trigger on the body leaves the character
				// caught.
				store.Give(store.FindCurrency("heart"), 1);
				game.Mummy.SendMessage("OnTriggerEnter2D", game.CharacterBody);
			}
			// The pause action is sent twice. When not caught, the Pause level is built after the
			// first, so the second must not load Pause again.
			for (int i = 0; i < 2; i++)
			{
				if (way == "back key") Host.PressKey(KeyCode.Escape); else Host.ApplicationPause(true);
				Host.Frame();
				if (i == 0 && !caught) BuildPause();
			}
			Assert.Equal(caught ? 0 : 1, Host.Levels.Count(l => l == "Pause"));
			Assert.Equal(!caught, UserData.GetPauseState());
			// The metres text stays visible only when caught, because then no pause hid the HUD.
			Assert.Equal(caught, hud.transform.Find("Metters").gameObject.activeSelf);
		}

		[Fact]
		public void PauseRetryMenuAndSoundToggles()
		{
			Boot();
			// A scale of 1.5 is set so that retry can be checked to restore that exact value.
			Time.timeScale = 1.5f;
			GameObject pause = BuildPause();
			Host.Frame();
			Click(Part(pause, "_BtnSound"));
			Click(Part(pause, "_BtnMusic"));
			// Sound mutes channel 02 and music mutes channel 01, the channels Boot gave the
			// effects and the music. A muted button's light has alpha 0.
			Assert.True(SoundManager.Instance.IsChannelMuted(Channel.Channel02) && SoundManager.Instance.IsChannelMuted(Channel.Channel01));
			Assert.Equal(0f, Part(pause, "_BtnSound/Light").GetComponent<SpriteRenderer>().color.a);
			Click(Part(pause, "_BtnSound"));
			Assert.False(SoundManager.Instance.IsChannelMuted(Channel.Channel02));
			Assert.Equal(1f, Part(pause, "_BtnSound/Light").GetComponent<SpriteRenderer>().color.a);

			Click(Part(pause, "m_retry"));
			Assert.Equal("Game", Host.Levels.Last());
			Assert.Equal(1.5f, Time.timeScale);
			Host.Frame();
			// Pause state is set again before a new Pause screen is built. The music mute from
			// before must show on that screen's light.
			UserData.SetPauseState(true);
			pause = BuildPause();
			Host.Frame();
			Assert.Equal(0f, Part(pause, "_BtnMusic/Light").GetComponent<SpriteRenderer>().color.a);
			Click(Part(pause, "m_menu"));
			Assert.Equal("Menu", Host.Levels.Last());
			Assert.False(UserData.GetPauseState());
		}
	
		/// <summary>The results level as its scene builds it: the screen's own animator, the
		/// popup's animator, the buttons with their lights, the texts and the label.</summary>
		static GameObject BuildResults()
		{
			GameObject root = new GameObject("GameOver");
			root.SetActive(false);
			root.AddComponent<Animator>();
			GameOver screen = root.AddComponent<GameOver>();
			foreach (string name in new[] { "Retry", "Menu", "Achievements", "Store", "LifePack", "CoinPack" })
			{
				GameObject button = Child(root, "Btn" + name);
				Host.Set(screen, "_Btn" + name, button.AddComponent<Button>());
				// Pack buttons get no light. The others get a child light set as _LightBtn plus
				// the name.
				if (name.EndsWith("Pack")) continue;
				GameObject light = Child(button, "Light");
				light.AddComponent<SpriteRenderer>();
				Host.Set(screen, "_LightBtn" + name, light);
			}
			foreach (string name in new[] { "Score", "BestScore", "Coins", "CoinsTotal", "Lifes" })
				Host.Set(screen, "_Text" + name, Child(root, name).AddComponent<TextMesh>());
			Host.Set(screen, "_AnimatorPopup", Child(root, "Popup").AddComponent<Animator>());
			Child(root, "Labels").AddComponent<SpriteRenderer>();
			Host.Set(screen, "_LabelsGameOverObject", Part(root, "Labels"));
			root.SetActive(true);
			return root;
		}

		/// <summary>A run of 12 metres whose 5 coins were given to a store that now holds 20,
		/// with 3 hearts and a best of 40; the results level then starts.</summary>
		GameObject Results()
		{
			// The store ends at 20 coins, including the run's 5, so the total is expected to count
			// up from 20 - 5 = 15.
			store = Boot();
			store.Give(store.FindCurrency("coin"), 20);
			store.Give(store.FindCurrency("heart"), 3);
			PlayerPrefs.SetInt("BestScore", 40);
			UserData.SetMetters(12);
			UserData.SetCoins(5);
			GameObject root = BuildResults();
			Host.Frame();
			return root;
		}

		static string Text(GameObject root, string name)
		{
			return Part(root, name).GetComponent<TextMesh>().text;
		}

		[Fact]
		public void ResultsCountUpOnceThePopupIsIdle()
		{
			GameObject results = Results();
			Host.Frames(10);
			// Before the popup is idle, score and run coins show 0 and the total shows 15, while
			// best score and hearts show at once.
			Assert.Equal(new[] { "0 m.", "0", "15", "40 m.", "3" }, new[] { "Score", "Coins", "CoinsTotal", "BestScore", "Lifes" }.Select(n => Text(results, n)));
			Part(results, "Popup").GetComponent<Animator>().Play("idle");
			Host.Frames(12);
			// After 12 idle frames the score must be mid-count, between 1 and 11 of the final 12.
			Assert.InRange(int.Parse(Text(results, "Score").Split(' ')[0]), 1, 11);
			Host.Seconds(2);
			// Two seconds later the count-up has reached the run's values.
			Assert.Equal(new[] { "12 m.", "5", "20" }, new[] { "Score", "Coins", "CoinsTotal" }.Select(n => Text(results, n)));
		}

		[Fact]
		public void ResultsShowZerosForARunWithNoCoinsAndNoBestScore()
		{
			store = Boot();
			UserData.SetMetters(0);
			UserData.SetCoins(0);
			GameObject results = BuildResults();
			Host.Frame();
			// BestScore was never set, so it shows 0 m. With nothing to count, neither idling nor
			// a tap may change any zero.
			string[] names = { "Score", "Coins", "CoinsTotal", "BestScore" }, zeros = { "0 m.", "0", "0", "0 m." };
			Assert.Equal(zeros, names.Select(n => Text(results, n)));
			Part(results, "Popup").GetComponent<Animator>().Play("idle");
			Host.Frames(3);
			Assert.Equal(zeros, names.Select(n => Text(results, n)));
			Host.SetTouches(new Touch(0, Vector2.zero, TouchPhase.Ended));
			Host.Frame();
			Assert.Equal(zeros, names.Select(n => Text(results, n)));
		}

		[Fact]
		public void TapCutsTheOpeningOrShowsTheFinalValuesAtOnce()
		{
			GameObject results = Results();
			Animator animator = results.GetComponent<Animator>();
			// A tap during the GameOver opening fires CutAnim and leaves the values alone. A tap
			// after ShowPopup jumps to the final values, and a later idle popup does not restart
			// the count.
			animator.Play("GameOver");
			Host.SetTouches(new Touch(0, Vector2.zero, TouchPhase.Ended));
			Host.Frame();
			Assert.Contains("CutAnim", animator.triggers);
			Assert.Equal("0 m.", Text(results, "Score"));

			results.SendMessage("ShowPopup");
			Host.SetTouches(new Touch(0, Vector2.zero, TouchPhase.Ended));
			Host.Frame();
			Assert.Equal(new[] { "12 m.", "5", "20" }, new[] { "Score", "Coins", "CoinsTotal" }.Select(n => Text(results, n)));
			Part(results, "Popup").GetComponent<Animator>().Play("idle");
			Host.Frames(5);
			Assert.Equal("12 m.", Text(results, "Score"));
		}

		[Theory]
		[InlineData("Retry", "Game", null)]
		[InlineData("Menu", "Menu", null)]
		[InlineData("Store", "Menu", "ShowStore")]
		[InlineData("LifePack", "Menu", "ShowStoreAndLifePack")]
		[InlineData("CoinPack", "Menu", "ShowStoreAndCoinPack")]
		[InlineData("Achievements", null, null)]
		public void ResultButtonsAskForTheirLevelAndStoreFlag(string button, string level, string flag)
		{
			GameObject results = Results();
			Click(Part(results, "Btn" + button));
			// Exactly the button's level is recorded, none for Achievements. Achievements instead
			// calls the plugin's ShowAchievements once. Only the matching Main store flag may be
			// true.
			Assert.Equal(level == null ? new string[0] : new[] { level }, Host.Levels);
			foreach (string f in new[] { "ShowStore", "ShowStoreAndLifePack", "ShowStoreAndCoinPack" })
				Assert.Equal(f == flag, (bool)typeof(Main).GetProperty(f).GetValue(Main.Instance));
			Assert.Equal(button == "Achievements" ? 1 : 0, PluginCalls("ShowAchievements"));
		}
	
		/// <summary>The tutorial prefab: a hand with its animator, three checks, jump twice, slide
		/// and parachute once, starting after half a second.</summary>
		static GameObject TutorialPrefab()
		{
			GameObject hand = Host.Prefab("Hand");
			hand.AddComponent<Animator>();
			GameObject checks = Host.Prefab("Checks");
			for (int i = 0; i < 3; i++) Child(checks, "Check" + i).AddComponent<SpriteRenderer>();
			GameObject tutorial = Host.Prefab("Tutorial");
			TutorialHandler handler = tutorial.AddComponent<TutorialHandler>();
			object[] fields = { "_TutorialHandPrefab", hand, "_TutorialChecksPrefab", checks, "_StartDelay", 0.5f,
				"_TutorialJumpTimes", 2, "_TutorialSlideTimes", 1, "_TutorialParachuteTimes", 1 };
			for (int i = 0; i < fields.Length; i += 2) Host.Set(handler, (string)fields[i], fields[i + 1]);
			return tutorial;
		}

		/// <summary>
		/// Counts spawn points, so each new one is placed 50 units further along x.
		/// </summary>
		int spawns;

		/// <summary>The spawner's trigger meets the next spawn point; the newest module.</summary>
		string Spawned()
		{
			GameObject point = new GameObject("SpawnPoint");
			point.layer = CharacterLayer;
			point.transform.position = new Vector3(50 * ++spawns, 0, 0);
			// A collider on the character layer entering the spawner's trigger makes it serve the
			// next module.
			spawner.SendMessage("OnTriggerEnter2D", point.AddComponent<BoxCollider2D>());
			return spawner.getModulesInstantiated()[1].name;
		}

		/// <summary>Back on the ground after a jump, as gravity would bring it.</summary>
		void Touchdown()
		{
			// Sets y and vertical velocity to 0, so the next jump flick starts from the ground.
			character.transform.position = new Vector3(character.transform.position.x, 0, 0);
			character.rigidbody2D.velocity = new Vector2(character.rigidbody2D.velocity.x, 0);
		}

		[Fact]
		public void TutorialStepsFollowTheActionsAndTheSpawnerServesTheirModules()
		{
			// The tutorial begins at the jump step. Its modules are Jump, Slide and Parachute, in
			// that order.
			UserData.TutorialStep = TutorialStep.JumpTutorial;
			StartRun(true, TutorialPrefab());
			Host.Set(spawner, "m_modulePRFB_Tutorial", new[] { Host.Prefab("Jump"), Host.Prefab("Slide"), Host.Prefab("Parachute") });
			TutorialHandler handler = game.TutorialHandler;
			Land();
			Host.Seconds(1);
			Animator hand = GameObject.Find("Hand(Clone)").GetComponent<Animator>();
			List<string> served = new List<string> { Spawned() };
			Flick(100);
			Touchdown();
			Host.Seconds(3.5f);
			// The prefab asks for two jumps, so after one the step has not moved on.
			Assert.Equal(TutorialStep.JumpTutorial, UserData.TutorialStep);
			Flick(100);
			Touchdown();
			Host.Seconds(3.5f);
			served.Add(Spawned());
			Flick(-100);
			Host.Seconds(3.5f);
			served.Add(Spawned());
			GameObject feet = character.transform.Find("Feet").gameObject;
			// As in the parachute run test, the feet leave the ground and the character falls, so
			// a flick of 0 opens the parachute.
			feet.SendMessage("OnCollisionExit2D", new Collision2D { collider = ground.GetComponent<Collider2D>() });
			character.rigidbody2D.velocity = new Vector2(8, -5);
			Flick(0);
			Host.Seconds(3.5f);
			Assert.Equal(TutorialStep.RunForYourLife, UserData.TutorialStep);
			Assert.True(UserData.GetTutorialState());
			Assert.False(hud.transform.Find("Metters").gameObject.activeSelf);
			served.Add(Spawned());

			// Each step's module is served once that step is reached. After the finish an ordinary
			// ModuleEasy comes instead.
			Assert.Equal(new[] { "Jump(Clone)", "Slide(Clone)", "Parachute(Clone)", "ModuleEasy(Clone)" }, served);
			Assert.False(UserData.GetTutorialState());
			Assert.Equal("Showed", PlayerPrefs.GetString("Tutorial"));
			Host.Seconds(5);
			Assert.True(handler == null);
			Assert.True(hud.transform.Find("Metters").gameObject.activeSelf);
			// The hand animator got a start and end trigger for each step and for the finish, in
			// that order.
			Assert.Equal(new[] { "StartJump", "EndJump", "StartSlide", "EndSlide", "StartParachute", "EndParachute", "StartFinish", "EndFinish" }, hand.triggers);
		}

		[Fact]
		public void HudShowsMetresAndCoinsAndLightsThePauseButtonUnderTheFinger()
		{
			StartRun();
			Land();
			character.CollectCoin(1234);
			Host.Seconds(1);
			Assert.True(game.metters > 0);
			Assert.Equal(game.metters + " m.", hud.transform.Find("Metters").GetComponent<TextMesh>().text);
			// With no language set, 1234 coins show with a comma as the separator.
			Assert.Equal("1,234", hud.transform.Find("Coins").GetComponent<TextMesh>().text);
			Assert.Equal(game.metters, hud.metters);
			Assert.Equal(1234, hud.coins);
			Assert.True(hud.transform.Find("Coins").GetComponent<Animation>().isPlaying);

			GameObject button = hud.transform.Find("BtnPause").gameObject;
			button.transform.position = Camera.main.transform.position + new Vector3(5, 4, 10);
			SpriteRenderer light = hud.transform.Find("LightBtnPause").GetComponent<SpriteRenderer>();
			// A press away from the button leaves its light at alpha 0. After two drags onto it
			// and one off, the alpha is 0.4, and no Pause level is recorded.
			Host.SetTouches(new Touch(0, Vector2.zero, TouchPhase.Began));
			button.SendMessage("OnMouseDown");
			Assert.Equal(0f, light.color.a);
			for (int i = 0; i < 2; i++)
			{
				Host.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(button.transform.position), TouchPhase.Moved));
				button.SendMessage("OnMouseDrag");
			}
			Host.SetTouches(new Touch(0, Vector2.zero, TouchPhase.Moved));
			button.SendMessage("OnMouseDrag");
			Assert.Equal(0.4f, light.color.a, 4);
			Assert.DoesNotContain("Pause", Host.Levels);
		}

		[Theory]
		[InlineData(0.02f, "50.00 FPS", "green")]
		[InlineData(0.05f, "20.00 FPS", "yellow")]
		[InlineData(0.2f, "5.00 FPS", "red")]
		public void FpsCounterShowsTheFrameRateInItsColour(float frameTime, string text, string colour)
		{
			GameObject counter = new GameObject("FPS");
			GUIText label = counter.AddComponent<GUIText>();
			counter.AddComponent<HUDFPS>();
			// Each frame lasts frameTime seconds, so one second at 0.02 s reads 50 FPS, at 0.05 s
			// 20 FPS and at 0.2 s 5 FPS. The finally block puts 0.02 back even if stepping throws.
			Host.FrameTime = frameTime;
			try { Host.Seconds(1); }
			finally { Host.FrameTime = 0.02f; }
			Assert.Equal(text, label.text);
			// The expected colour is read by property name from Color, e.g. "green" gives
			// Color.green.
			Assert.Equal(typeof(Color).GetProperty(colour).GetValue(null), label.material.color);
		}
	}
}
