/*
 * Holds one currency's id, stock and name and turns them into a string map and back, so storage
 * code can persist it without knowing the type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class Currency
	{
		[SerializeField] protected string 	m_id;
		[SerializeField] protected float 		m_stock;
		[SerializeField] protected string 	m_name;
	
		public Currency(string id, float stock, string name)
		{
			m_id 	= id;
			m_stock	= stock;
			m_name	= name;
		}

		public string Id {
			get { return m_id; }
			set { m_id = value; }
		}

		public float Stock {
			get { return m_stock; }
			set { m_stock = value; }
		}

		public string Name {
			get { return m_name; }
			set { m_name = value; }
		}

		public Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> dCurrency = new Dictionary<string,string>();
			dCurrency.Add("ID", 		Id);
			dCurrency.Add("Stock",	Stock.ToString());
			dCurrency.Add("Name",	Name);
			
			return dCurrency;
		}

		/// <summary>
		/// Applies the map only when its ID equals this Id, otherwise returns false and changes
		/// nothing; a matching map without Stock or Name throws, and float.Parse throws on a
		/// non-numeric Stock.
		/// </summary>
		public bool Deserialize(Dictionary<string, string> keys)
		{
			if(keys.ContainsKey("ID"))
				if(keys["ID"]==Id)
				{
					Stock		= float.Parse(keys["Stock"]);
					Name		= keys["Name"];
					return true;
				}
			return false;
		}

	}
}
