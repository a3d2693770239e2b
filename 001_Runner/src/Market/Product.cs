/*
 * Base item of the market: an id, an optional in-app purchase id, name, description, owned
 * quantity and an equipped flag, with the same string-map round trip as Currency. Subclasses add
 * fields that this map does not include, and two products count as equal whenever their ids match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Market{
	[System.Serializable]
	public class Product
	{
		[SerializeField] protected string 	m_id;
		[SerializeField] protected string 	m_idIAP;
		[SerializeField] protected string 	m_description;
		[SerializeField] protected string 	m_name;
		/// <summary>
		/// Not marked for Unity serialization, so it starts false from the constructor and only the
		/// string map persists it.
		/// </summary>
		protected bool	m_equipped;

		[SerializeField] protected float 		m_quantity;

		public Product(string id, string inapId, string name, string description, float quantity)
		{
			m_id 			= id;
			m_idIAP			= inapId;
			m_quantity		= quantity;
			m_description	= description;
			m_name			= name;
			m_equipped		= false;
		}

		public string Id {
			get { return m_id; }
			set { m_id = value; }
		}

		public string IdIAP {
			get { return m_idIAP; }
			set { m_idIAP = value; }
		}

		public string Description {
			get { return m_description; }
			set { m_description = value; }
		}

		public string Name {
			get { return m_name; }
			set { m_name = value; }
		}

		public bool Equipped{
			get {return m_equipped; }
			set {m_equipped = value; }
		}

		public float Quantity {
			get { return m_quantity; }
			set { m_quantity = value; }
		}

		/// <summary>
		/// Owned means a quantity above zero; zero or a negative quantity counts as not bought.
		/// </summary>
		public virtual bool IsBought()
		{
			if(Quantity >0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// True for any non-empty IAP id, false for an empty one.
		/// </summary>
		public bool IsIAP()
		{
			if(m_idIAP.Length>0)
				return true;
			else
				return false;
		}

		public Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> dProduct = new Dictionary<string,string>();
			dProduct.Add("ID", 			Id);
			dProduct.Add("IAPID",			IdIAP);
			dProduct.Add("Name",			Name);
			dProduct.Add("Description",	Description);
			dProduct.Add("Quantity",		Quantity.ToString());
			dProduct.Add("Equipped",		Equipped.ToString());
			return dProduct;
		}

		/// <summary>
		/// Every key read here must be present or the indexer throws; Equipped must hold True or
		/// False, which is what Serialize writes through ToString.
		/// </summary>
		public bool Deserialize(Dictionary<string, string> keys)
		{
			if(keys.ContainsKey("ID"))
				if(keys["ID"] == Id)
				{
					IdIAP			= keys["IAPID"];
					Name			= keys["Name"];
					Description		= keys["Description"];
					Quantity		= float.Parse(keys["Quantity"]);
					Equipped		= bool.Parse(keys["Equipped"]);

					return true;
				}
			return false;
		}

		/// <summary>
		/// Equality and the hash below use only Id, so a HashSet or dictionary keeps one product
		/// per id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj is Product)
			{
				Product p = (Product)obj;	
				return Id == p.Id;
			}

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}


	}
}
