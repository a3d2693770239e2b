/*
 * Tests for the level laid out ahead of the character: the module spawner, the background spawner,
 * the destroyers, camera following, parallax and the ambient birds and lights, all on the run that
 * RunParts prepares. SpawnAt moves the character, runs a frame and fires the spawner's trigger
 * with the body. It returns the newest module; getModulesInstantiated is expected to hold two
 * entries, the previous module at 0 and the newest at 1. Named counts spawned clones by name.
 * Every test calls Begin first; some also change UserData or the store, which the spawner and the
 * revive read.
 */
using System.Linq;
using Runner.Stage;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	/// <summary>The level laid out ahead of the character and cleared behind it.</summary>
	public class StageTests : RunParts
	{
		/// <summary>The character reaches x, and its body touches the spawner there.</summary>
		GameObject SpawnAt(float x)
		{
			character.transform.position = new Vector3(x, 0, 0);
			// The frame runs between the move and the touch so that components see the new
			// position before the trigger fires.
			Host.Frame();
			spawner.SendMessage("OnTriggerEnter2D", body);
			return spawner.getModulesInstantiated()[1];
		}

		static GameObject[] Named(string name)
		{
			// Only untagged objects are searched, so a tagged clone with the same name is never
			// counted.
			return GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == name).ToArray();
		}

		[Fact]
		public void SpawnerPicksModulesByMetresAndKeepsTheLastTwo()
		{
			// A fixed seed makes the spawner's random choice between easy and hard modules
			// repeatable.
			Random.seed = 1;
			Begin();
			GameObject last = spawner.getModulesInstantiated()[0];
			Assert.Equal("InitialModule", last.name);
			// Twelve touches at 60-unit steps, from x 60 to x 720; each new module sits at the
			// character's x, the one before moves to slot 0, and every module below x 500 must be
			// easy.
			for (int i = 1; i <= 12; i++)
			{
				float x = i * 60;
				GameObject module = SpawnAt(x);
				Assert.Equal(x, module.transform.position.x);
				Assert.Same(last, spawner.getModulesInstantiated()[0]);
				if (x < 500) Assert.Equal("ModuleEasy(Clone)", module.name);
				last = module;
			}
			Assert.NotEmpty(Named("ModuleHard(Clone)"));
			Assert.Equal(12, Named("ModuleEasy(Clone)").Length + Named("ModuleHard(Clone)").Length);
			// A touch only 5 units past the last module spawns nothing, so slot 1 still holds the
			// last module.
			Assert.Same(last, SpawnAt(last.transform.position.x + 5));

			// With the tutorial on at the slide step, the spawner places the tutorial module. At
			// RunForYourLife it places a normal module and ends the tutorial, which is saved as
			// "Showed" under "Tutorial".
			UserData.SetTutorialState(true);
			UserData.TutorialStep = TutorialStep.SlideTutorial;
			Assert.Equal("ModuleTutorial(Clone)", SpawnAt(800).name);
			UserData.TutorialStep = TutorialStep.RunForYourLife;
			Assert.NotEqual("ModuleTutorial(Clone)", SpawnAt(900).name);
			Assert.False(UserData.GetTutorialState());
			Assert.Equal("Showed", PlayerPrefs.GetString("Tutorial"));
		}

		[Fact]
		public void ReviveReplacesTheModulesAroundTheCharacter()
		{
			Begin();
			// The test gives one heart so that Continue(true) has something to pay for the revive
			// with.
			MyStore.instance.Give(MyStore.instance.FindCurrency("heart"), 1);
			GameObject initial = spawner.getModulesInstantiated()[0];
			GameObject next = SpawnAt(20);
			// Placing the character at x 12 puts it between the modules at 0 and 20.
			character.transform.position = new Vector3(12, 0, 0);
			game.Catch();
			game.Continue(true);
			Host.Seconds(1);
			Assert.False(game.Catched);
			// Both old modules are destroyed, and two continue modules take their places at x 0
			// and x 20.
			Assert.True(initial == null && next == null);
			GameObject[] modules = spawner.getModulesInstantiated();
			Assert.Equal(new[] { "ModuleContinue(Clone)", "ModuleContinue(Clone)" }, modules.Select(m => m.name));
			Assert.Equal(new[] { 0f, 20f }, modules.Select(m => m.transform.position.x));
		}

		[Fact]
		public void BackgroundsSpawnApartAndEverythingBehindIsCleared()
		{
			Begin();
			// Layer numbers for the masks: Marks (10) for background end markers, Stage (11) for
			// level pieces; each mask is built as 1 << layer.
			const int Marks = 10, Stage = 11;
			GameObject piece = Host.Prefab("Background");
			GameObject end = Child(piece, "End");
			end.layer = Marks;
			// The End marker at local x 30 sets where the next piece joins on, so a piece spawned
			// from it lands at x 30.
			end.transform.localPosition = new Vector3(30, 0, 0);
			end.AddComponent<BoxCollider2D>();
			SpawnerBackground backgrounds = Add<SpawnerBackground>("SpawnerBackground", "m_backgroundPRFB", new[] { piece },
				"m_minimunDistance", 25f, "m_collisionMask", (LayerMask)(1 << Marks));
			GameObject first = Obj("End", typeof(BoxCollider2D));
			first.layer = Marks;
			first.SetActive(true);
			// The first touch spawns a piece at x 0. Repeating that touch adds nothing, and
			// touching the new piece's End spawns the second piece at x 30, so exactly two pieces
			// exist.
			backgrounds.SendMessage("OnTriggerEnter2D", first.collider2D);
			GameObject spawned = GameObject.Find("Background(Clone)");
			backgrounds.SendMessage("OnTriggerEnter2D", first.collider2D);
			backgrounds.SendMessage("OnTriggerEnter2D", spawned.transform.GetChild(0).collider2D);
			Assert.Equal(new[] { 0f, 30f }, Named("Background(Clone)").Select(b => b.transform.position.x).OrderBy(x => x));

			GameObject module = new GameObject("ModuleEasy(Clone)");
			GameObject barrel = Child(module, "Barrel"), floor = Child(module, "Floor");
			barrel.layer = floor.layer = Stage;
			barrel.AddComponent<BoxCollider2D>();
			floor.AddComponent<BoxCollider2D>();
			Runner.Stage.Destroyer destroyer = Add<Runner.Stage.Destroyer>("Destroyer", "m_destroyMask", (LayerMask)(1 << Stage));
			// Touching the barrel leaves the module in place; only the floor touch removes it.
			destroyer.SendMessage("OnTriggerEnter2D", barrel.collider2D);
			Host.Frame();
			Assert.True(module != null);
			destroyer.SendMessage("OnTriggerEnter2D", floor.collider2D);
			GameObject[] parts = { new GameObject("Part"), new GameObject("Part") };
			// The global Destroyer removes every object in m_objects when it gets the Destroy
			// message; the removal shows after the next frame.
			Add<global::Destroyer>("Parts", "m_objects", parts).SendMessage("Destroy");
			Host.Frame();
			Assert.True(module == null && parts.All(p => p == null));

			GameObject near = new GameObject("Near"), far = new GameObject("Far");
			near.AddComponent<DistanceDelete>();
			far.AddComponent<DistanceDelete>();
			// At x -101, far lies far enough behind to be deleted, while near at the origin stays.
			far.transform.position = new Vector3(-101, 0, 0);
			Host.Frame();
			Assert.True(near != null && far == null);
		}

		[Fact]
		public void CameraAndParallaxFollowTheCharacter()
		{
			Begin();
			Transform camera = game.CameraMotion.transform;
			// The camera is expected to sit 2 units above the character.
			Host.Set(game.CameraMotion, "m_anchor", new Vector3(0, 2, 0));
			GameObject layer = new GameObject("Hills");
			// With factor 0.5, the layer moves half as far as the camera; for example, 10 units of
			// camera travel puts the layer at x 5.
			Background background = Add<Background>("Background", "m_layers", new[] { new BackgroundLayer(layer.transform, new Vector3(0.5f, 0, 0)) });
			Land();
			Host.Frame();
			float start = camera.position.x;
			Host.Seconds(3);
			float x = character.transform.position.x;
			// The camera lags the character by at most 3 units on x and tracks y with the anchor's
			// offset.
			Assert.InRange(camera.position.x, x - 3, x);
			Assert.Equal(character.transform.position.y + 2, camera.position.y, 2);
			Assert.Equal((camera.position.x - start) / 2, layer.transform.position.x, 3);

			// Moving 60 units further on leaves the Background far enough behind that it is
			// destroyed.
			character.transform.position += new Vector3(60, 0, 0);
			Host.Frame();
			Assert.True(background == null);
		}

		[Fact]
		public void BirdsSunAndRockLightsAppearAhead()
		{
			Begin();
			float x = 150;
			// At x 150 the test expects three birds 10 to 30 units ahead, and one to three sun
			// lights and one to three rock lights 20 to 40 units ahead. Each light carries
			// DistanceDelete, and each sun uses one of the two sun sprites.
			character.transform.position = new Vector3(x, 0, 0);
			Host.Frame();
			GameObject[] birds = Named("Bird(Clone)"), suns = Named("SunLight"), rocks = Named("RockLight");
			Assert.Equal(3, birds.Length);
			Assert.All(birds, b => Assert.InRange(b.transform.position.x, x + 10, x + 30));
			Assert.InRange(suns.Length, 1, 3);
			Assert.InRange(rocks.Length, 1, 3);
			Assert.All(suns.Concat(rocks), l => Assert.InRange(l.transform.position.x, x + 20, x + 40));
			Assert.All(suns.Concat(rocks), l => Assert.NotNull(l.GetComponent<DistanceDelete>()));
			Assert.All(suns, l => Assert.Contains(l.GetComponent<SpriteRenderer>().sprite.name, new[] { "sun0", "sun1" }));
		}
	}
}
