// Stand-in for Umeng SDK: only the members this game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TabTale.Plugins.PSDK;

namespace Umeng
{
    /// <summary>
    /// Base of the Umeng JSON tree. Objects are the game's own src/Umeng/JSONObject; arrays,
    /// strings, numbers and booleans are the small nodes in JSONValues.cs.
    /// Binary layout of Serialize: a tag byte (0 null, 1 array, 2 object, 3 string, 5 number,
    /// 6 boolean) then the value: count and items, count and key/value pairs, string, double, bool.
    /// </summary>
    public abstract class JSONNode
    {
        static Type sObjectType;

        public abstract JSONNodeType Tag { get; }

        public virtual bool IsObject
        {
            get { return false; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual IEnumerable<JSONNode> Children
        {
            get { return Enumerable.Empty<JSONNode>(); }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return null;
        }

        internal virtual string ToString(string aIndent, string aPrefix)
        {
            return ToString();
        }

        public abstract void Serialize(BinaryWriter aWriter);

        public static string Escape(string aText)
        {
            var sb = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>Null when the text is not valid JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            object value;
            try
            {
                value = Json.Parse(aJSON);
            }
            catch (Exception)
            {
                return null;
            }
            return FromValue(value);
        }

        static JSONNode FromValue(object value)
        {
            var dict = value as Dictionary<string, object>;
            if (dict != null)
            {
                JSONNode obj = NewObject();
                foreach (KeyValuePair<string, object> pair in dict)
                    obj.Add(pair.Key, FromValue(pair.Value));
                return obj;
            }
            var list = value as List<object>;
            if (list != null)
            {
                var array = new JSONArray();
                foreach (object item in list)
                    array.Add(null, FromValue(item));
                return array;
            }
            if (value is string)
                return new JSONString((string)value);
            if (value is bool)
                return new JSONBool((bool)value);
            if (value is long)
                return new JSONNumber((long)value);
            if (value is double)
                return new JSONNumber((double)value);
            return new JSONNull();
        }

        // The object node is the game's Umeng.JSONObject, which this library cannot name.
        static JSONNode NewObject()
        {
            if (sObjectType == null)
            {
                sObjectType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType("Umeng.JSONObject"))
                    .First(t => t != null && t.IsSubclassOf(typeof(JSONNode)));
            }
            return (JSONNode)Activator.CreateInstance(sObjectType);
        }
    }
}
