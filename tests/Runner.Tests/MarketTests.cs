using Market;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class MarketTests : SceneTest
	{
		static void StartStore(out Currency coins, out Currency hearts, float coinStock)
		{
			Store store = Add<Store>("Store");
			Host.Frame();
			store.AddCurrency(coins = new Currency("coin", coinStock, "Coins"));
			store.AddCurrency(hearts = new Currency("heart", 0f, "Hearts"));
		}

		static string Run(ITransaction t)
		{
			string result = null;
			t.Success += x => result = "success";
			t.Fail += x => result = "fail";
			Store.Current.Buy(t);
			return result;
		}

		[Fact]
		public void VirtualPurchasePaysTheStockAndIsRefusedWhenShortOrAlreadyBoughtOnce()
		{
			StartStore(out Currency coins, out _, 12f);
			Product p = new Product("p", "", "P", "", 0f);

			Assert.Equal("success", Run(new TransactionVirtual(5f, 2, p, coins, false)));
			Assert.Equal(12f - 5f, coins.Stock);
			Assert.Equal(2f, p.Quantity);

			Assert.Equal("fail", Run(new TransactionVirtual(8f, 1, p, coins, false)));
			Assert.Equal("fail", Run(new TransactionVirtual(1f, 1, p, coins, true)));
			Assert.Equal(12f - 5f, coins.Stock);
			Assert.Equal(2f, p.Quantity);
		}

		[Fact]
		public void CurrencyExchangeTurnsCoinsIntoHeartsAndIsRefusedWhenShort()
		{
			StartStore(out Currency coins, out Currency hearts, 150f);

			Assert.Equal("success", Run(new TransactionCurrencyExchange(100f, coins, hearts, 3f)));
			Assert.Equal(150f - 100f, coins.Stock);
			Assert.Equal(3f, hearts.Stock);

			Assert.Equal("fail", Run(new TransactionCurrencyExchange(100f, coins, hearts, 3f)));
			Assert.Equal(150f - 100f, coins.Stock);
			Assert.Equal(3f, hearts.Stock);
		}

		static MyStoreTest StartExampleStore(float coinStock)
		{
			GameObject go = new GameObject("Store");
			go.SetActive(false);
			Host.Set(go.AddComponent<StorageSJSON>(), "m_filePath", "example.json");
			MyStoreTest store = go.AddComponent<MyStoreTest>();
			Host.Set(store, "products", new[] { new Product("product-1", "", "Product 1", "", 0f) });
			Host.Set(store, "currencies", new[] { new Currency("coin", coinStock, "Coins") });
			go.SetActive(true);
			Host.Frame();
			return store;
		}

		[Fact]
		public void ExampleStoreBuysProductOneAndKeepsItsStockInTheFile()
		{
			MyStoreTest store = StartExampleStore(20f);
			Assert.Same(store, Store.Current);
			Assert.Equal(20f - 5f, store.FindCurrency("coin").Stock);
			Assert.Equal(1f, store.FindProduct("product-1").Quantity);

			string folder = Application.persistentDataPath;
			Host.Reset(folder);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(folder, "example.json")));

			store = StartExampleStore(20f);
			Assert.Equal(20f - 5f - 5f, store.FindCurrency("coin").Stock);
			Assert.Equal(2f, store.FindProduct("product-1").Quantity);
		}
	}
}
