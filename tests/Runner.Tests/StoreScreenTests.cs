/*
 * Tests for the store screen, using a MenuStore built from scratch instead of loaded from a scene.
 * Fill and Make give every unset serialized reference a fresh object, so the menu, the character
 * browser and the banner can start without scene data. Open sets the costs, keys, pack texts and
 * skin buttons the tests rely on, shares the menu's own buttons with the browser and banner, then
 * activates all three objects and runs one frame. Tests press buttons with Click and read private
 * fields through M and Host.Get, comparing them with the store's currencies, PlayerPrefs and
 * plugin calls. Open must run before any helper that reads menu.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Market;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	/// <summary>The store screen (jobs 8-13): MenuStore with its character browser, skin buttons and
	/// purchase banners, every button clicked as a tap does.</summary>
	public class StoreScreenTests : SceneTest
	{
		/// <summary>
		/// Set by Open; a store kept from an earlier Open is reused when Open is called with boot
		/// false.
		/// </summary>
		MyStore store;
		MenuStore menu;
		MenuSelectScript browser;
		UnlockAllTranslate banner;

		T M<T>(string field) { return Host.Get<T>(menu, field); }
		GameObject Btn(string field) { return M<Button>(field).gameObject; }
		GameObject[] Objs(string field) { return M<GameObject[]>(field); }
		string Text(string field) { return M<TextMesh>(field).text; }
		/// <summary>
		/// Looked up on every use, so these always read the current store.
		/// </summary>
		Currency Coin { get { return store.FindCurrency("coin"); } }
		Currency Heart { get { return store.FindCurrency("heart"); } }
		/// <summary>
		/// Formats with invariant thousands commas rounded to whole numbers, then swaps the comma
		/// for sep; for example, 12345 with "." gives "12.345".
		/// </summary>
		static string Group(float n, string sep) { return n.ToString("N0", CultureInfo.InvariantCulture).Replace(",", sep); }

		/// <summary>Fills every unset serialized field of the kinds a scene gives (objects, components,
		/// sprites, arrays of them) with fresh objects; arrays get the length named, else 5.</summary>
		static void Fill(Component c, params object[] lengths)
		{
			// Walks from the concrete type up to MonoBehaviour, without including it. DeclaredOnly
			// makes each class in the chain give up only its own fields, so every field is seen
			// once.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Value-type fields box to non-null and are skipped here. Fields already given
					// by Host.Set are also kept, which is why Open sets fields such as _Buttons
					// before it calls Fill.
					if (f.GetValue(c) != null) continue;
					int n = 5;
					// lengths holds name and length pairs; if a name appears twice, the later pair
					// wins.
					for (int i = 0; i < lengths.Length; i += 2) if ((string)lengths[i] == f.Name) n = (int)lengths[i + 1];
					// Make returns null for types it cannot build, so such fields stay null.
					f.SetValue(c, Make(f.FieldType, f.Name, n));
				}
		}

		static object Make(Type t, string name, int n)
		{
			// An array is built only when its element type can itself be made; the probe call with
			// length 0 checks this.
			if (t.IsArray && Make(t.GetElementType(), name, 0) != null)
			{
				Array a = Array.CreateInstance(t.GetElementType(), n);
				// Elements are named after the field plus their index, for example a field name
				// followed by 0, 1 and so on.
				for (int i = 0; i < n; i++) a.SetValue(Make(t.GetElementType(), name + i, 0), i);
				return a;
			}
			if (t == typeof(Sprite)) return new Sprite(name);
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return null;
			GameObject go = new GameObject(name);
			// Every made object carries a SpriteRenderer, so code that recolours or swaps sprites
			// finds one; a component type is added alongside it.
			go.AddComponent<SpriteRenderer>();
			return t == typeof(GameObject) ? go : (object)go.AddComponent(t);
		}

		/// <summary>The menu's store panel as the scene holds it, opened after the boot objects.</summary>
		void Open(string language = "en", bool boot = true)
		{
			if (boot) { store = Boot(); IxviRo.GetInstance().SetApplicationLanguage(language); }
			GameObject go = new GameObject("Store");
			go.SetActive(false);
			menu = go.AddComponent<MenuStore>();
			// Parachute lights get six slots, one for the default skin plus five bought skins; the
			// four coin-pack texts, icons and shadows match the four packs.
			Fill(menu, "_LightSelectParachutes", 6, "_UpgradesCoinIcons", 4, "_ShadowsPricePWP", 4, "_TextsQuantityCoinPacks", 4);
			foreach (string kind in new[] { "Magnet", "Mummy", "SpecialCoin", "Parachute" })
			{
				string[] keys = new string[5];
				for (int i = 0; i < 5; i++) keys[i] = "upgrade_" + kind.ToLower() + "_level" + i;
				Host.Set(menu, "_StringKeysPWP" + kind, keys);
				// Bars start hidden, so an upgrade's level shows as the number of active bars. The
				// Mummy upgrade's bars live under a MummySlow field.
				foreach (GameObject bar in Objs("_ProgressBar" + (kind == "Mummy" ? "MummySlow" : kind))) bar.SetActive(false);
			}
			TextMesh[] packs = M<TextMesh[]>("_TextsQuantityCoinPacks");
			for (int i = 0; i < 4; i++)
				packs[i].text = ((ProductPack)store.FindProduct("packcoins" + (i + 1))).Items[0].quantity.ToString();
			GameObject[] skins = new GameObject[5];
			// The loop runs i from 0 to 5. Parachute skins 1 to 5 get a cost of 1000·i+250 (skin 2
			// costs 2250) and a purchase animation tied to their lock objects. Character buttons
			// exist only for 0 to 4 (i == 5 skips them), and skin i costs 2000·i+500, so skin 1
			// costs 2500.
			for (int i = 0; i <= 5; i++)
			{
				string n = i == 0 ? "Default" : i.ToString();
				if (i > 0)
				{
					Host.Set(menu, "_ParachuteSkin" + i + "Cost", 1000 * i + 250);
					PurchaseButtonParachuteScript anim = Btn("_BtnBuyParachuteSkin" + i).AddComponent<PurchaseButtonParachuteScript>();
					Host.Set(anim, "LockChain", Objs("_LockChainParachutes")[i - 1]);
					Host.Set(anim, "LockBackground", Objs("_LockParachutes")[i - 1]);
				}
				if (i == 5) continue;
				if (i > 0) Host.Set(menu, "_CharacterSkin" + i + "Cost", 2000 * i + 500);
				skins[i] = Btn("_BtnBuyCharacterSkin" + n);
				// Renamed to Skin1 through Skin5, following the browser's order.
				skins[i].name = "Skin" + (i + 1);
				ButtonBuySkinCharacter look = skins[i].AddComponent<ButtonBuySkinCharacter>();
				Fill(look);
				// The selector's arrow child needs a SpriteRenderer of its own.
				Child(Host.Get<GameObject>(look, "_AnimSelector"), "arrow").AddComponent<SpriteRenderer>();
			}
			GameObject sel = new GameObject("Selector");
			sel.SetActive(false);
			browser = sel.AddComponent<MenuSelectScript>();
			Host.Set(browser, "_Buttons", skins);
			Fill(browser);
			GameObject banners = new GameObject("Banners");
			banners.SetActive(false);
			banner = banners.AddComponent<UnlockAllTranslate>();
			// The banner shares the menu's own buttons, so a button hidden by either one is hidden
			// for both.
			Host.Set(banner, "_RemoveAds", Btn("_BtnRemoveAds"));
			Host.Set(banner, "_Unlock", Btn("_BtnUnlockAll"));
			Fill(banner);
			go.SetActive(true);
			sel.SetActive(true);
			banners.SetActive(true);
			Host.Frame();
		}

		[Fact]
		public void UpgradesAreBoughtWithCoinsLevelByLevelUpToTheMax()
		{
			// Spanish is chosen so that level texts carry "º" and costs are grouped with ".".
			Open("es");
			var kinds = new (string name, string bar, Func<int> lvl, Func<int> price, Func<bool> max)[] {
				("Magnet", "Magnet", store.FindMagnetUpgradesLevel, () => store.FindMagnetUpgrades().UpgradeCost, () => store.FindMagnetUpgrades().MaxUpgrade),
				("Mummy", "MummySlow", store.FindSlowMummyUpgradesLevel, () => store.FindSlowMummyUpgrades().UpgradeCost, () => store.FindSlowMummyUpgrades().MaxUpgrade),
				("Parachute", "Parachute", store.FindParachuteUpgradesLevel, () => store.FindParachuteUpgrades().UpgradeCost, () => store.FindParachuteUpgrades().MaxUpgrade),
				("SpecialCoin", "SpecialCoin", store.FindSpecialCoinUpgradesLevel, () => store.FindSpecialCoinUpgrades().UpgradeCost, () => store.FindSpecialCoinUpgrades().MaxUpgrade) };
			foreach (var k in kinds)
			{
				GameObject buy = Btn("_BtnBuy" + k.name + "Upgrade");
				GameObject[] bars = Objs("_ProgressBar" + k.bar);
				// One coin short: the click must change neither the coins, the level nor the bars.
				Coin.Stock = k.price() - 1;
				Click(buy);
				Assert.Equal(k.price() - 1, Coin.Stock);
				Assert.Equal(0, k.lvl());
				Assert.False(bars[0].activeSelf);

				Coin.Stock = 100000;
				// The loop keeps buying while the button is shown. Each buy charges the price read
				// before the click, raises the level by one and lights exactly that many bars. The
				// cost text goes empty once the upgrade is maxed, and afterwards the level equals
				// the bar count.
				for (int level = 1; buy.activeSelf; level++)
				{
					float before = Coin.Stock - k.price();
					Click(buy);
					Assert.Equal(before, Coin.Stock);
					Assert.Equal(level, k.lvl());
					Assert.Equal(level + "º", Text("_TextLevel" + k.name));
					Assert.Equal(level, Array.FindAll(bars, b => b.activeSelf).Length);
					Assert.True(bars[level - 1].activeSelf);
					Assert.Equal(k.max() ? "" : Group(k.price(), "."), Text("_TextCost" + k.name + "Upgrade"));
				}
				Assert.True(k.max());
				Assert.Equal("max upgrade", Text("_TextDescriptionPWP" + k.name));
				Assert.Equal(bars.Length, k.lvl());
			}
		}

		[Fact]
		public void ParachuteSkinIsBoughtThenSelectedAndSaved()
		{
			Open();
			// Skin 2 costs 2250, shown in English grouping as "2,250".
			int cost = M<int>("_ParachuteSkin2Cost");
			GameObject skin = Btn("_BtnBuyParachuteSkin2");
			Assert.Equal(Group(cost, ","), Text("_TextCostParachuteSkin2"));
			Coin.Stock = cost + 10;
			Click(skin);
			// 2250 + 10 coins minus the 2250 cost leaves 10.
			Assert.Equal(10, Coin.Stock);
			Assert.True(store.FindProduct("parachuteskin2").IsBought());
			Assert.Equal(2, PlayerPrefs.GetInt("ParachuteSelected"));
			// The lock arrays start at skin 1, so index 1 is skin 2, whereas the light array
			// starts at the default skin, so skin 2's light is index 2.
			Assert.False(Objs("_LockParachutes")[1].activeSelf);
			Assert.False(Objs("_LockChainParachutes")[1].activeSelf);
			Assert.True(Objs("_LockParachutes")[0].activeSelf);
			Assert.Equal("", Text("_TextCostParachuteSkin2"));
			Assert.Equal(new[] { false, false, true, false, false, false }, Array.ConvertAll(Objs("_LightSelectParachutes"), l => l.activeSelf));
			// The purchase animation fades copies of the lock out under the button, then drops them.
			Assert.Equal(2, skin.transform.childCount);
			Host.Frames(3);
			Assert.True(skin.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a < 1f);
			Host.Frames(30);
			Assert.Equal(0, skin.transform.childCount);

			// Switching back to the default and then to skin 2 again only changes the saved
			// selection; the coins stay at 10.
			Click(Btn("_BtnBuyParachuteSkinDefault"));
			Assert.Equal(0, PlayerPrefs.GetInt("ParachuteSelected"));
			Assert.True(Objs("_LightSelectParachutes")[0].activeSelf);
			Click(skin);
			Assert.Equal(ParachuteSelected.Skin2, UserData.ParachuteSelected);
			Assert.Equal(2, PlayerPrefs.GetInt("ParachuteSelected"));
			Assert.Equal(10, Coin.Stock);
			Assert.True(Objs("_LightSelectParachutes")[2].activeSelf);
		}

		[Fact]
		public void CharacterBrowserStepsAndWrapsAndSkinsAreBoughtInOrder()
		{
			Open();
			GameObject[] looks = Host.Get<GameObject[]>(browser, "_CharacterStoreAnims");
			GameObject[] buttons = Host.Get<GameObject[]>(browser, "_Buttons");
			GameObject left = Host.Get<Button>(browser, "_BtnLeftCharacter").gameObject;
			GameObject right = Host.Get<Button>(browser, "_BtnRightCharacter").gameObject;
			// The shown look is the first active one in _CharacterStoreAnims.
			Func<int> shown = () => Array.FindIndex(looks, l => l.activeSelf);
			Assert.Equal(0, shown());
			// Stepping left from 0 wraps to 4, and stepping right from 4 wraps back to 0.
			Click(left);
			Assert.Equal(4, shown());
			Click(right);
			Assert.Equal(0, shown());
			Click(right);
			// The browser's buttons follow the shown look only after a frame, leaving just button
			// 1 active.
			Host.Frame();
			Assert.Equal(1, shown());
			Assert.Equal(new[] { false, true, false, false, false }, Array.ConvertAll(buttons, b => b.activeSelf));

			ButtonBuySkinCharacter look = buttons[1].GetComponent<ButtonBuySkinCharacter>();
			Assert.True(Host.Get<GameObject>(look, "_BtnLock").activeSelf);
			int cost = M<int>("_CharacterSkin1Cost");
			// Skin 1 costs 2500, so a stock of 3734 leaves 1234 after the purchase; the coin and
			// heart texts refresh on the next frame.
			Coin.Stock = cost + 1234;
			Heart.Stock = 3;
			Host.Frame();
			Assert.Equal(Group(Coin.Stock, ","), Host.Get<TextMesh>(browser, "_TextCoins").text);
			Assert.Equal("3", Host.Get<TextMesh>(browser, "_TextHearts").text);
			Click(buttons[1]);
			Assert.Equal(1234, Coin.Stock);
			Assert.Equal(1, PlayerPrefs.GetInt("CharacterSelected"));
			Assert.True(Objs("_LightSelectCharacter")[1].activeSelf);
			Assert.True(Host.Get<GameObject>(look, "_BtnUnlock").activeSelf);
			Assert.False(Host.Get<GameObject>(look, "_BtnLock").activeSelf);
			Host.Frame();
			Assert.Equal(Group(1234, ","), Host.Get<TextMesh>(browser, "_TextCoins").text);
			// Skin 2 has not been bought, so its lock still shows.
			Click(right);
			Host.Frame();
			Assert.True(Host.Get<GameObject>(buttons[2].GetComponent<ButtonBuySkinCharacter>(), "_BtnLock").activeSelf);
			Click(left);
			Click(left);
			Assert.Equal(0, shown());
		}

		[Fact]
		public void CoinPacksNeedPaymentAndLifePacksCostCoins()
		{
			Open();
			float pack = ((ProductPack)store.FindProduct("packcoins2")).Items[0].quantity;
			Assert.Equal(Group(pack, ","), M<TextMesh[]>("_TextsQuantityCoinPacks")[1].text);
			// Without Billing.Paid the coin pack gives nothing; with it, the pack's quantity is
			// added.
			Click(Btn("_BtnCoinsPack2"));
			Assert.Equal(0, Coin.Stock);
			Billing.Paid = true;
			Click(Btn("_BtnCoinsPack2"));
			Assert.Equal(pack, Coin.Stock);

			// Life packs cost coins, at the price in the store's private heartPackPrices, and need
			// no payment; when the price is one coin short, both stocks stay as they were.
			float price = Host.Get<Dictionary<string, float>>(store, "heartPackPrices")["packlifes2"];
			float hearts = ((ProductPack)store.FindProduct("packlifes2")).Items[0].quantity;
			Click(Btn("_BtnLifesPack2"));
			Assert.Equal(pack - price, Coin.Stock);
			Assert.Equal(hearts, Heart.Stock);
			Coin.Stock = price - 1;
			Click(Btn("_BtnLifesPack2"));
			Assert.Equal(hearts, Heart.Stock);
			Assert.Equal(price - 1, Coin.Stock);
		}

		[Fact]
		public void UnlockAllAndRemoveAdsNeedPaymentAndRedrawTheScreen()
		{
			Open();
			// Without payment, neither button buys anything or calls the plugin.
			Click(Btn("_BtnUnlockAll"));
			Click(Btn("_BtnRemoveAds"));
			Host.Frame();
			Assert.False(store.FindProduct("characterskin4").IsBought());
			Assert.Equal(0, PluginCalls("SetAdsEnabled"));
			Assert.True(Btn("_BtnRemoveAds").activeSelf);

			Billing.Paid = true;
			// Removing ads calls SetAdsEnabled once and hides its button while the banner stays
			// up.
			Click(Btn("_BtnRemoveAds"));
			Host.Frame();
			Assert.Equal(1, PluginCalls("SetAdsEnabled"));
			Assert.False(Btn("_BtnRemoveAds").activeSelf);
			Assert.True(banner.gameObject.activeSelf);

			// Unlock All hides the banner, buys every parachute and character skin, and maxes all
			// four upgrades at level 5 with every bar lit.
			Click(Btn("_BtnUnlockAll"));
			Host.Frame();
			Assert.False(banner.gameObject.activeSelf);
			for (int i = 1; i <= 5; i++)
			{
				Assert.True(store.FindProduct("parachuteskin" + i).IsBought());
				Assert.False(Objs("_LockParachutes")[i - 1].activeSelf);
				Assert.Equal("", Text("_TextCostParachuteSkin" + i));
			}
			Assert.True(store.FindProduct("characterskin4").IsBought());
			Assert.True(Host.Get<GameObject>(Btn("_BtnBuyCharacterSkin4").GetComponent<ButtonBuySkinCharacter>(), "_BtnUnlock").activeSelf);
			Assert.True(store.FindMagnetUpgrades().MaxUpgrade && store.FindSlowMummyUpgrades().MaxUpgrade
				&& store.FindParachuteUpgrades().MaxUpgrade && store.FindSpecialCoinUpgrades().MaxUpgrade);
			foreach (string bar in new[] { "Magnet", "MummySlow", "Parachute", "SpecialCoin" })
				Assert.True(Array.TrueForAll(Objs("_ProgressBar" + bar), b => b.activeSelf));
			foreach (string upgrade in new[] { "Magnet", "Mummy", "Parachute", "SpecialCoin" })
			{
				Assert.False(Btn("_BtnBuy" + upgrade + "Upgrade").activeSelf);
				Assert.Equal("5º", Text("_TextLevel" + upgrade));
			}
			// SetAdsEnabled has been called twice, both times with false, so Unlock All turns ads
			// off as well.
			Assert.Equal(new object[] { false, false }, AndroidPlugin.Calls.FindAll(c => c.Method == "SetAdsEnabled").ConvertAll(c => c.Args[0]));
		}

		[Fact]
		public void TabsFadeOverAndIgnorePressesDuringTheSwitch()
		{
			Open();
			Animator parachutes = M<Animator>("_ParachuteContainerAnimator"), upgrades = M<Animator>("_UpgradeContainerAnimator"), coins = M<Animator>("_CoinContainerAnimator");
			// The coins press arrives during the switch and is ignored. The parachute tab has
			// faded in on opening and then faded out; the upgrade tab fades in between 0.6 s and
			// 0.8 s later.
			Click(Btn("_BtnUpgrades"));
			Click(Btn("_BtnCoins"));
			Assert.Equal(new[] { "FadeIn", "FadeOut" }, parachutes.triggers);
			Assert.Empty(coins.triggers);
			Assert.Equal(M<Sprite>("_SpriteUpgradesSelected"), Btn("_BtnUpgrades").GetComponent<SpriteRenderer>().sprite);
			Host.Seconds(0.6f);
			Assert.Empty(upgrades.triggers);
			Host.Seconds(0.2f);
			Assert.Equal(new[] { "FadeIn" }, upgrades.triggers);
			Click(Btn("_BtnCoins"));
			Assert.Equal("FadeOut", upgrades.triggers[^1]);
			Host.Seconds(0.8f);
			Assert.Equal(new[] { "FadeIn" }, coins.triggers);

			Animator lifes = M<Animator>("_LifeContainerAnimator");
			Click(Btn("_BtnMoreLifes"));
			Host.Seconds(0.8f);
			Assert.Equal(new[] { "FadeIn" }, lifes.triggers);
			// Closing fades the current tab out and the parachute tab back in.
			menu.ResetStoreOnClose();
			Assert.Equal(new[] { "FadeIn", "FadeOut" }, lifes.triggers);
			Assert.Equal("FadeIn", parachutes.triggers[^1]);
		}

		[Fact]
		public void StoreOpensOnTheAskedTabAndClearsTheRequest()
		{
			store = Boot();
			// The flag is read when the store opens and cleared there, so the life tab opens in
			// place of the parachute tab.
			Main.Instance.ShowStoreAndLifePack = true;
			Open(boot: false);
			Assert.False(Main.Instance.ShowStoreAndLifePack);
			Assert.Equal(new[] { "FadeIn", "FadeOut" }, M<Animator>("_ParachuteContainerAnimator").triggers);
			Assert.Equal(new[] { "FadeIn" }, M<Animator>("_LifeContainerAnimator").triggers);
			Assert.Equal(M<Sprite>("_SpriteLifesSelected"), Btn("_BtnLifes").GetComponent<SpriteRenderer>().sprite);
			// The tabs still switch afterwards.
			Click(Btn("_BtnUpgrades"));
			Assert.Equal("FadeOut", M<Animator>("_LifeContainerAnimator").triggers[^1]);

			Main.Instance.ShowStoreAndCoinPack = true;
			// boot is false so that the same store and the flag set just before are kept; a new
			// menu is built on top of them.
			Open(boot: false);
			Assert.False(Main.Instance.ShowStoreAndCoinPack);
			Assert.Equal(new[] { "FadeIn" }, M<Animator>("_CoinContainerAnimator").triggers);
			Assert.Equal("FadeOut", M<Animator>("_ParachuteContainerAnimator").triggers[^1]);
		}
	}
}
