/*
 * Base class that builds the Game level piece by piece for run tests. StartRun boots and builds
 * the camera, spawner, HUD, ground, chaser prefab and five character prefabs. It then adds Game
 * with all its references and runs one frame. Private fields are set by name through Host.Set, and
 * objects whose components need their fields on wake stay inactive until filled. Land and Flick
 * stand in for the engine's ground contact and touch input.
 */
using Character2DController;
using Runner.GUI;
using Runner.Stage;
using UnityEngine;

namespace Runner.Tests
{
	/// <summary>
	/// The Game level as its scene and prefabs build it: the boot objects, the main camera with
	/// CameraMotion and FadeCamera, the module spawner, the HUD, the chaser prefab and the character
	/// prefab (named "Indy", with its Body, Feet, UnderObstacle and Render children).
	/// </summary>
	public abstract class RunTest : SceneTest
	{
		/// <summary>
		/// The masks built from these layers are 1 &lt;&lt; 8 = 256 for the character, 512 for the
		/// ground and 32 for the UI.
		/// </summary>
		public const int CharacterLayer = 8, GroundLayer = 9, UILayer = 5;

		protected MyStore store;
		protected Game game;
		protected Character character;
		protected Spawner spawner;
		protected HUD hud;
		protected FadeCamera fade;
		protected GameObject ground;
		protected GameObject[] modulePrefabs;

		/// <summary>Boots, builds the level and runs its first frame. The tutorial is marked as
		/// shown unless asked for.</summary>
		protected void StartRun(bool tutorial = false, GameObject tutorialPrefab = null)
		{
			store = Boot();
			// Marking the tutorial as "Showed" skips it. Tutorial tests keep it by passing true.
			if (!tutorial) PlayerPrefs.SetString("Tutorial", "Showed");

			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			// The camera stays inactive until its CameraMotion fields are set.
			camera.SetActive(false);
			camera.AddComponent<Camera>();
			CameraMotion motion = camera.AddComponent<CameraMotion>();
			Host.Set(motion, "m_move", true);
			Host.Set(motion, "m_track", true);
			Host.Set(motion, "m_trackSpeed", 5f);
			fade = camera.AddComponent<FadeCamera>();
			camera.transform.position = new Vector3(0, 0, -10);
			camera.SetActive(true);

			modulePrefabs = new GameObject[4];
			// The kinds are in prefab order: tutorial, easy, hard, continue. The spawner gets the
			// tutorial prefab three times and one of each other kind.
			string[] kinds = { "Tutorial", "Easy", "Hard", "Continue" };
			for (int i = 0; i < modulePrefabs.Length; i++)
				modulePrefabs[i] = Host.Prefab("Module" + kinds[i]);
			GameObject initial = new GameObject("InitialModule");
			spawner = Add<Spawner>("Spawner",
				"m_modulePRFB_Tutorial", new[] { modulePrefabs[0], modulePrefabs[0], modulePrefabs[0] },
				"m_modulePRFB_Easy", new[] { modulePrefabs[1] },
				"m_modulePRFB_Hard", new[] { modulePrefabs[2] },
				"m_modulePRFB_Continue", new[] { modulePrefabs[3] },
				"mettersToHardModules", 500, "m_minimunDistance", 10f,
				"m_collisionMask", (LayerMask)(1 << CharacterLayer), "initalModule", initial);

			hud = BuildHud();

			ground = new GameObject("Ground");
			ground.layer = GroundLayer;
			// A 1000-unit ground on the ground layer is what the feet checkers look for.
			ground.AddComponent<BoxCollider2D>().size = new Vector2(1000, 1);

			// The chaser prefab has a trigger collider and is tagged "Momia". Its speed is clamped
			// to 9 and its distance to the target limited to 10.
			GameObject chaser = Host.Prefab("Mummy");
			chaser.tag = "Momia";
			chaser.AddComponent<Rigidbody2D>();
			chaser.AddComponent<BoxCollider2D>().isTrigger = true;
			chaser.AddComponent<SpriteRenderer>();
			CucoReloaded cuco = chaser.AddComponent<CucoReloaded>();
			Host.Set(cuco, "_InitialDirection", Vector2.right);
			Host.Set(cuco, "_Impulse", 20f);
			Host.Set(cuco, "_MaxVelocity", new Vector2(9, 0));
			Host.Set(cuco, "_MaxDistanceToTarget", new Vector2(10, 0));
			Host.Set(cuco, "_ClampVelocity", true);

			GameObject spawn = new GameObject("CharacterSpawn");
			GameObject mummySpawn = new GameObject("MummySpawn");
			mummySpawn.transform.position = new Vector3(-10, 0, 0);
			GameObject[] characters = new GameObject[5];
			// Five identical character prefabs, so any selected character gets the same setup.
			for (int i = 0; i < characters.Length; i++) characters[i] = CharacterPrefab();
			GameObject effect = new GameObject("PwpEffect");
			SpriteRenderer effectPart = Child(effect, "Part").AddComponent<SpriteRenderer>();

			game = Add<Game>("Game",
				"_TutorialPrefab", tutorialPrefab, "SignPrefab", Host.Prefab("SignBest"),
				"CharactersPrefab", characters, "FuckinMummyPrefab", chaser,
				"FuckinMummySpawnPosition", mummySpawn, "characterSpawnPosition", spawn,
				"SceneContinuePrefab", Host.Prefab("SceneContinue"), "BirdPrefab", Host.Prefab("Bird"),
				"SunLightSprite", new[] { new Sprite("sun0"), new Sprite("sun1") },
				"RocksLightSprite", new[] { new Sprite("rock0"), new Sprite("rock1") },
				"SpawnPositionSunLight", new GameObject("SunLightPos"), "SpawnPositionRockLight", new GameObject("RockLightPos"),
				"SpawnBirdPos", new GameObject("BirdPos"), "PwpEffect", effect,
				"_PwpColors", new[] { Color.red, Color.green, Color.yellow }, "_PwpEffectParts", new[] { effectPart },
				"AnimSmoke", Host.Prefab("Smoke"), "_CoinIndicator", new GameObject("CoinIndicator"));
			// The character is read straight after Add, so Game must have created it before the
			// first frame runs.
			character = game.character;
			Host.Frame();
		}

