// Stand-in for Boomlagoon JSON: only the members this game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;

namespace Boomlagoon.JSON
{
    /// <summary>One JSON value; the member matching Type holds it (a boolean only has its Type).</summary>
    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public JSONObject Obj { get; private set; }
        public JSONArray Array { get; private set; }

        internal static JSONValue From(object value)
        {
            var dict = value as Dictionary<string, object>;
            if (dict != null)
                return new JSONValue { Type = JSONValueType.Object, Obj = new JSONObject(dict) };
            var list = value as List<object>;
            if (list != null)
                return new JSONValue { Type = JSONValueType.Array, Array = new JSONArray(list) };
            if (value is string)
                return new JSONValue { Type = JSONValueType.String, Str = (string)value };
            if (value is bool)
                return new JSONValue { Type = JSONValueType.Boolean };
            if (value is long || value is double)
                return new JSONValue { Type = JSONValueType.Number, Number = Convert.ToDouble(value) };
            return new JSONValue { Type = JSONValueType.Null };
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        List<JSONValue> mValues = new List<JSONValue>();

        internal JSONArray(List<object> list)
        {
            foreach (object item in list)
                mValues.Add(JSONValue.From(item));
        }

        public int Length
        {
            get { return mValues.Count; }
        }

        public JSONValue this[int index]
        {
            get { return mValues[index]; }
        }

        public IEnumerator<JSONValue> GetEnumerator()
        {
            return mValues.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A parsed JSON object. ContainsKey, GetValue and GetArray are what the game's
    /// TallenorAdHelper reads it with; a missing key (or, for GetArray, not an array) gives null.
    /// </summary>
    public class JSONObject
    {
        Dictionary<string, JSONValue> mValues = new Dictionary<string, JSONValue>();

        internal JSONObject(Dictionary<string, object> dict)
        {
            foreach (KeyValuePair<string, object> pair in dict)
                mValues[pair.Key] = JSONValue.From(pair.Value);
        }

        /// <summary>Null when the text is not valid JSON or not a JSON object.</summary>
        public static JSONObject Parse(string jsonString)
        {
            object value;
            try
            {
                value = Json.Parse(jsonString);
            }
            catch (Exception)
            {
                return null;
            }
            var dict = value as Dictionary<string, object>;
            return dict == null ? null : new JSONObject(dict);
        }

        public bool ContainsKey(string key)
        {
            return mValues.ContainsKey(key);
        }

        public JSONValue GetValue(string key)
        {
            JSONValue value;
            return mValues.TryGetValue(key, out value) ? value : null;
        }

        public JSONArray GetArray(string key)
        {
            JSONValue value = GetValue(key);
            return value != null && value.Type == JSONValueType.Array ? value.Array : null;
        }
    }
}
