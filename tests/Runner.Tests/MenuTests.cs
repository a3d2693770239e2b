/*
 * Tests the main menu by building it in code, then clicking buttons, pressing keys and advancing
 * time through Host. Each test first calls Menu(), which boots, runs an optional setup hook, loads
 * the menu level and puts MenuMain and its helper components on an inactive root. Fill uses
 * reflection to give every unset serialized field a child object made by NewPart. Part, Btn and
 * Anim later read those same private fields back, so the asserts look at the objects the menu code
 * holds. The tests check animator triggers, collider states, PlayerPrefs values and recorded
 * plugin calls.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class MenuTests : SceneTest
	{
		MenuMain _Menu;
		MenuStore _Store;

		/// <summary>Boots, moves on to the menu level and builds it as its scene file does: MenuMain
		/// with every serialized part, the sound toggles, the language toggles, the character
		/// selector on the selector animator and the store panel (MenuStore, parent of BtnBackStore,
		/// with UnlockAllTranslate on BtnUnlockAll).</summary>
		void Menu(Action beforeMenu = null)
		{
			Boot();
			// The hook runs after Boot but before the level load, so a flag such as Main.ShowStore
			// is already set when MenuMain starts.
			if (beforeMenu != null) beforeMenu();
			Application.LoadLevel("Menu");
			Host.Frame();
			GameObject root = new GameObject("Menu");
			// Components added to an inactive object do not wake until it is activated, so every
			// field below is filled before any menu code runs. Activating the root at the end
			// starts them all together.
			root.SetActive(false);
			_Menu = Fill(root.AddComponent<MenuMain>());
			// Btn reads the objects Fill just created for MenuMain's button fields, so these lines
			// must come after the Fill of MenuMain.
			Fill(Btn("_BtnSound").gameObject.AddComponent<Toggle>());
			Fill(Btn("_BtnMusic").gameObject.AddComponent<Toggle>());
			Fill(Btn("_BtnSpanish").gameObject.AddComponent<GenericToggle>());
			Fill(Btn("_BtnEnglish").gameObject.AddComponent<GenericToggle>());
			Fill(Part<Animator>(_Menu, "_SelectorAnimator").gameObject.AddComponent<MenuSelectScript>());
			GameObject store = Child(root, "Store");
			// The back button is moved under the store panel before MenuStore is added and filled.
			Btn("_BtnBackStore").transform.parent = store.transform;
			_Store = Fill(store.AddComponent<MenuStore>());
			// NewPart passes the field name without its leading underscores to Child, so this
			// object is named BtnUnlockAll. The language test looks it up by that name.
			Fill(Part<Button>(_Store, "_BtnUnlockAll").gameObject.AddComponent<UnlockAllTranslate>());
			root.SetActive(true);
			// One frame after activation lets the menu components run their start code.
			Host.Frame();
		}

		/// <summary>Gives every unset serialized object field its own child object (with a sprite
		/// renderer, and a collider for buttons); arrays get five, the coin pack labels four amounts;
		/// key arrays name the upgrade description strings.</summary>
		static T Fill<T>(T c) where T : Component
		{
			// GetFields with NonPublic does not return private fields declared in base classes, so
			// those fields stay unset.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				Type t = f.FieldType;
				// Leading underscores are dropped, so "_BtnPlay" gives children and sprites the
				// name "BtnPlay".
				string name = f.Name.TrimStart('_');
				// Fields without SerializeField, or already holding a value, are left as they are.
				// This keeps references set elsewhere and makes a second Fill harmless.
				if (f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null) continue;
				// A Sprite field gets a sprite named after the field. A string[] field gets five
				// keys built from the field name after its first 13 characters, lowercased. For
				// example, a trimmed name ending in "Magnet" gives "upgrade_magnet_level0" through
				// "upgrade_magnet_level4". A name shorter than 13 characters makes Substring
				// throw.
				if (t == typeof(Sprite)) f.SetValue(c, new Sprite(name));
				else if (t == typeof(string[]))
					f.SetValue(c, Enumerable.Range(0, 5).Select(i => "upgrade_" + name.Substring(13).ToLower() + "_level" + i).ToArray());
				else if (t.IsArray)
				{
					// A TextMesh[] gets four elements and any other array gets five.
					Array a = Array.CreateInstance(t.GetElementType(), t == typeof(TextMesh[]) ? 4 : 5);
					// Each element gets its own child named after the field plus its index, such
					// as "Foo0" to "Foo4". The index also sets the element's TextMesh amount.
					for (int i = 0; i < a.Length; i++) a.SetValue(NewPart(c, name + i, t.GetElementType(), i), i);
					f.SetValue(c, a);
				}
				else if (typeof(UnityEngine.Object).IsAssignableFrom(t)) f.SetValue(c, NewPart(c, name, t, 0));
			}
			// Returning the same component lets a call be written as "_Menu = Fill(...)".
			return c;
		}

		/// <summary>
		/// Creates a child of the owner under the given name and always adds a SpriteRenderer, so
		/// tests can read its sprite or colour. A Button also gets a BoxCollider2D, so clicks can
		/// hit it and the collider's enabled state can be checked.
		/// </summary>
		static object NewPart(Component owner, string name, Type t, int i)
		{
			GameObject go = Child(owner.gameObject, name);
			go.AddComponent<SpriteRenderer>();
			if (t == typeof(Button)) go.AddComponent<BoxCollider2D>();
			// A GameObject field gets the child object itself, not a component on it.
			if (t == typeof(GameObject)) return go;
			// The child may already have the requested component, such as the SpriteRenderer added
			// above. In that case the existing one is reused instead of adding a second.
			Component part = go.GetComponent(t) ?? go.AddComponent(t);
			// Text is (i + 1) * 2500, so a four-element TextMesh array reads 2500, 5000, 7500 and
			// 10000. A single field passes i = 0 and reads "2500".
			if (part is TextMesh) ((TextMesh)part).text = ((i + 1) * 2500).ToString();
			return part;
		}

		static T Part<T>(object owner, string field) { return Host.Get<T>(owner, field); }
		Button Btn(string field) { return Part<Button>(_Menu, field); }
		Animator Anim(string field) { return Part<Animator>(_Menu, field); }
		/// <summary>
		/// Gives the localized string the tests expect, read from the same plugin store the game
		/// uses, with null as the third argument.
		/// </summary>
		static string Res(string key, string language) { return AndroidPlugin.GetString(key, language, null); }

		/// <summary>
		/// Both cases open the store at start. Only the second one, with the tutorial marked as
		/// shown, also fades in the life container.
		/// </summary>
		[Theory]
		[InlineData("ShowStore", false)]
		[InlineData("ShowStoreAndLifePack", true)]
		public void MenuStartRestoresSelectionsAndTotalsAndOpensTheRequestedStore(string flag, bool tutorialShown)
		{
			// Prefs are written before Menu() so MenuMain reads them when it starts.
			PlayerPrefs.SetInt("ParachuteSelected", 2);
			PlayerPrefs.SetInt("CharacterSelected", 3);
			PlayerPrefs.SetInt("MettersTotal", 1234);
			PlayerPrefs.SetInt("JumpsTotal", 56);
			PlayerPrefs.SetInt("PwpUsed", 7);
			PlayerPrefs.SetString("Jump250", "Complete");
			if (tutorialShown) PlayerPrefs.SetString("Tutorial", "Showed");
			Menu(() => typeof(Main).GetProperty(flag).SetValue(Main.Instance, true));

			Assert.Equal((ParachuteSelected)2, UserData.ParachuteSelected);
			Assert.Equal((CharacterSelected)3, UserData.CharacterSelected);
			Assert.Equal(new[] { 1234, 56, 7 }, new[] { UserData.GetMettersTotal(), UserData.GetJumpsTotal(), UserData.GetPWPUse() });
			// Jump250 keeps "Complete" only when the tutorial was shown. Without the tutorial it
			// is reset to "Incomplete".
			Assert.Equal(tutorialShown ? "Complete" : "Incomplete", PlayerPrefs.GetString("Jump250"));
			Assert.Equal(new[] { "Show" }, Anim("_StoreAnimator").triggers);
			Assert.False(Btn("_BtnPlay").collider2D.enabled);
			// The flag is cleared after use, so the store opens only once per request.
			Assert.False((bool)typeof(Main).GetProperty(flag).GetValue(Main.Instance));
			if (tutorialShown) Assert.Equal("FadeIn", Part<Animator>(_Store, "_LifeContainerAnimator").triggers.Last());
		}

		/// <summary>
		/// The tutorial step is set after the menu is built. Only the tutorial button changes it,
		/// to JumpTutorial, and turns the tutorial state on. Both buttons load the Game level and
		/// call the plugin once.
		/// </summary>
		[Theory]
		[InlineData("_BtnPlay", false)]
		[InlineData("_BtnTutorial", true)]
		public void PlayAndTutorialButtonsAskForTheGame(string button, bool tutorial)
		{
			Menu();
			UserData.TutorialStep = TutorialStep.RunForYourLife;
			Click(Btn(button).gameObject);

			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal(1, PluginCalls("EnterInGame"));
			Assert.Equal(tutorial, UserData.GetTutorialState());
			Assert.Equal(tutorial ? TutorialStep.JumpTutorial : TutorialStep.RunForYourLife, UserData.TutorialStep);
		}

		[Fact]
		public void PanelsOpenAndCloseAndTheBackKeyExitsOnlyWithNoPanelOpen()
		{
			Menu();
			// The frame after the click lets the store finish opening, and the config button is
			// disabled while the store is open.
			Click(Btn("_BtnStore").gameObject);
			Host.Frame();
			Assert.False(Btn("_BtnConfig").collider2D.enabled);
			// Escape with the store open only hides it and re-enables the config button.
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Assert.Equal(new[] { "Show", "Hide" }, Anim("_StoreAnimator").triggers);
			Assert.True(Btn("_BtnConfig").collider2D.enabled);

			Click(Btn("_BtnStore").gameObject); // locked for 2 s after closing
			Assert.Equal(2, Anim("_StoreAnimator").triggers.Count);
			// After 2.1 s the two-second lock has passed, so the store opens again. Its own back
			// button closes it like Escape does.
			Host.Seconds(2.1f);
			Click(Btn("_BtnStore").gameObject);
			Click(Btn("_BtnBackStore").gameObject);
			Assert.Equal(new[] { "Show", "Hide", "Show", "Hide" }, Anim("_StoreAnimator").triggers);

			// The config panel uses the "Show2" trigger, and Escape closes it without quitting.
			Click(Btn("_BtnConfig").gameObject);
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Assert.Equal(new[] { "Show2", "Hide" }, Anim("_ConfigAnimator").triggers);
			Assert.Equal(0, PluginCalls("OnapplicationExit"));
			Assert.False(Host.QuitRequested);

			// Escape with no panel open calls the plugin's exit once and asks the host to quit.
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Assert.Equal(1, PluginCalls("OnapplicationExit"));
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void SoundAndMusicButtonsMuteAndUnmuteTheirChannels()
		{
			Menu();
			Toggle sound = Btn("_BtnSound").GetComponent<Toggle>();
			Click(Btn("_BtnSound").gameObject);
			Click(Btn("_BtnMusic").gameObject);
			SoundManager sm = SoundManager.Instance;
			// After muting both sound and music, channels 01, 02 and 04 are muted.
			Assert.True(sm.IsChannelMuted(Channel.Channel01) && sm.IsChannelMuted(Channel.Channel02) && sm.IsChannelMuted(Channel.Channel04));
			Assert.Equal(0f, Part<GameObject>(sound, "_LightBtnSound").GetComponent<SpriteRenderer>().color.a);
			Assert.Equal(0f, Part<GameObject>(Btn("_BtnMusic").GetComponent<Toggle>(), "_LightBtnMusic").GetComponent<SpriteRenderer>().color.a);

			// Turning sound back on unmutes channels 02 and 03, but channel 01 stays muted while
			// music is still off. A button's light alpha is 0 when its channel is off and 1 when
			// on.
			Click(Btn("_BtnSound").gameObject);
			Assert.False(sm.IsChannelMuted(Channel.Channel02) || sm.IsChannelMuted(Channel.Channel03));
			Assert.True(sm.IsChannelMuted(Channel.Channel01));
			Assert.Equal(1f, Part<GameObject>(sound, "_LightBtnSound").GetComponent<SpriteRenderer>().color.a);
		}

		[Fact]
		public void LanguageButtonsSwitchThePluginLanguageAndEveryLabel()
		{
			Menu();
			// The label is built after the menu, and one frame lets it translate itself to English
			// first.
			TextMesh label = Child(new GameObject("Settings"), "LabelSound").AddComponent<TextMesh>();
			Add<LabelSettingsTranslate>("LabelSettings", "_Label", label, "_LanguageKey", "settings_sound", "_FontSize_ES", 0.8f, "_FontSize_EN", 1f);
			Host.Frame();
			Assert.Equal(Res("settings_sound", "en"), label.text);

			// Switching to Spanish changes the plugin language and the toggle sprites. It also
			// reloads the store's magnet description for the current upgrade level and swaps the
			// unlock-all sprite. The label takes its Spanish text and the 0.8 size from
			// _FontSize_ES.
			Click(Btn("_BtnSpanish").gameObject);
			Host.Frame();
			Assert.Equal("es", IxviRo.GetInstance().GetApplicationLanguaje());
			Assert.Equal(Part<Sprite>(Btn("_BtnSpanish").GetComponent<GenericToggle>(), "_SpriteON"), Btn("_BtnSpanish").GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(Part<Sprite>(Btn("_BtnEnglish").GetComponent<GenericToggle>(), "_SpriteOFF"), Btn("_BtnEnglish").GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(Res("upgrade_magnet_level" + MyStore.instance.FindMagnetUpgradesLevel(), "es"), Part<TextMesh>(_Store, "_TextDescriptionPWPMagnet").text);
			UnlockAllTranslate unlock = GameObject.Find("BtnUnlockAll").GetComponent<UnlockAllTranslate>();
			Assert.Equal(Part<Sprite>(unlock, "_SpriteUnlock_ES"), Part<GameObject>(unlock, "_Unlock").GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(Res("settings_sound", "es"), label.text);
			Assert.Equal(0.8f, label.characterSize);

			// A sign added after the switch picks its Spanish sprite on its first frame.
			SignBestLanguage sign = Add<SignBestLanguage>("SignBest", "_TextSign", label.gameObject.AddComponent<SpriteRenderer>(), "_TextSign_ES", new Sprite("es"));
			Host.Frame();
			Assert.Equal(Part<Sprite>(sign, "_TextSign_ES"), label.GetComponent<SpriteRenderer>().sprite);
		}

		[Fact]
		public void LeaderboardsAchievementsRateAndShareReachThePlugin()
		{
			Menu();
			// Each button is clicked once. The rate button opens exactly one URL.
			foreach (string button in new[] { "_BtnLeaderboards", "_BtnAchievements", "_BtnRate", "_BtnShare" })
				Click(Btn(button).gameObject);

			Assert.Equal(1, PluginCalls("ShowLeaderboard"));
			Assert.Equal(1, PluginCalls("ShowAchievements"));
			Assert.Single(Host.OpenedURLs);
			object[] share = AndroidPlugin.Calls.Single(c => c.Method == "Share").Args;
			Assert.Equal(new[] { Res("titulo_share", "en"), Res("description_share", "en") }, share.Take(2));
			// This check makes sure the title key resolved. Otherwise two null lookups would still
			// pass the Equal check above.
			Assert.NotNull(share[0]);
		}
	}
}
