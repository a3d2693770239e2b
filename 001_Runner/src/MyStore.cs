using UnityEngine;
using Market;
using System.Collections.Generic;

/// <summary>
/// The game's store. One instance is kept across level loads; it builds its catalog on Awake,
/// reads the saved state on Start and writes it on Save().
/// </summary>
[RequireComponent(typeof(StorageSJSON))]
public class MyStore : Store
{
	public static MyStore instance = null;

	private StorageSJSON storage = null;

	private Product[] skins;
	private MagnetUpgrades[] magnetUpgrades;
	private SlowMummyUpgrades[] slowMummyUpgrades;
	private ParachuteUpgrades[] parachuteUpgrades;
	private SpecialCoinUpgrades[] specialCoinUpgrades;
	private Dictionary<string, float> heartPackPrices;

	/// <summary>
	/// The catalog is built here, before any Start, so other objects can use the store from their
	/// own Start. A second store (a level loaded again) destroys itself.
	/// </summary>
	void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		Store.Current = this;
		DontDestroyOnLoad(gameObject);

		storage = GetComponent<StorageSJSON>();
		BuildCatalog();
	}

	/// <summary>
	/// Reads the saved state over the catalog's start values. The storage's file name is set on
	/// the object (as in the scene) before this runs.
	/// </summary>
	protected override void Start()
	{
		if(instance != this)
			return;

		base.Start();
		Read();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(instance == this)
			instance = null;
	}

	/// <summary>
	/// The whole catalog. Upgrades: entry i of each list is level i (entry 0 is owned from the
	/// start); its UpgradeCost is the price in coins of entry i+1, and the last entry is the max.
	/// </summary>
	private void BuildCatalog()
	{
		AddCurrency(new Currency("coin", 0f, "Coins"));
		AddCurrency(new Currency("heart", 0f, "Hearts"));

		// Paid in hearts by the continue menu, again each time.
		AddProduct(new Product("revive", "", "Revive", "Continue the run", 0f));

		// Bought once, for the coins the store screen asks.
		skins = new Product[] {
			new Product("parachuteskin1", "", "Parachute 1", "Parachute skin", 0f),
			new Product("parachuteskin2", "", "Parachute 2", "Parachute skin", 0f),
			new Product("parachuteskin3", "", "Parachute 3", "Parachute skin", 0f),
			new Product("parachuteskin4", "", "Parachute 4", "Parachute skin", 0f),
			new Product("parachuteskin5", "", "Parachute 5", "Parachute skin", 0f),
			new Product("characterskin1", "", "Character 1", "Character skin", 0f),
			new Product("characterskin2", "", "Character 2", "Character skin", 0f),
			new Product("characterskin3", "", "Character 3", "Character skin", 0f),
			new Product("characterskin4", "", "Character 4", "Character skin", 0f)
		};
		foreach(Product p in skins)
			AddProduct(p);

		// Real money (a non-empty IAP id).
		AddProduct(new Product("unlockall", "unlockall", "Unlock all", "Every skin and upgrade", 0f));
		AddProduct(new Product("removeads", "removeads", "Remove ads", "No more ads", 0f));
		AddProduct(new ProductPack("packcoins1", "packcoins1", "Coins pack 1", "5000 coins", 0f, Items("coin", 5000f)));
		AddProduct(new ProductPack("packcoins2", "packcoins2", "Coins pack 2", "12500 coins", 0f, Items("coin", 12500f)));
		AddProduct(new ProductPack("packcoins3", "packcoins3", "Coins pack 3", "30000 coins", 0f, Items("coin", 30000f)));
		AddProduct(new ProductPack("packcoins4", "packcoins4", "Coins pack 4", "75000 coins", 0f, Items("coin", 75000f)));

		// Paid in coins.
		heartPackPrices = new Dictionary<string, float>();
		AddProduct(new ProductPack("packlifes1", "", "Lifes pack 1", "1 heart", 0f, Items("heart", 1f)));
		heartPackPrices.Add("packlifes1", 1000f);
		AddProduct(new ProductPack("packlifes2", "", "Lifes pack 2", "5 hearts", 0f, Items("heart", 5f)));
		heartPackPrices.Add("packlifes2", 4500f);
		AddProduct(new ProductPack("packlifes3", "", "Lifes pack 3", "10 hearts", 0f, Items("heart", 10f)));
		heartPackPrices.Add("packlifes3", 8500f);
		AddProduct(new ProductPack("packlifes4", "", "Lifes pack 4", "25 hearts", 0f, Items("heart", 25f)));
		heartPackPrices.Add("packlifes4", 20000f);

		// duration (s), probability weight, range, cost of the next level, max
		magnetUpgrades = new MagnetUpgrades[] {
			new MagnetUpgrades("magnetupgrade0", "", "Magnet", "Magnet level 0", 1f, 5f, 10, 3f, 500, false),
			new MagnetUpgrades("magnetupgrade1", "", "Magnet", "Magnet level 1", 0f, 6f, 12, 3.5f, 1000, false),
			new MagnetUpgrades("magnetupgrade2", "", "Magnet", "Magnet level 2", 0f, 7f, 14, 4f, 2000, false),
			new MagnetUpgrades("magnetupgrade3", "", "Magnet", "Magnet level 3", 0f, 8f, 16, 4.5f, 4000, false),
			new MagnetUpgrades("magnetupgrade4", "", "Magnet", "Magnet level 4", 0f, 9f, 18, 5f, 8000, false),
			new MagnetUpgrades("magnetupgrade5", "", "Magnet", "Magnet level 5", 0f, 10f, 20, 6f, 0, true)
		};
		// slow time (s), speed taken off, probability weight, cost of the next level, max
		slowMummyUpgrades = new SlowMummyUpgrades[] {
			new SlowMummyUpgrades("slowmummyupgrade0", "", "Slow mummy", "Slow mummy level 0", 1f, 3f, 1f, 10, 500, false),
			new SlowMummyUpgrades("slowmummyupgrade1", "", "Slow mummy", "Slow mummy level 1", 0f, 4f, 1.2f, 12, 1000, false),
			new SlowMummyUpgrades("slowmummyupgrade2", "", "Slow mummy", "Slow mummy level 2", 0f, 5f, 1.4f, 14, 2000, false),
			new SlowMummyUpgrades("slowmummyupgrade3", "", "Slow mummy", "Slow mummy level 3", 0f, 6f, 1.6f, 16, 4000, false),
			new SlowMummyUpgrades("slowmummyupgrade4", "", "Slow mummy", "Slow mummy level 4", 0f, 7f, 1.8f, 18, 8000, false),
			new SlowMummyUpgrades("slowmummyupgrade5", "", "Slow mummy", "Slow mummy level 5", 0f, 8f, 2f, 20, 0, true)
		};
		// top falling speed with the parachute open, cost of the next level, max
		parachuteUpgrades = new ParachuteUpgrades[] {
			new ParachuteUpgrades("parachuteupgrade0", "", "Parachute", "Parachute level 0", 1f, 4f, 500, false),
			new ParachuteUpgrades("parachuteupgrade1", "", "Parachute", "Parachute level 1", 0f, 3.5f, 1000, false),
			new ParachuteUpgrades("parachuteupgrade2", "", "Parachute", "Parachute level 2", 0f, 3f, 2000, false),
			new ParachuteUpgrades("parachuteupgrade3", "", "Parachute", "Parachute level 3", 0f, 2.5f, 4000, false),
			new ParachuteUpgrades("parachuteupgrade4", "", "Parachute", "Parachute level 4", 0f, 2f, 8000, false),
			new ParachuteUpgrades("parachuteupgrade5", "", "Parachute", "Parachute level 5", 0f, 1.5f, 0, true)
		};
		// coins given, probability weight, cost of the next level, max
		specialCoinUpgrades = new SpecialCoinUpgrades[] {
			new SpecialCoinUpgrades("specialcoinupgrade0", "", "Special coin", "Special coin level 0", 1f, 5, 10, 500, false),
			new SpecialCoinUpgrades("specialcoinupgrade1", "", "Special coin", "Special coin level 1", 0f, 10, 12, 1000, false),
			new SpecialCoinUpgrades("specialcoinupgrade2", "", "Special coin", "Special coin level 2", 0f, 15, 14, 2000, false),
			new SpecialCoinUpgrades("specialcoinupgrade3", "", "Special coin", "Special coin level 3", 0f, 20, 16, 4000, false),
			new SpecialCoinUpgrades("specialcoinupgrade4", "", "Special coin", "Special coin level 4", 0f, 25, 18, 8000, false),
			new SpecialCoinUpgrades("specialcoinupgrade5", "", "Special coin", "Special coin level 5", 0f, 50, 20, 0, true)
		};
		foreach(Product p in magnetUpgrades)
			AddProduct(p);
		foreach(Product p in slowMummyUpgrades)
			AddProduct(p);
		foreach(Product p in parachuteUpgrades)
			AddProduct(p);
		foreach(Product p in specialCoinUpgrades)
			AddProduct(p);
	}

	private static PackItem[] Items(string item, float quantity)
	{
		PackItem packItem = new PackItem();
		packItem.item = item;
		packItem.quantity = quantity;
		return new PackItem[] { packItem };
	}

	//
	// Upgrades: the entry of the level bought so far, that level, and the next entry to buy
	// (null at the max).
	//
	public MagnetUpgrades FindMagnetUpgrades()			{ return magnetUpgrades[Level(magnetUpgrades)]; }
	public int FindMagnetUpgradesLevel()				{ return Level(magnetUpgrades); }
	public MagnetUpgrades FindMagnetUpgradesToBuy()		{ return (MagnetUpgrades)Next(magnetUpgrades); }

	public SlowMummyUpgrades FindSlowMummyUpgrades()		{ return slowMummyUpgrades[Level(slowMummyUpgrades)]; }
	public int FindSlowMummyUpgradesLevel()					{ return Level(slowMummyUpgrades); }
	public SlowMummyUpgrades FindSlowMummyUpgradesToBuy()	{ return (SlowMummyUpgrades)Next(slowMummyUpgrades); }

	public ParachuteUpgrades FindParachuteUpgrades()		{ return parachuteUpgrades[Level(parachuteUpgrades)]; }
	public int FindParachuteUpgradesLevel()					{ return Level(parachuteUpgrades); }
	public ParachuteUpgrades FindParachuteUpgradesToBuy()	{ return (ParachuteUpgrades)Next(parachuteUpgrades); }

	public SpecialCoinUpgrades FindSpecialCoinUpgrades()		{ return specialCoinUpgrades[Level(specialCoinUpgrades)]; }
	public int FindSpecialCoinUpgradesLevel()					{ return Level(specialCoinUpgrades); }
	public SpecialCoinUpgrades FindSpecialCoinUpgradesToBuy()	{ return (SpecialCoinUpgrades)Next(specialCoinUpgrades); }

	/// <summary>
	/// The level is how many entries after the first are bought, counting in order.
	/// </summary>
	private static int Level(Product[] upgrades)
	{
		int level = 0;
		while(level + 1 < upgrades.Length && upgrades[level + 1].IsBought())
			++level;
		return level;
	}

	private static Product Next(Product[] upgrades)
	{
		int level = Level(upgrades);
		if(level + 1 < upgrades.Length)
			return upgrades[level + 1];
		return null;
	}

	//
	// Purchases
	//

	/// <summary>
	/// Buys one of the product for cost of the currency. Everything but the revive is bought
	/// once; real-money products are refused here (they go through billing).
	/// </summary>
	public void BuyProduct(TransactionHandler success, TransactionHandler fail, string productId, string currencyId, float cost)
	{
		Product product = FindProduct(productId);
		TransactionVirtual transaction = new TransactionVirtual(cost, 1, product, FindCurrency(currencyId), productId != "revive");
		transaction.Success += success;
		transaction.Fail += fail;

		if(product.IsIAP())
		{
			if(fail != null)
				fail(transaction);
			return;
		}

		Buy(transaction);
	}

	/// <summary>
	/// Real money: when paid, the pack's coins are given.
	/// </summary>
	public void BuyCoinPack(string id, TransactionHandler success, TransactionHandler fail)
	{
		BuyWithBilling(FindProduct(id), GivePack, success, fail);
	}

	/// <summary>
	/// Paid in coins: the pack's hearts for its price.
	/// </summary>
	public void BuyHeartPack(string id, TransactionHandler success, TransactionHandler fail)
	{
		PackItem hearts = ((ProductPack)FindProduct(id)).Items[0];
		TransactionCurrencyExchange transaction = new TransactionCurrencyExchange(heartPackPrices[id], FindCurrency("coin"), FindCurrency(hearts.item), hearts.quantity);
		transaction.Success += success;
		transaction.Fail += fail;
		Buy(transaction);
	}

	/// <summary>
	/// Real money: when paid, every skin is owned, every upgrade is at its last level and the ads
	/// are removed.
	/// </summary>
	public void UnlockAll(TransactionHandler success)
	{
		BuyWithBilling(FindProduct("unlockall"), UnlockEverything, success, null);
	}

	/// <summary>
	/// Real money: when paid, the product is bought and the plugin is told to stop the ads.
	/// </summary>
	public void RemoveAds()
	{
		BuyWithBilling(FindProduct("removeads"), AdsRemoved, null, null);
	}

	/// <summary>
	/// Asks the billing service for the product. Unpaid, only fail runs and nothing changes. Paid,
	/// one of the product is given for nothing (a transaction of price 0), and on its success
	/// deliver runs, the store is saved, and then success runs.
	/// </summary>
	private void BuyWithBilling(Product product, TransactionHandler deliver, TransactionHandler success, TransactionHandler fail)
	{
		TransactionVirtual transaction = new TransactionVirtual(0f, 1, product, FindCurrency("coin"), false);
		transaction.Success += deliver;
		transaction.Success += SaveTransaction;
		transaction.Success += success;
		transaction.Fail += fail;

		if(Billing.Buy(product.IdIAP))
			Buy(transaction);
		else if(fail != null)
			fail(transaction);
	}

	private void GivePack(ITransaction transaction)
	{
		foreach(PackItem item in ((ProductPack)transaction.Product).Items)
			Give(FindCurrency(item.item), item.quantity);
	}

	private void UnlockEverything(ITransaction transaction)
	{
		foreach(Product p in skins)
			Own(p);
		foreach(Product p in magnetUpgrades)
			Own(p);
		foreach(Product p in slowMummyUpgrades)
			Own(p);
		foreach(Product p in parachuteUpgrades)
			Own(p);
		foreach(Product p in specialCoinUpgrades)
			Own(p);
		Own(FindProduct("removeads"));
		AdsRemoved(transaction);
	}

	private static void Own(Product product)
	{
		if(!product.IsBought())
			product.Quantity = 1f;
	}

	private void AdsRemoved(ITransaction transaction)
	{
		IxviRo.GetInstance().OnPurchaseCompleted();
	}

	private void SaveTransaction(ITransaction transaction)
	{
		Save();
	}

	//
	// Reads data to store
	//
	public void Read()
	{
		// A missing file leaves the catalog's start values.
		string errorMsg = string.Empty;
		storage.Read(out errorMsg);

		foreach(Product p in m_products.Values)
		{
			Dictionary<string,string> dp = storage.GetProduct(p.Id, p.Serialize());
			if(dp != null)
				p.Deserialize(dp);
		}

		foreach(Currency c in m_currencies.Values)
		{
			Dictionary<string,string> dc = storage.GetCurrency(c.Id, c.Serialize());
			if(dc != null)
				c.Deserialize(dc);
		}
	}

	//
	// Save data from the store
	//
	public void Save()
	{
		foreach(Product p in m_products.Values)
			storage.SetProduct(p.Id, p.Serialize());

		foreach(Currency c in m_currencies.Values)
			storage.SetCurrency(c.Id, c.Serialize());

		string errorMsg = string.Empty;
		storage.Save(out errorMsg);
	}
}
