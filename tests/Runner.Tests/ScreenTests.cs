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
				if (name.StartsWith("_Btn"))
					Host.Set(button.AddComponent<Toggle>(), "_LightBtn" + name.Substring(4), light);
				else
					Host.Set(pause, "_LightBtn" + char.ToUpper(name[2]) + name.Substring(3), light);
			}
			foreach (string name in Countdown)
			{
				GameObject number = Child(root, name);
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
			return Enumerable.Range(0, hud.transform.childCount).All(i => hud.transform.GetChild(i).gameObject.activeSelf);
		}

		[Fact]
		public void PauseButtonPausesAndResumeCountsThreeTwoOneGo()
		{
			StartRun();
			Land();
			Host.Seconds(1);
			GameObject button = hud.transform.Find("BtnPause").gameObject;
			button.transform.position = Camera.main.transform.position + new Vector3(5, 4, 10);
			Host.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(button.transform.position), TouchPhase.Began));
			button.SendMessage("OnMouseDown");
			Host.Frame();
			Assert.Equal("Pause", Host.Levels.Last());
			Assert.True(UserData.GetPauseState());
			Assert.False(HudShown());

			float scale = Time.timeScale;
			GameObject pause = BuildPause();
			Host.Frame();
			Assert.True(Time.timeScale < 0.001f);
			Click(Part(pause, "m_resume"));
			List<string> shown = new List<string>();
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
				store.Give(store.FindCurrency("heart"), 1);
				game.Mummy.SendMessage("OnTriggerEnter2D", game.CharacterBody);
			}
			for (int i = 0; i < 2; i++)
			{
				if (way == "back key") Host.PressKey(KeyCode.Escape); else Host.ApplicationPause(true);
				Host.Frame();
				if (i == 0 && !caught) BuildPause();
			}
			Assert.Equal(caught ? 0 : 1, Host.Levels.Count(l => l == "Pause"));
			Assert.Equal(!caught, UserData.GetPauseState());
			Assert.Equal(caught, hud.transform.Find("Metters").gameObject.activeSelf);
		}

		[Fact]
		public void PauseRetryMenuAndSoundToggles()
		{
			Boot();
			Time.timeScale = 1.5f;
			GameObject pause = BuildPause();
			Host.Frame();
			Click(Part(pause, "_BtnSound"));
			Click(Part(pause, "_BtnMusic"));
			Assert.True(SoundManager.Instance.IsChannelMuted(Channel.Channel02) && SoundManager.Instance.IsChannelMuted(Channel.Channel01));
			Assert.Equal(0f, Part(pause, "_BtnSound/Light").GetComponent<SpriteRenderer>().color.a);
			Click(Part(pause, "_BtnSound"));
			Assert.False(SoundManager.Instance.IsChannelMuted(Channel.Channel02));
			Assert.Equal(1f, Part(pause, "_BtnSound/Light").GetComponent<SpriteRenderer>().color.a);

			Click(Part(pause, "m_retry"));
			Assert.Equal("Game", Host.Levels.Last());
			Assert.Equal(1.5f, Time.timeScale);
			Host.Frame();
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
			Assert.Equal(new[] { "0 m.", "0", "15", "40 m.", "3" }, new[] { "Score", "Coins", "CoinsTotal", "BestScore", "Lifes" }.Select(n => Text(results, n)));
			Part(results, "Popup").GetComponent<Animator>().Play("idle");
			Host.Frames(12);
			Assert.InRange(int.Parse(Text(results, "Score").Split(' ')[0]), 1, 11);
			Host.Seconds(2);
			Assert.Equal(new[] { "12 m.", "5", "20" }, new[] { "Score", "Coins", "CoinsTotal" }.Select(n => Text(results, n)));
		}

		[Fact]
		public void TapCutsTheOpeningOrShowsTheFinalValuesAtOnce()
		{
			GameObject results = Results();
			Animator animator = results.GetComponent<Animator>();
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
			Assert.Equal(level == null ? new string[0] : new[] { level }, Host.Levels);
			foreach (string f in new[] { "ShowStore", "ShowStoreAndLifePack", "ShowStoreAndCoinPack" })
				Assert.Equal(f == flag, (bool)typeof(Main).GetProperty(f).GetValue(Main.Instance));
			Assert.Equal(button == "Achievements" ? 1 : 0, PluginCalls("ShowAchievements"));
		}
	}
}
