using System;
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
	/// <summary>
	/// Holds the products and currencies by id and runs transactions on them. Current is the store
	/// that transactions act on.
	/// </summary>
	public class Store : MonoBehaviour
	{
		private static Store s_current = null;

		protected Dictionary<string, Product>	m_products		= new Dictionary<string, Product>();
		protected Dictionary<string, Currency>	m_currencies	= new Dictionary<string, Currency>();

		public static Store Current {
			get { return s_current; }
			set { s_current = value; }
		}

		protected virtual void Start()
		{
			Current = this;
		}

		protected virtual void OnDestroy()
		{
			if(Current == this)
				Current = null;
		}

		/// <summary>
		/// A product or currency added under an id already held replaces the one before.
		/// </summary>
		public void AddProduct(Product product)
		{
			m_products[product.Id] = product;
		}

		public void AddCurrency(Currency currency)
		{
			m_currencies[currency.Id] = currency;
		}

		/// <summary>
		/// Returns null when no product has this id.
		/// </summary>
		public Product FindProduct(string id)
		{
			Product product = null;
			m_products.TryGetValue(id, out product);
			return product;
		}

		public Currency FindCurrency(string id)
		{
			Currency currency = null;
			m_currencies.TryGetValue(id, out currency);
			return currency;
		}

		public void Buy(ITransaction transaction)
		{
			transaction.Excecute();
		}

		public bool Enough(Currency currency, float amount)
		{
			return currency.Stock >= amount;
		}

		public bool Give(Currency currency, float amount)
		{
			currency.Stock += amount;
			return true;
		}

		/// <summary>
		/// Refuses, leaving the stock as it is, when the stock does not cover the amount.
		/// </summary>
		public bool Take(Currency currency, float amount)
		{
			if(!Enough(currency, amount))
				return false;

			currency.Stock -= amount;
			return true;
		}
	}
}
