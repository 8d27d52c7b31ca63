/*
 * Holds a JSON object as a string-keyed dictionary of child nodes and implements the JSONNode
 * operations over it. Reading a missing key returns a JSONLazyCreator bound to this object and key
 * instead of null. Key writes and Add replace an existing entry and turn a null node into
 * JSONNull. Integer access, index removal and the indexed setter follow the dictionary's
 * enumeration order. Both ToString forms and Serialize walk the same entries; Serialize writes a
 * byte, the count, and then each key followed by its node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Umeng
{
	public class JSONObject : JSONNode, IEnumerable
	{
		private  Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNodeType Tag
		{
			get
			{
				return JSONNodeType.Object;
			}
		}

		public override bool IsObject
		{
			get
			{
				return true;
			}
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				if (this.m_Dict.ContainsKey(aKey))
				{
					return this.m_Dict[aKey];
				}
				// This read adds no entry to the dictionary.
				return new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (value == null)
				{
					value = new JSONNull();
				}
				if (this.m_Dict.ContainsKey(aKey))
				{
					this.m_Dict[aKey] = value;
				}
				else
				{
					this.m_Dict.Add(aKey, value);
				}
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				// An out-of-range index returns null, unlike a missing key, which yields a lazy
				// creator.
				if (aIndex < 0 || aIndex >= this.m_Dict.Count)
				{
					return null;
				}
				return this.m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (value == null)
				{
					value = new JSONNull();
				}
				if (aIndex < 0 || aIndex >= this.m_Dict.Count)
				{
					return;
				}
				string key = this.m_Dict.ElementAt(aIndex).Key;
				this.m_Dict[key] = value;
			}
		}

		public override int Count
		{
			get
			{
				return this.m_Dict.Count;
			}
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (aItem == null)
			{
				aItem = new JSONNull();
			}
			if (!string.IsNullOrEmpty(aKey))
			{
				if (this.m_Dict.ContainsKey(aKey))
				{
					this.m_Dict[aKey] = aItem;
				}
				else
				{
					this.m_Dict.Add(aKey, aItem);
				}
			}
			else
			{
				// A null or empty key gets a fresh Guid string, so every such Add appends a new
				// entry rather than replacing one.
				this.m_Dict.Add(Guid.NewGuid().ToString(), aItem);
			}
		}

		public override JSONNode Remove(string aKey)
		{
			if (!this.m_Dict.ContainsKey(aKey))
			{
				return null;
			}
			JSONNode result = this.m_Dict[aKey];
			this.m_Dict.Remove(aKey);
			return result;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= this.m_Dict.Count)
			{
				return null;
			}
			KeyValuePair<string, JSONNode> keyValuePair = this.m_Dict.ElementAt(aIndex);
			this.m_Dict.Remove(keyValuePair.Key);
			return keyValuePair.Value;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			JSONNode result;
			try
			{
				// First throws when no value matches, and the catch turns that into null; only the
				// first entry whose value compares == to aNode is removed.
				KeyValuePair<string, JSONNode> keyValuePair = (from k in this.m_Dict
				where k.Value == aNode
				select k).First<KeyValuePair<string, JSONNode>>();
				this.m_Dict.Remove(keyValuePair.Key);
                result = aNode;
			}
			catch
			{
				result = null;
			}
			return result;
		}

		public override IEnumerable<JSONNode> Children
		{
			get
			{
				// Values are yielded lazily in dictionary order, so changing this object during
				// iteration makes the enumerator throw.
				using (Dictionary<string, JSONNode>.Enumerator enumerator = this.m_Dict.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						yield return enumerator.Current.Value;
					}
				}
				yield break;
			}
		}

		/// <summary>
		/// Yields KeyValuePair entries rather than bare nodes, so a foreach over the object sees
		/// the keys too.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			using (Dictionary<string, JSONNode>.Enumerator enumerator = this.m_Dict.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					yield return enumerator.Current;
				}
			}
			yield break;
		}

		public override string ToString()
		{
			string text = "{";
			using (Dictionary<string, JSONNode>.Enumerator enumerator = this.m_Dict.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, JSONNode> keyValuePair = enumerator.Current;
					// Before the first pair the text is only the opening brace, so the separator
					// starts with the second pair.
					if (text.Length > 2)
					{
						text += ", ";
					}
					text = string.Concat(new string[]
					{
						text,
						"\"",
						JSONNode.Escape(keyValuePair.Key),
						"\":",
						keyValuePair.Value.ToString()
					});
				}
			}
			text += "}";
			return text;
		}

		internal override string ToString(string aIndent, string aPrefix)
		{
			string text = "{ ";
			using (Dictionary<string, JSONNode>.Enumerator enumerator = this.m_Dict.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, JSONNode> keyValuePair = enumerator.Current;
					// The text starts as "{ ", two characters long, so the comma appears only once
					// a pair has been written.
					if (text.Length > 3)
					{
						text += ", ";
					}
					text = string.Concat(new string[]
					{
						text,
						"\n",
						aPrefix,
						aIndent,
						"\"",
						JSONNode.Escape(keyValuePair.Key),
						"\" : "
					});
					// Each nested value gets the prefix extended by one indent, so deeper levels
					// get more leading whitespace.
					text += keyValuePair.Value.ToString(aIndent, aPrefix + aIndent);
				}
			}
			text = text + "\n" + aPrefix + "}";
			return text;
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)2);
			aWriter.Write(this.m_Dict.Count);
			foreach (string str in this.m_Dict.Keys)
			{
				// Keys use BinaryWriter's length-prefixed string form.
				aWriter.Write(str);
				this.m_Dict[str].Serialize(aWriter);
			}
		}
	}
}
