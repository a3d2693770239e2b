/*
 * Exercises the endless run by stepping the host's frames and seconds, then checks the character,
 * HUD texts, user data and store effects. Each test builds the level with Begin, then drives it
 * with landings, flicks, trigger messages and elapsed time. RunParts holds the shared helpers.
 * Begin puts the character's parts on the character layer. ReloadGame rebuilds Game from its old
 * serialized fields, so a fresh Awake reads changed selections and purchases. Obj, With and Part
 * create objects that are inactive or woken through Add, so their fields are set before Awake
 * runs. Own stands in for a purchase by setting a product's quantity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	/// <summary>The run level with the parts the tests of the run share.</summary>
	public abstract class RunParts : RunTest
	{
		/// <summary>
		/// The collider that the coin and power-up scripts are sent as the character's hit. Begin
		/// and ReloadGame refresh it, because a reload replaces the character.
		/// </summary>
		protected Collider2D body;

		/// <summary>Starts the run with the character's parts on its layer, as the prefab has
		/// them, and the HUD in its corner, away from where the flicks are made.</summary>
		protected void Begin()
		{
			StartRun();
			// Both the prefabs and the live character get the layer. Any character spawned from a
			// prefab afterwards is then on the same layer as the one running now.
			foreach (GameObject prefab in Host.Get<GameObject[]>(game, "CharactersPrefab"))
				foreach (Transform part in prefab.transform) part.gameObject.layer = CharacterLayer;
			foreach (Transform part in character.transform) part.gameObject.layer = CharacterLayer;
			hud.transform.position = new Vector3(0, 100, 0);
			// Read only after StartRun, because the body belongs to the character that the run
			// spawned.
			body = game.CharacterBody;
		}

		/// <summary>Loads the Game level again with the same scene fields, so what changed before
		/// (selection, store, prefabs) is read by a fresh Awake.</summary>
		protected void ReloadGame()
		{
			Game old = game;
			// The current character is removed first, so the only one left is the character the
			// rebuilt Game creates.
			Object.DestroyImmediate(character.gameObject);
			GameObject go = new GameObject("Game");
			// The object stays inactive while fields are copied, so the new Game wakes only on
			// SetActive(true), after every field is in place.
			go.SetActive(false);
			game = go.AddComponent<Game>();
			// Only non-public instance fields marked SerializeField are copied, as a scene file
			// would fill them. Public fields and unmarked private state start fresh.
			foreach (FieldInfo f in typeof(Game).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (f.IsDefined(typeof(SerializeField), false)) f.SetValue(game, f.GetValue(old));
			// The old Game can only be destroyed after its fields have been read.
			Object.DestroyImmediate(old.gameObject);
			go.SetActive(true);
			character = game.character;
			body = game.CharacterBody;
			Host.Frame();
		}

		protected static bool Playing(string sound)
		{
			// Matches by clip name. The names are those Boot gives each clip from SoundNames, and
			// the check is true when any source on the sound manager is playing that clip.
			return SoundManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == sound);
		}

		protected static void Own(params string[] ids)
		{
			// Marks each product id as bought by setting its quantity to 1. Several ids of one
			// kind are owned together to give higher upgrades.
			foreach (string id in ids) MyStore.instance.FindProduct(id).Quantity = 1;
		}

		protected static T Part<T>(GameObject parent, string name, params object[] fields) where T : Component
		{
			// Add builds and wakes the component on its own object first. It is only then moved
			// under the parent, so Awake runs before the reparenting.
			T c = Add<T>(name, fields);
			c.transform.parent = parent.transform;
			return c;
		}

		/// <summary>An inactive object with the components a script expects to find on Awake.</summary>
		protected static GameObject Obj(string name, params System.Type[] parts)
		{
			GameObject go = new GameObject(name);
			// Kept inactive so that a script added later through With already finds these
			// components when it wakes.
			go.SetActive(false);
			foreach (System.Type t in parts) go.AddComponent(t);
			return go;
		}

		/// <summary>Adds the script with its fields to an object from Obj and wakes it.</summary>
		protected static T With<T>(GameObject go, params object[] fields) where T : Component
		{
			T c = go.AddComponent<T>();
			// Fields come as name, value pairs and are set before the object is activated, so
			// Awake reads them.
			for (int i = 0; i < fields.Length; i += 2) Host.Set(c, (string)fields[i], fields[i + 1]);
			go.SetActive(true);
			return c;
		}
	}

	/// <summary>The run itself: the character, the metres and HUD, the swipes, the coins, the
	/// power-ups and the skin-dependent looks.</summary>
	public class RunTests : RunParts
	{
		[Fact]
		public void RunFromSelectedCharacterCountsMetresCoinsAndSpeedsUp()
		{
			Begin();
			GameObject[] prefabs = Host.Get<GameObject[]>(game, "CharactersPrefab");
			for (int i = 0; i < prefabs.Length; i++)
				prefabs[i].transform.Find("Render").GetComponent<SpriteRenderer>().sprite = new Sprite("skin" + i);
			Host.Get<GameObject>(game, "characterSpawnPosition").transform.position = new Vector3(3.5f, 1.35f, 0);
			// The selection, ownership of that skin and the Spanish language are all set before
			// ReloadGame, so the new Awake reads them.
			UserData.CharacterSelected = CharacterSelected.Skin2;
			Own("characterskin2");
			IxviRo.GetInstance().SetApplicationLanguage("es");
			ReloadGame();
			// Skin2 selects the prefab at index 2, whose sprite was named skin2.
			Assert.Equal("skin2", game.CharacterRender.sprite.name);
			Assert.Equal(new Vector3(3.5f, 1.35f, 0), character.transform.position);
			Assert.Equal("0 m.", Host.Get<TextMesh>(hud, "m_metters").text);

			Land();
			Host.Seconds(3);
			// Distance is the whole part of x minus 3, the spawn x of 3.5 truncated. For example,
			// x = 21.8 gives 21 - 3 = 18 metres.
			int metres = (int)character.transform.position.x - 3;
			Assert.True(metres > 15);
			Assert.Equal(metres, game.metters);
			Assert.Equal(metres + " m.", Host.Get<TextMesh>(hud, "m_metters").text);
			// The speed-up is checked to four decimals as one plus metres over 10000. For 18
			// metres that is 1.0018.
			Assert.Equal(1 + metres / 10000f, Time.timeScale, 4);

			// Moving 1000 units ahead pushes the count past a thousand. In Spanish the HUD then
			// shows it with a dot as the group separator, e.g. "1.018 m." and "1.500" coins.
			character.transform.position += new Vector3(1000, 0, 0);
			character.CollectCoin(1500);
			Host.Frame();
			Assert.Matches(@"^1\.0\d\d m\.$", Host.Get<TextMesh>(hud, "m_metters").text);
			Assert.Equal("1.500", Host.Get<TextMesh>(hud, "m_coins").text);
			Assert.Equal(1500, UserData.GetCoins());

			GameObject chaser = game.Mummy;
			// The chaser is destroyed. Two frames later the game must have created a different
			// chaser object in its place.
			Object.Destroy(chaser);
			Host.Frames(2);
			Assert.NotNull(game.Mummy);
			Assert.NotSame(chaser, game.Mummy);
		}

		[Fact]
		public void FlicksSlideJumpAndHoldingWhileFallingOpensTheParachute()
		{
			Begin();
			Own("parachuteupgrade1", "parachuteupgrade2");
			Land();
			Host.Seconds(1);
			// A downward flick starts the slide and plays its sound. The slide must be over within
			// 0.6 seconds.
			Flick(-100);
			Assert.True(character.SlideScript.isRunning);
			Assert.True(Playing("slidesound"));
			Host.Seconds(0.6f);
			Assert.False(character.SlideScript.isRunning);

			Flick(100);
			// The upward flick adds exactly one to the jump total kept in user data and gives an
			// upward speed above 5.
			Assert.Equal(1, UserData.GetJumps());
			Assert.True(Playing("jumpsound"));
			Assert.True(character.velocity.y > 5);

			GameObject feet = character.transform.Find("Feet").gameObject;
			// Simulates the feet leaving the ground collider, so the character counts as airborne
			// before the parachute flick.
			feet.SendMessage("OnCollisionExit2D", new Collision2D { collider = ground.GetComponent<Collider2D>() });
			character.velocity = new Vector2(character.velocity.x, -10);
			// While falling at 10 units per second, this touch opens the parachute. The fall speed
			// is then exactly minus the owned parachute upgrade's ImproveFactor.
			Flick(-10, false);
			Assert.True(character.ParachuteActive);
			Assert.Equal(-MyStore.instance.FindParachuteUpgrades().ImproveFactor, character.velocity.y);
			// Lifting the finger with TouchPhase.Ended closes the parachute by the next frame.
			Host.SetTouches(new Touch(0, new Vector2(640, 350), TouchPhase.Ended));
			Host.Frame();
			Assert.False(character.ParachuteActive);
		}

		[Fact]
		public void FlicksDoNothingWhileTrippedPausedOrCaught()
		{
			Begin();
			Land();
			Host.Seconds(1);
			// Each blocking state is set and cleared in turn: tripped, paused, then caught. None
			// of the four flicks may count a jump or start a slide.
			character.TripOver(true);
			Flick(100);
			character.TripOver(false);
			UserData.SetPauseState(true);
			Flick(100);
			Flick(-100);
			UserData.SetPauseState(false);
			game.Catch();
			Flick(100);
			Assert.Equal(0, UserData.GetJumps());
			Assert.False(character.SlideScript.isRunning);
		}

		/// <summary>
		/// Builds a coin as its prefab would be. It stays inactive while its trigger collider,
		/// child Sprite and CoinScript fields are set, then wakes. The object is passed in, so a
		/// fresh object or a prefab can be used.
		/// </summary>
		static GameObject Coin(GameObject coin, bool special, int value)
		{
			coin.SetActive(false);
			coin.AddComponent<SpriteRenderer>();
			coin.AddComponent<BoxCollider2D>().isTrigger = true;
			Child(coin, "Sprite").AddComponent<SpriteRenderer>();
			CoinScript script = coin.AddComponent<CoinScript>();
			Host.Set(script, "specialCoin", special);
			Host.Set(script, "value", value);
			Host.Set(script, "_Brightness", Host.Prefab("Brightness"));
			Host.Set(script, "_BrightnessSpecial", Host.Prefab("BrightnessSpecial"));
			Host.Set(script, "velocityToCharacter", 5f);
			Host.Set(script, "velocityToIndicator", 5f);
			coin.SetActive(true);
			return coin;
		}

		[Fact]
		public void CoinsPayTheirValueDoubledByMaxMagnetAndParachute()
		{
			Begin();
			game.CoinIndicator.transform.position = new Vector3(2, 2, 0);
			// Four coins worth 3 each; only the last has specialCoin set.
			GameObject[] coins = Enumerable.Range(0, 4).Select(i => Coin(new GameObject("Coin"), i == 3, 3)).ToArray();
			Own("specialcoinupgrade1");
			Host.Frame();
			character.IsMagnet = true;
			// The same coin is triggered twice but pays once. With the magnet on but no magnet
			// upgrade owned, it pays its plain value of 3.
			coins[0].SendMessage("OnTriggerEnter2D", body);
			coins[0].SendMessage("OnTriggerEnter2D", body);
			Assert.Equal(3, character.CoinsCollected());
			Assert.True(Playing("coinsound"));
			Own("magnetupgrade1", "magnetupgrade2", "magnetupgrade3", "magnetupgrade4", "magnetupgrade5");
			coins[1].SendMessage("OnTriggerEnter2D", body);
			// With all five magnet upgrades owned, the next coin pays double: 3 becomes 6.
			Assert.Equal(3 + 6, character.CoinsCollected());
			Own("parachuteupgrade1", "parachuteupgrade2", "parachuteupgrade3", "parachuteupgrade4", "parachuteupgrade5");
			character.ParachuteActive = true;
			coins[2].SendMessage("OnTriggerEnter2D", body);
			// A fully upgraded open parachute doubles again on top of the magnet: 3 x 2 x 2 = 12,
			// for a total of 21.
			Assert.Equal(3 + 6 + 12, character.CoinsCollected());
			character.IsMagnet = character.ParachuteActive = false;
			coins[3].SendMessage("OnTriggerEnter2D", body);
			// With magnet and parachute off, the special coin adds the special-coin upgrade's
			// Reward instead of its value of 3. It also lights the first power-up effect part.
			Assert.Equal(21 + MyStore.instance.FindSpecialCoinUpgrades().Reward, character.CoinsCollected());
			Assert.True(Host.Get<SpriteRenderer[]>(game, "_PwpEffectParts")[0].gameObject.activeSelf);

			Host.Seconds(2);
			// After two seconds every coin compares equal to null, as destroyed objects do, and
			// the effect part is hidden again.
			Assert.True(coins.All(c => c == null));
			Assert.False(Host.Get<SpriteRenderer[]>(game, "_PwpEffectParts")[0].gameObject.activeSelf);
		}

		[Fact]
		public void MagnetPullsOnlyCoinsWithinItsRange()
		{
			Begin();
			float range = MyStore.instance.FindMagnetUpgrades().Range;
			GameObject near = Coin(new GameObject("Coin"), false, 1), far = Coin(new GameObject("Coin"), false, 1);
			// Coins sit half a unit inside and outside the magnet upgrade's range on x. After five
			// frames the near one must have moved more than 0.1 toward the origin, while the far
			// one stays exactly in place.
			near.transform.position = new Vector3(range - 0.5f, 0, 0);
			far.transform.position = new Vector3(range + 0.5f, 0, 0);
			character.IsMagnet = true;
			Host.Frames(5);
			Assert.True(near.transform.position.x < range - 0.6f);
			Assert.Equal(range + 0.5f, far.transform.position.x);
		}

		[Fact]
		public void CoinSpawnersLayOutLineDiagonalAndArcRows()
		{
			Begin();
			// The prefab has value 0, so the 2 checked below can only come from the spawner's
			// _EachCoinValue.
			GameObject prefab = Coin(Host.Prefab("Coin"), false, 0);
			Vector2 step = new Vector2(1, 0.5f);
			string[] kinds = { "_LineSpawn", "_DiagonalSpawn", "_ArcSpawn" };
			// Each row is a CoinSpawner with four coins, step (1, 0.5) and one of the three layout
			// flags set.
			CoinSpawner[] rows = kinds.Select(kind => Add<CoinSpawner>("Row", "_CoinPrefab", prefab, "_Quantity", 4,
				"_EachCoinValue", 2, "_BetweenDistance", step, kind, true)).ToArray();
			Host.Frame();
			// Expected y per coin. The line stays at 0, the diagonal climbs 0.5 per coin, and the
			// arc goes 0, 0.5, 0.5, 0. In every row x is the coin's index.
			float[][] heights = { new[] { 0f, 0, 0, 0 }, new[] { 0f, 0.5f, 1, 1.5f }, new[] { 0f, 0.5f, 0.5f, 0 } };
			for (int r = 0; r < rows.Length; r++)
				for (int i = 0; i < 4; i++)
				{
					Transform coin = rows[r].transform.GetChild(i);
					Assert.Equal(new Vector3(i, heights[r][i], 0), coin.position);
					Assert.Equal(2, Host.Get<int>(coin.GetComponent<CoinScript>(), "value"));
				}
		}

		[Fact]
		public void MagnetPickupLastsTheUpgradesDuration()
		{
			Begin();
			GameObject pickup = new GameObject("PWPMagnet");
			// The MagnetScript sits on a child of the PWPMagnet object. Hitting that child must
			// turn on the magnet, tint the first effect part red and destroy the whole pickup.
			Part<MagnetScript>(pickup, "Magnet", "_Brightness", Host.Prefab("Brightness"));
			pickup.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter2D", body);
			Host.Frame();
			SpriteRenderer effect = Host.Get<SpriteRenderer[]>(game, "_PwpEffectParts")[0];
			Assert.True(character.IsMagnet);
			Assert.True(Playing("magnetactivesound"));
			Assert.Equal(Color.red, effect.color);
			Assert.True(pickup == null);

			float time = MyStore.instance.FindMagnetUpgrades().DuringTime;
			// The magnet must still be on 0.2 s before DuringTime ends. By 0.2 s after, it must be
			// off, with its effect hidden and its sound stopped.
			Host.Seconds(time - 0.2f);
			Assert.True(character.IsMagnet);
			Host.Seconds(0.4f);
			Assert.False(character.IsMagnet);
			Assert.False(effect.gameObject.activeSelf);
			Assert.False(Playing("magnetactivesound"));
		}

		[Fact]
		public void SlowMummyPickupSlowsTheChaserForTheUpgradesTime()
		{
			Begin();
			Own("slowmummyupgrade1");
			GameObject module = new GameObject("Module");
			// Builds Module > PWPSlowMummy > SlowMummy > Pick. Pick is then moved up to be
			// SlowMummy's sibling under the holder.
			GameObject holder = Child(module, "PWPSlowMummy");
			GameObject pickup = new GameObject("SlowMummy");
			pickup.AddComponent<SpriteRenderer>();
			pickup.transform.parent = holder.transform;
			Part<PWPSlowMummyReloaded>(pickup, "Pick", "_Brightness", Host.Prefab("Brightness"),
				"_MaxVelocityToRest", new Vector2(4, 0), "_CollisionMask", (LayerMask)(1 << CharacterLayer));
			GameObject pick = pickup.transform.GetChild(0).gameObject;
			pick.transform.parent = holder.transform;
			CucoReloaded chaser = game.Mummy.GetComponent<CucoReloaded>();
			Host.Seconds(1);
			// The chaser's maximum velocity after a second of running is the baseline that the
			// slow-down is measured against.
			Vector2 max = Host.Get<Vector2>(chaser, "_MaxVelocity");

			pick.SendMessage("OnTriggerEnter2D", body);
			Host.Frame();
			Assert.True(character.IsMummySlowed);
			Assert.Equal(1, UserData.GetPwps());
			// On pickup the holder is detached from its module. When the effect ends, it is
			// destroyed.
			Assert.Null(holder.transform.parent);
			// The slow-down subtracts _MaxVelocityToRest (4, 0) from the chaser's max velocity and
			// sets its green to 0.5.
			Assert.Equal(max - new Vector2(4, 0), Host.Get<Vector2>(chaser, "_MaxVelocity"));
			Assert.Equal(0.5f, chaser.GetComponent<SpriteRenderer>().color.g);

			float time = MyStore.instance.FindSlowMummyUpgrades().FactorTime;
			Host.Seconds(time - 0.2f);
			Assert.True(character.IsMummySlowed);
			float slowed = chaser.rigidbody2D.velocity.x;
			// Steps up to 20 frames until the effect ends. The x velocity must then be the slowed
			// one plus FactorVelocity, with the max velocity and colour restored.
			for (int i = 0; i < 20 && character.IsMummySlowed; i++) Host.Frame();
			Assert.False(character.IsMummySlowed);
			Assert.Equal(slowed + MyStore.instance.FindSlowMummyUpgrades().FactorVelocity, chaser.rigidbody2D.velocity.x, 4);
			Assert.Equal(max, Host.Get<Vector2>(chaser, "_MaxVelocity"));
			Assert.Equal(1f, chaser.GetComponent<SpriteRenderer>().color.g);
			Assert.True(holder == null);
		}

		[Fact]
		public void ModulesShowAtMostOneWeightedPowerUpAndEachCanComeOut()
		{
			Begin();
			string[] names = { "PWPMagnet", "PWPSlowMummy", "PWPSpecialCoin" };
			var seen = new HashSet<string>();
			// Which special a module shows varies from module to module. New modules are built
			// until all three have been seen or 2 seconds of real time pass, and no module may
			// show more than one.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (seen.Count < names.Length && clock.ElapsedMilliseconds < 2000)
			{
				GameObject module = new GameObject("Module");
				module.SetActive(false);
				GameObject[] specials = names.Select(n => Child(module, n)).ToArray();
				Host.Set(module.AddComponent<ModuleScript>(), "SpecialObjects", specials);
				module.SetActive(true);
				Host.Frame();
				GameObject[] active = specials.Where(s => s.activeSelf).ToArray();
				Assert.True(active.Length <= 1);
				seen.UnionWith(active.Select(s => s.name));
				Thread.Sleep(3);
			}
			// Fails if any special never came out within the time limit.
			Assert.Equal(names.Length, seen.Count);
		}

		/// <summary>A sprite of the character's render with its look script.</summary>
		static SpriteRenderer Look<T>(params object[] fields) where T : Component
		{
			// Each look script wakes on a fresh object that already has its SpriteRenderer, with
			// the given sprite fields set.
			return With<T>(Obj(typeof(T).Name, typeof(SpriteRenderer)), fields).GetComponent<SpriteRenderer>();
		}

		[Fact]
		public void LooksFollowTheSelectedAndOwnedSkins()
		{
			Begin();
			Own("characterskin1", "parachuteskin3");
			UserData.ParachuteSelected = ParachuteSelected.Skin3;
			Sprite[] sprites = Enumerable.Range(0, 6).Select(i => new Sprite("s" + i)).ToArray();
			Sprite blonde = new Sprite("blonde"), red = new Sprite("red"), eyeIndy = new Sprite("eyeIndy"), eyeBlonde = new Sprite("eyeBlonde");
			// For each skin, the look scripts are created only after the selection is set, so each
			// one reads the current skin.
			foreach (CharacterSelected skin in new[] { CharacterSelected.Skin1, CharacterSelected.Skin2 })
			{
				UserData.CharacterSelected = skin;
				SpriteRenderer hair = Look<HairScript>("_SpriteBlondeHair", blonde, "_SpriteRedHeadHair", red);
				SpriteRenderer eye = Look<EyeScript>("_SpriteEyeIndy", eyeIndy, "_SpriteEyeBlonde", eyeBlonde);
				SpriteRenderer glasses = Look<GlassesScript>();
				glasses.sprite = new Sprite("glasses");
				SpriteRenderer sarcophagus = Look<SarcophagusScript>("_SarcophagusSprites", sprites);
				Host.Frame();
				bool owned = skin == CharacterSelected.Skin1;
				// Skin1, owned, expects blonde hair, blonde eyes, glasses kept and sarcophagus
				// sprite 1. Skin2 expects no hair sprite, Indy eyes, glasses cleared and sprite 0.
				Assert.Same(owned ? blonde : null, hair.sprite);
				Assert.Same(owned ? eyeBlonde : eyeIndy, eye.sprite);
				Assert.Equal(owned, glasses.sprite != null);
				Assert.Same(sprites[owned ? 1 : 0], sarcophagus.sprite);
			}

			SpriteRenderer stick = Add<SpriteRenderer>("Palito");
			SpriteRenderer parachute = Look<ParachuteSelectedScript>("_ParachuteSprites", sprites, "_Palito", stick);
			// The owned and selected parachute Skin3 picks sprites[3].
			Assert.Same(sprites[3], parachute.sprite);
			game.Catch();
			Host.Frame();
			// Once the character is caught, both the parachute and its stick renderer are
			// disabled.
			Assert.False(parachute.enabled || stick.enabled);
		}
	}
}
