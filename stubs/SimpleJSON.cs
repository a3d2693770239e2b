// Stand-in for the SimpleJSON library (JSONNode, JSONClass, JSON.Parse) that Market.StorageSJSON
// uses, backed by Newtonsoft.Json: every node wraps a JToken, and parsing and writing are
// Newtonsoft's. Only the members the game calls are here.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	/// <summary>
	/// A node of a JSON tree. Nodes share the tokens they wrap, so a node read out of a tree and
	/// changed changes the tree. Strings convert to nodes and back.
	/// </summary>
	public class JSONNode
	{
		protected JToken m_token;

		internal JSONNode(JToken token)
		{
			m_token = token;
		}

		internal JToken Token { get { return m_token; } }

		/// <summary>
		/// Only objects (JSONClass) have keys; on any other node the get gives null and the set
		/// does nothing.
		/// </summary>
		public virtual JSONNode this[string key] {
			get { return null; }
			set { }
		}

		public virtual void Add(string key, JSONNode item) { }

		/// <summary>
		/// The text of a string, number or boolean value; empty for null, objects and arrays.
		/// </summary>
		public virtual string Value {
			get {
				if(m_token.Type == JTokenType.String)
					return (string)m_token;
				if(m_token is JValue && m_token.Type != JTokenType.Null)
					return m_token.ToString(Formatting.None);
				return string.Empty;
			}
		}

		/// <summary>
		/// The node written as compact JSON.
		/// </summary>
		public override string ToString()
		{
			return m_token.ToString(Formatting.None);
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? null : new JSONNode(new JValue(s));
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		/// <summary>
		/// Null and nodes compare by reference, so a missing key reads as == null.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !ReferenceEquals(a, b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal static JSONNode Wrap(JToken token)
		{
			if(token == null)
				return null;
			if(token is JObject)
				return new JSONClass((JObject)token);
			return new JSONNode(token);
		}
	}

	/// <summary>
	/// A JSON object: a missing key gives null, and Add or a set replaces a key already there.
	/// </summary>
	public class JSONClass : JSONNode
	{
		public JSONClass() : base(new JObject()) { }

		internal JSONClass(JObject obj) : base(obj) { }

		public override JSONNode this[string key] {
			get { return Wrap(((JObject)m_token)[key]); }
			set { ((JObject)m_token)[key] = value == null ? JValue.CreateNull() : value.Token; }
		}

		public override void Add(string key, JSONNode item)
		{
			this[key] = item;
		}
	}

	public static class JSON
	{
		/// <summary>
		/// Gives null for empty text; malformed JSON throws Newtonsoft's JsonReaderException.
		/// Strings that look like dates stay strings.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if(string.IsNullOrWhiteSpace(aJSON))
				return null;

			JsonTextReader reader = new JsonTextReader(new StringReader(aJSON));
			reader.DateParseHandling = DateParseHandling.None;
			return JSONNode.Wrap(JToken.ReadFrom(reader));
		}
	}
}
