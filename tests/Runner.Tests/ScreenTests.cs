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
	}
}
