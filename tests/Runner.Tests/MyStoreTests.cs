/*
 * Tests MyStore's catalog and purchases against a booted game. Each purchase reports through the
 * Ok and No callbacks, which write the last outcome into result. Upgrades groups the four upgrade
 * families so a single loop can check them all. Billing.Paid decides whether money purchases
 * succeed, which covers coin packs, unlock-all and remove-ads. Revives, skins, upgrades and heart
 * packs are paid from coin or heart stock given with Give.
 */
using System;
using System.Collections.Generic;
using Market;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class MyStoreTests : SceneTest
	{
		/// <summary>
		/// Nine skins: five parachute skins and four character skins.
		/// </summary>
		static readonly string[] Skins = { "parachuteskin1", "parachuteskin2", "parachuteskin3", "parachuteskin4",
			"parachuteskin5", "characterskin1", "characterskin2", "characterskin3", "characterskin4" };

		/// <summary>
		/// Stays null until a callback runs. xUnit builds a new test object for each test, so no
		/// earlier test leaves a value here.
		/// </summary>
		string result;
		void Ok(ITransaction t) { result = "success"; }
		void No(ITransaction t) { result = "fail"; }

		static float Coins { get { return MyStore.instance.FindCurrency("coin").Stock; } }

		// Each upgrade family as MenuStore reads it: current entry, level, next entry.
		static (Func<dynamic> Current, Func<int> Level, Func<Product> Next)[] Upgrades(MyStore s)
		{
			// Current returns dynamic because the four families return different types. Only
			// MaxUpgrade and UpgradeCost are read from it.
			return new (Func<dynamic>, Func<int>, Func<Product>)[] {
				(() => s.FindMagnetUpgrades(), s.FindMagnetUpgradesLevel, s.FindMagnetUpgradesToBuy),
				(() => s.FindSlowMummyUpgrades(), s.FindSlowMummyUpgradesLevel, s.FindSlowMummyUpgradesToBuy),
				(() => s.FindParachuteUpgrades(), s.FindParachuteUpgradesLevel, s.FindParachuteUpgradesToBuy),
				(() => s.FindSpecialCoinUpgrades(), s.FindSpecialCoinUpgradesLevel, s.FindSpecialCoinUpgradesToBuy) };
		}

		[Fact]
		public void CatalogHoldsEveryIdAndUpgradesRiseLevelByLevelToMax()
		{
			// Seven catalog ids must resolve, and no skin starts as bought.
			MyStore store = Boot();
			foreach (string id in new[] { "revive", "unlockall", "removeads", "packcoins1", "packcoins4", "packlifes1", "packlifes4" })
				Assert.NotNull(store.FindProduct(id));
			foreach (string id in Skins)
				Assert.False(store.FindProduct(id).IsBought());
			// One million coins are given so cost never stops the loop before an upgrade reaches
			// its maximum.
			store.Give(store.FindCurrency("coin"), 1000000f);

			// Every family starts at level 0. Each buy of Next at the current UpgradeCost raises
			// the level by one, makes the bought product current and takes exactly that cost from
			// coins. At the maximum, Next returns null.
			foreach (var u in Upgrades(store))
			{
				Assert.Equal(0, u.Level());
				for (int level = 1; !u.Current().MaxUpgrade; level++)
				{
					float coins = Coins, cost = u.Current().UpgradeCost;
					Product next = u.Next();
					store.BuyProduct(Ok, No, next.Id, "coin", cost);
					Assert.Equal(level, u.Level());
					Assert.Same(next, u.Current());
					Assert.Equal(coins - cost, Coins);
				}
				Assert.Null(u.Next());
				Assert.True(u.Level() > 0);
			}
		}

		[Fact]
		public void SkinsAreBoughtOnceWhileTheReviveIsBoughtAgain()
		{
			MyStore store = Boot();
			store.Give(store.FindCurrency("coin"), 100f);
			store.Give(store.FindCurrency("heart"), 3f);

			// The revive can be bought again, and the two buys use up all 3 hearts (1 + 2).
			store.BuyProduct(Ok, No, "revive", "heart", 1f);
			store.BuyProduct(Ok, No, "revive", "heart", 2f);
			Assert.Equal("success", result);
			Assert.Equal(0f, store.FindCurrency("heart").Stock);

			// A skin sells once. The second buy fails, so only 40 of the 100 coins are spent and
			// 60 remain.
			store.BuyProduct(Ok, No, "characterskin2", "coin", 40f);
			store.BuyProduct(Ok, No, "characterskin2", "coin", 40f);
			Assert.Equal("fail", result);
			Assert.Equal(100f - 40f, Coins);
		}

		[Fact]
		public void PurchaseSavedIsReadBackAfterARestart()
		{
			// An empty store.json is written first, so no save from an earlier test is read back.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "store.json"), "");
			MyStore store = Boot();
			store.Give(store.FindCurrency("coin"), 500f);
			// Save runs in the success callback, so only a completed purchase is written to disk.
			store.BuyProduct(t => store.Save(), No, "parachuteskin3", "coin", 200f);

			// Host.Reset keeps the same persistent path, and Boot reloads from the saved file. The
			// state after the restart is parachuteskin3 bought and 300 coins.
			Host.Reset(Application.persistentDataPath);
			store = Boot();
			Assert.True(store.FindProduct("parachuteskin3").IsBought());
			Assert.False(store.FindProduct("parachuteskin2").IsBought());
			Assert.Equal(500f - 200f, Coins);
		}

		[Fact]
		public void CoinPackGivesItsCoinsOnlyWhenPaid()
		{
			MyStore store = Boot();
			float pack = ((ProductPack)store.FindProduct("packcoins2")).Items[0].quantity;

			// Without payment the purchase fails and no coins are given.
			store.BuyCoinPack("packcoins2", Ok, No);
			Assert.Equal("fail", result);
			Assert.Equal(0f, Coins);

			// Once paid, coins rise by the quantity of the pack's first item.
			Billing.Paid = true;
			store.BuyCoinPack("packcoins2", Ok, No);
			Assert.Equal("success", result);
			Assert.Equal(pack, Coins);
		}

		[Fact]
		public void LifePackIsPaidInCoins()
		{
			MyStore store = Boot();
			// The price is read from the store's private table, and 10 coins more than that are
			// given.
			float price = Host.Get<Dictionary<string, float>>(store, "heartPackPrices")["packlifes3"];
			float hearts = ((ProductPack)store.FindProduct("packlifes3")).Items[0].quantity;
			store.Give(store.FindCurrency("coin"), price + 10f);

			store.BuyHeartPack("packlifes3", Ok, No);
			Assert.Equal("success", result);
			Assert.Equal(hearts, store.FindCurrency("heart").Stock);
			Assert.Equal(10f, Coins);

			// With only 10 coins left the second buy fails, and hearts stay unchanged.
			store.BuyHeartPack("packlifes3", Ok, No);
			Assert.Equal("fail", result);
			Assert.Equal(hearts, store.FindCurrency("heart").Stock);
		}

		[Fact]
		public void UnlockAllAndRemoveAdsWorkOnlyWhenPaid()
		{
			MyStore store = Boot();
			// Without payment, UnlockAll never calls its callback, so result stays null. Nothing
			// is unlocked and ads are not touched.
			store.UnlockAll(Ok);
			store.RemoveAds();
			Assert.Null(result);
			Assert.False(store.FindProduct("characterskin4").IsBought());
			Assert.False(store.FindProduct("removeads").IsBought());
			Assert.Equal(0, PluginCalls("SetAdsEnabled"));

			Billing.Paid = true;
			// A paid unlock-all buys every skin, maxes every upgrade and also marks removeads as
			// bought.
			store.UnlockAll(Ok);
			Assert.Equal("success", result);
			foreach (string id in Skins)
				Assert.True(store.FindProduct(id).IsBought());
			foreach (var u in Upgrades(store))
				Assert.True(u.Current().MaxUpgrade);
			Assert.True(store.FindProduct("removeads").IsBought());

			store.RemoveAds();
			Assert.True(store.FindProduct("removeads").IsBought());
			// RemoveAds on an owned removeads product disables ads through the plugin.
			Assert.Equal(false, AndroidPlugin.Calls.Find(c => c.Method == "SetAdsEnabled").Args[0]);
		}
	}
}
