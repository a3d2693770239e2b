/*
 * A test Store that registers inspector-set products and currencies, loads their saved state from
 * the sibling StorageSJSON component, tries one purchase on start, and writes everything back when
 * destroyed.
 */
using UnityEngine;
using Market;
using System.Collections.Generic;

[RequireComponent(typeof(StorageSJSON))]
public class MyStoreTest : Store 
{
	private StorageSJSON storage = null;
	[SerializeField] Product[]  products = null;
	[SerializeField] Currency[] currencies = null;

	protected virtual void Start()
	{
		base.Start();
		// Other code such as the currency exchange transaction reaches the store through
		// Store.Current, so it is set before anything is bought.
		Store.Current = this;
	
		foreach (Product p in products) 
			AddProduct(p);
		foreach (Currency c in currencies) 
			AddCurrency(c);

		storage = GetComponent<StorageSJSON>();

		// Read needs storage, which is null until the GetComponent call above.
		Read ();

		BuyMyProductX();
	}

	/// <summary>
	/// Saving here persists stock and quantities changed during play.
	/// </summary>
	protected virtual void OnDestroy()
	{
		base.OnDestroy();


		// Save data
		Save();
	}

	/// <summary>
	/// Nothing happens unless both the product and the currency are registered.
	/// </summary>
	public void BuyMyProductX()
	{
		//Buy product X
		Product productX = FindProduct("product-1");
		Currency coins = FindCurrency("coin");
		
		if(productX != null && coins != null)
		{
			TransactionVirtual buyTransaction = new TransactionVirtual(5f, 1, productX, coins, false);
			buyTransaction.Success += ProductXSuccess;
			buyTransaction.Fail   += ProductXFail;
			
			Buy(buyTransaction);
		}
	}
	
	private void ProductXFail(ITransaction transaction)
	{
		Debug.LogError ("Product X transaction faileded");
	}
	
	private void ProductXSuccess(ITransaction transaction)
	{
		Debug.Log ("Product X transaction succeded");
	}

	//
	//Reads data to store
	//
	public void Read()
	{
		// Read all
		string errorMsg = string.Empty;
		// The result is ignored; on failure storage keeps its earlier tree.
		storage.Read(out errorMsg);
			
		// Configure products
		foreach (Product p in products)
		{
			// The object's own Serialize map supplies the keys to fetch; a null result leaves it
			// with its inspector values.
			Dictionary<string,string> dp = storage.GetProduct(p.Id, p.Serialize ());
			if(dp!=null)
				p.Deserialize(dp);
		}
			
		// Configure currencies
		foreach (Currency c in currencies)
		{
			Dictionary<string,string> dc = storage.GetCurrency(c.Id, c.Serialize ());
			if(dc!=null)
				c.Deserialize(dc);
		}
	}
	
	//
	//Save data from the store
	//
	public void Save()
	{
		// Set products values
		foreach (Product p in products)
			storage.SetProduct(p.Id, p.Serialize());

	    // Set currencies values        
		foreach (Currency c in currencies)
			storage.SetCurrency(c.Id, c.Serialize());

		// Save and close
		string errorMsg = string.Empty;
		storage.Save(out errorMsg);
	}

}
