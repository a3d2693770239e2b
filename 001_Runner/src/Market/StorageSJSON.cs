/*
 * Keeps market state as one SimpleJSON tree with Currencies and Products objects plus free
 * top-level keys, and loads or writes it as a file under Application.persistentDataPath. Awake
 * builds an empty tree, the Set methods copy string maps into it, the Get methods copy chosen keys
 * back out, and Read swaps in the file's tree while Save writes the whole tree.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System.IO;

namespace Market
{
	public class StorageSJSON : MonoBehaviour
	{
		[SerializeField] protected	string	m_filePath;	
		private JSONNode 	m_root;
		private JSONNode	m_products;
		private JSONNode	m_currencies;

		public virtual string FilePath	{ get { return m_filePath; } }

		void Awake()
		{
			Initialize();
		}
		
		/// <summary>
		/// Both child objects are attached to the root, so Set calls write into the tree that Save
		/// serializes.
		/// </summary>
		protected virtual void Initialize()
		{
			m_root			= InstanceRoot();
			m_currencies	= new JSONClass();
			m_products		= new JSONClass();

			m_root.Add("Currencies", m_currencies);
			m_root.Add("Products",	m_products);
		}

		public virtual void SetValue(string key, string value)
		{
			// An empty key is ignored, and nothing is written before a root exists.
			if(key.Length<=0) return;

			if(m_root!=null)
				m_root[key] = value;
		}
			
		public virtual string GetValue(string key)
		{
			if(key.Length<=0) return string.Empty;
			
			if(m_root!=null)
				return m_root[key];
			else
				return string.Empty;
		}

		public virtual void SetCurrency(string id, Dictionary<string, string> serialization)
		{
			JSONClass c = new JSONClass();

			foreach(KeyValuePair<string, string> serial in serialization)
				c.Add(serial.Key, serial.Value);
			
			m_currencies.Add(id, c);
		}

		/// <summary>
		/// The passed map serves only as a key list: each of its keys maps to the stored value, or
		/// to an empty string when the entry lacks it. Example: keys ID, Stock, Name with no stored
		/// Name give Name as empty. When the lookup for id compares equal to null, null is
		/// returned.
		/// </summary>
		public virtual Dictionary<string, string> GetCurrency(string id, Dictionary<string, string> serialization)
		{
			JSONNode c = m_currencies[id];
			
			if(c != null)
			{
				Dictionary<string, string> deserialization = new Dictionary<string, string>();
				
				foreach(KeyValuePair<string, string> serial in serialization)	
					if(c[serial.Key]!=null)
						deserialization.Add (serial.Key, c[serial.Key].Value);
					else
						deserialization.Add (serial.Key, string.Empty);
				
				return deserialization;
			}

			return null;
		}

		public virtual void SetProduct(string id, Dictionary<string, string> serialization)
		{
			JSONClass p = new JSONClass();

			foreach(KeyValuePair<string, string> serial in serialization)
				p.Add(serial.Key, serial.Value);

			m_products.Add(id, p);
		}
			
		/// <summary>
		/// Same key-list lookup as GetCurrency, on the Products object.
		/// </summary>
		public virtual Dictionary<string,string> GetProduct(string id, Dictionary<string, string> serialization)
		{
			JSONNode p = m_products[id];

			if(p != null)
			{
				Dictionary<string, string> deserialization = new Dictionary<string, string>();

				foreach(KeyValuePair<string, string> serial in serialization)	
					if(p[serial.Key]!=null)
						deserialization.Add (serial.Key, p[serial.Key].Value);
					else
						deserialization.Add (serial.Key, string.Empty);

				return deserialization;
			}
			
			return null;
		}


		
		protected virtual JSONNode InstanceRoot()
		{
			return new JSONClass();
		}
		
		protected virtual JSONNode InstanceRoot(string data)
		{
			return JSON.Parse(data);
		}

		
		/// <summary>
		/// Replaces the whole tree with the file's contents. If parsing gives null, the tree from
		/// before is kept and false is returned.
		/// </summary>
		public virtual bool Read(out string errorMsg)
		{
	
			string fPath = Path.Combine(Application.persistentDataPath, FilePath);

			if(!File.Exists(fPath))
			{ 
				errorMsg = "File does not exists";
				return false;
			}
			
			errorMsg = string.Empty;

			JSONNode root;
			using(StreamReader sr  = new StreamReader(fPath))
				root = JSON.Parse(sr.ReadToEnd());

			if(root==null)
			{
				errorMsg = "File is empty";
				return false;
			}

			// The two child references are rebound to the loaded tree so later Set calls and Save
			// act on it.
			m_root			= root;
			m_currencies 	= m_root["Currencies"];
			m_products 		= m_root["Products"];
		
			return true;
		}

		/// <summary>
		/// Returns true with an empty message whenever no exception is raised; the file is
		/// overwritten as a whole.
		/// </summary>
		public virtual bool Save(out string errorMsg)
		{

			errorMsg = string.Empty;

			string fPath = Path.Combine(Application.persistentDataPath, m_filePath);
			// The text is made before the file is opened, so a failure leaves the old file whole.
			string data = m_root.ToString();
			using(StreamWriter sw  = new StreamWriter(fPath))
				sw.Write(data);
		
			return true;
		}
	}
}
