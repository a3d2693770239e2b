using Runner;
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
	}
}
