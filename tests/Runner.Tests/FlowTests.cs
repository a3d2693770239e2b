using System.IO;
using Runner;
using SimpleJSON;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	/// <summary>Caught, continue, game over and achievements, in the Game level.</summary>
	public class FlowTests : RunTest
	{
		/// <summary>Starts the run with the continue popup prefab, the hearts in stock and a second
		/// module spawned ahead; the character lands and runs for a second.</summary>
		void Run(float hearts)
		{
			StartRun();
			GameObject popup = Host.Prefab("SceneContinue");
			MenuContinue menu = popup.AddComponent<MenuContinue>();
			foreach (string name in new[] { "BtnContinue", "BtnExit" })
			{
				GameObject button = Child(popup, name);
				button.AddComponent<Button>();
				Child(button, "Light").AddComponent<SpriteRenderer>();
				Host.Set(menu, "_" + name, button.GetComponent<Button>());
				Host.Set(menu, "_Light" + name, button.transform.Find("Light").gameObject);
			}
			Child(popup, "Label").AddComponent<SpriteRenderer>();
			Host.Set(menu, "_LabelContinueObject", popup.transform.Find("Label").gameObject);
			Host.Set(menu, "_HeartsNeeded", Child(popup, "Needed").AddComponent<TextMesh>());
			Host.Set(menu, "_HeartsHave", Child(popup, "Have").AddComponent<TextMesh>());
			Host.Set(game, "SceneContinuePrefab", popup);
			store.Give(store.FindCurrency("heart"), hearts);

			GameObject marker = new GameObject("SpawnPoint");
			marker.layer = CharacterLayer;
			marker.transform.position = new Vector3(20, 0, 0);
			spawner.SendMessage("OnTriggerEnter2D", marker.AddComponent<BoxCollider2D>());
			Land();
			Host.Seconds(1);
		}

		/// <summary>The chaser's trigger meets the character's body; the die animation's clash
		/// event freezes the character, as the animation would; the popup shows.</summary>
		GameObject Caught()
		{
			game.Mummy.SendMessage("OnTriggerEnter2D", game.CharacterBody);
			character.SendMessage("ClashOnDie");
			Host.Frame();
			return GameObject.Find("Continue");
		}

		static string Text(GameObject popup, string child)
		{
			return popup.transform.Find(child).GetComponent<TextMesh>().text;
		}

		[Fact]
		public void CaughtContinuesForTwoToTheNHeartsAfterTheFade()
		{
			Run(3);
			GameObject popup = Caught();
			Assert.Equal("1", Text(popup, "Needed"));
			Assert.Equal("3", Text(popup, "Have"));
			Click(popup.transform.Find("BtnContinue").gameObject);
			Assert.Equal(2f, store.FindCurrency("heart").Stock);
			Assert.True(GameObject.Find("Continue") == null);

			Host.Frames(10);
			Assert.True(fade.isFading() && game.Catched && !character.RunScript.isRunning);
			Host.Seconds(0.4f);
			Assert.False(game.Catched);
			Assert.StartsWith("ModuleContinue", spawner.getModulesInstantiated()[0].name);
			Assert.Equal(1.35f, character.transform.position.y, 2);
			Assert.True(character.RunScript.isRunning);

			popup = Caught();
			Assert.Equal("2", Text(popup, "Needed"));
		}

		[Theory]
		[InlineData("lava")]
		[InlineData("boar")]
		[InlineData("cuco")]
		public void LavaBoarOrCucoCatchAndTheReviveUndoesWhatTheyDid(string by)
		{
			Run(1);
			GameObject catcher = new GameObject(by);
			catcher.SetActive(false);
			catcher.AddComponent<BoxCollider2D>();
			catcher.AddComponent<Animator>();
			catcher.AddComponent<Rigidbody2D>();
			if (by == "lava") Host.Set(catcher.AddComponent<LavaScript>(), "_BlupBigPrefab", Host.Prefab("Blup"));
			if (by == "boar") catcher.AddComponent<WildBoarScript>();
			if (by == "cuco") catcher.AddComponent<Cuco>();
			catcher.SetActive(true);
			if (by == "boar")
				catcher.SendMessage("OnCollisionEnter2D", new Collision2D { collider = game.CharacterBody });
			else
				catcher.SendMessage("OnTriggerEnter2D", by == "lava" ? game.CharacterFeet : game.CharacterBody);
			Host.Frame();
			Assert.True(game.Catched);
			Assert.Equal(by != "lava", game.CharacterRender.enabled);
			Assert.Equal(by == "lava" ? 45f : 100f, character.RunScript.movementImpulse);

			Click(GameObject.Find("Continue").transform.Find("BtnContinue").gameObject);
			Host.Seconds(0.5f);
			Assert.False(game.Catched);
			Assert.True(game.CharacterRender.enabled);
			Assert.Equal(by == "boar", catcher == null);
			Assert.Equal(45f, character.RunScript.movementImpulse);
		}

		[Theory]
		[InlineData("exit")]
		[InlineData("back")]
		[InlineData("too few hearts")]
		public void ExitBackKeyOrTooFewHeartsEndTheRun(string way)
		{
			Run(way == "too few hearts" ? 0 : 1);
			GameObject popup = Caught();
			Assert.Equal(way == "too few hearts", popup == null);
			if (way == "exit") Click(popup.transform.Find("BtnExit").gameObject);
			if (way == "back") Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Assert.True(GameObject.Find("Continue") == null);
			Host.Seconds(2);
			Assert.Equal(1, PluginCalls("OnDie"));
			Assert.Equal("Game Over", Application.loadedLevelName);
			Assert.Equal(way == "too few hearts" ? 0f : 1f, store.FindCurrency("heart").Stock);
		}
	
		[Fact]
		public void GameOverSavesCoinsBestScoreAndTotalsThenAsksForResultsAfterTheLoseAd()
		{
			UserData.SetMettersTotal(100);
			UserData.SetJumpsTotal(10);
			UserData.SetPWPUse(3);
			Run(0);
			PlayerPrefs.SetInt("BestScore", 2);
			character.CollectCoin(7);
			Flick(100);
			Host.Seconds(1);
			Caught();
			UserData.SetPauseState(true);
			Host.Seconds(2);

			int metres = game.metters;
			Assert.True(metres > 2);
			Assert.Equal(7f, store.FindCurrency("coin").Stock);
			JSONNode saved = JSON.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "store.json")));
			Assert.Equal("7", saved["Currencies"]["coin"]["Stock"].Value);
			Assert.Equal(metres, PlayerPrefs.GetInt("BestScore"));
			Assert.Contains(AndroidPlugin.Calls, c => c.Method == "SubmitScore" && (long)c.Args[1] == metres);
			Assert.Equal(100 + metres, PlayerPrefs.GetInt("MettersTotal"));
			Assert.Equal(11, PlayerPrefs.GetInt("JumpsTotal"));
			Assert.Equal(3, PlayerPrefs.GetInt("PwpUsed"));
			Assert.Equal(1, PluginCalls("OnDie"));
			Assert.Equal("Game Over", Application.loadedLevelName);
			Assert.False(UserData.GetPauseState());
		}

		/// <summary>Totals one short of each first threshold; this run's metres, a jump and a
		/// power-up (counted as a pickup counts it) reach them.</summary>
		static void NearThresholds()
		{
			UserData.SetMettersTotal(995);
			UserData.SetJumpsTotal(99);
			UserData.SetPWPUse(24);
		}

		[Fact]
		public void AchievementsUnlockOnceAndAreNotUnlockedAgainInALaterRun()
		{
			NearThresholds();
			Run(0);
			Flick(100);
			UserData.SetPwps(UserData.GetPwps() + 1);
			Host.Seconds(2);
			string[] ids = { "ACHIEVEMENT_RUN_1000_ID", "ACHIEVEMENT_JUMP_100_ID", "ACHIEVEMENT_PWP_25_ID" };
			Assert.Equal(ids, AndroidPlugin.Calls.FindAll(c => c.Method == "UnlockAchievement").ConvertAll(c => (string)c.Args[0]));
			string[] keys = { "Run1000", "Jump100", "Pwp25" };
			string[] marks = System.Array.ConvertAll(keys, PlayerPrefs.GetString);
			Assert.All(marks, m => Assert.Equal("Complete", m));

			Host.Reset();
			for (int i = 0; i < keys.Length; i++) PlayerPrefs.SetString(keys[i], marks[i]);
			NearThresholds();
			Run(0);
			Flick(100);
			UserData.SetPwps(UserData.GetPwps() + 1);
			Host.Seconds(2);
			Assert.Equal(0, PluginCalls("UnlockAchievement"));
		}
	}
}
