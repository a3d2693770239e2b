/*
 * A Product that also lists pack items, each a string with a quantity, kept in a fixed-size array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Market
{
	[System.Serializable]
	public class PackItem
	{
		public string item;
		public float quantity;

		public PackItem() {}

	}

	[System.Serializable]
	public class ProductPack : Product 
	{
		[SerializeField] protected PackItem[] m_items;

		public ProductPack(string id, string inapId, string name, string description, float quantity, IEnumerable<PackItem> items) 
			: base (id, inapId, name, description, quantity) 
		{
			SetItems (items);
		}

		public PackItem[] Items {
			get { return m_items; }
			set { SetItems(value);}
		}

		/// <summary>
		/// Counts in a first pass to size the array, then copies in a second, so items is
		/// enumerated twice; a list of three gives a length-three array.
		/// </summary>
		public void SetItems(IEnumerable<PackItem> items)
		{
			int i=0;
			IEnumerator<PackItem> e = items.GetEnumerator();
			while(e.MoveNext())
				++i;

			m_items = new PackItem[i];
			i=0;
			foreach(PackItem p in items)
				m_items[i++] = p;
		}
	}
}