		static HUD BuildHud()
		{
			GameObject root = new GameObject("HUD");
			// The HUD root stays inactive until its four references are set.
			root.SetActive(false);
			GameObject pause = Child(root, "BtnPause");
			// The pause button is on the UI layer, so touches on it fall under the character's
			// touch exclusion.
			pause.layer = UILayer;
			pause.AddComponent<BoxCollider2D>();
			pause.AddComponent<Button>();
			GameObject light = Child(root, "LightBtnPause");
			light.AddComponent<SpriteRenderer>();
			TextMesh metres = Child(root, "Metters").AddComponent<TextMesh>();
			TextMesh coins = Child(root, "Coins").AddComponent<TextMesh>();
			coins.gameObject.AddComponent<Animation>();
			HUD hud = root.AddComponent<HUD>();
			Host.Set(hud, "m_pause", pause.GetComponent<Button>());
			Host.Set(hud, "m_metters", metres);
			Host.Set(hud, "m_coins", coins);
			Host.Set(hud, "_LightBtnPause", light);
			root.SetActive(true);
			return hud;
		}

		/// <summary>The character prefab: runs right, jumps and slides on flicks of 50 pixels,
		/// touches on the UI layer are not actions.</summary>
		static GameObject CharacterPrefab()
		{
			GameObject indy = Host.Prefab("Indy");
			indy.layer = CharacterLayer;
			GameObject body = Child(indy, "Body");
			body.AddComponent<BoxCollider2D>();
			GameObject feet = Child(indy, "Feet");
			feet.AddComponent<BoxCollider2D>();
			GroundChecker ground = feet.AddComponent<GroundChecker>();
			// Both ground checkers see only the ground layer, mask 512.
			Host.Set(ground, "m_collisionMask", (LayerMask)(1 << GroundLayer));
			OnlyGroundChecker onlyGround = feet.AddComponent<OnlyGroundChecker>();
			Host.Set(onlyGround, "m_collisionMask", (LayerMask)(1 << GroundLayer));
			GameObject under = Child(indy, "UnderObstacle");
			under.AddComponent<BoxCollider2D>();
			under.AddComponent<UnderObstacleChecker>();
			Child(indy, "Render").AddComponent<SpriteRenderer>();

			Character c = indy.AddComponent<Character>();
			Host.Set(c, "m_OnlygroundChecker", onlyGround);
			Host.Set(c, "m_groundChecker", ground);
			Host.Set(c, "bodyCollider", body.GetComponent<Collider2D>());
			Host.Set(c, "m_movementDirection", Vector2.right);
			// A vertical drag of +50 pixels jumps and -50 slides. UI-layer touches are not
			// actions.
			Host.Set(c, "m_jumpFlick", new Vector2(0, 50));
			Host.Set(c, "m_crouchFlick", new Vector2(0, -50));
			Host.Set(c, "m_touchExclusion", (LayerMask)(1 << UILayer));
			Host.Set(c, "rockTimePenalty", 1f);
			// Run, Jump and Slide are fetched, not added, so they must already be on the prefab
			// once Character is there.
			Run run = indy.GetComponent<Run>();
			Host.Set(run, "m_movementImpulse", 45f);
			Host.Set(run, "m_clampVelocity", true);
			// Running is capped at 8 units/s across and 20 up.
			Host.Set(run, "m_maximunVelocity", new Vector2(8, 20));
			Host.Set(run, "m_groundChecker", ground);
			Jump jump = indy.GetComponent<Jump>();
			Host.Set(jump, "m_impulse", 500f);
			Host.Set(jump, "m_lockInterval", 0.1f);
			Host.Set(jump, "m_groundChecker", ground);
			Slide slide = indy.GetComponent<Slide>();
			Host.Set(slide, "m_movementImpulse", 60f);
			Host.Set(slide, "m_limitedByTime", true);
			// A slide ends on its own after 0.5 s.
			Host.Set(slide, "m_timeLimit", 0.5f);
			Host.Set(slide, "m_groundChecker", ground);
			return indy;
		}

		/// <summary>The feet touch the ground, as the engine's contact would report it.</summary>
		protected void Land()
		{
			// The feet are found by child name, and the contact is sent straight to them.
			GameObject feet = character.transform.Find("Feet").gameObject;
			feet.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ground.GetComponent<Collider2D>() });
		}

		/// <summary>A finger put down, dragged by dy pixels, and lifted, one frame each.</summary>
		protected static void Flick(float dy, bool lift = true)
		{
			// The touch starts at (640, 360). With lift false the finger stays down after the
			// Moved frame, so a held touch can be tested.
			Vector2 start = new Vector2(640, 360);
			Host.SetTouches(new Touch(0, start, TouchPhase.Began));
			Host.Frame();
			Host.SetTouches(new Touch(0, start + new Vector2(0, dy), TouchPhase.Moved));
			Host.Frame();
			if (!lift) return;
			Host.SetTouches(new Touch(0, start + new Vector2(0, dy), TouchPhase.Ended));
			Host.Frame();
		}
	}
}
