// Stand-in for Umeng SDK: only the members this game calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Umeng
{
    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag
        {
            get { return JSONNodeType.NullValue; }
        }

        public override string ToString()
        {
            return "null";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)0);
        }
    }

    /// <summary>What a missing key of an object reads as: no value yet.</summary>
    public class JSONLazyCreator : JSONNode
    {
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
        }

        public override JSONNodeType Tag
        {
            get { return JSONNodeType.None; }
        }

        public override string ToString()
        {
            return "";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)0);
        }
    }

    internal class JSONArray : JSONNode
    {
        List<JSONNode> mList = new List<JSONNode>();

        public override JSONNodeType Tag
        {
            get { return JSONNodeType.Array; }
        }

        public override int Count
        {
            get { return mList.Count; }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < mList.Count ? mList[aIndex] : null; }
            set
            {
                if (aIndex >= 0 && aIndex < mList.Count)
                    mList[aIndex] = value ?? new JSONNull();
            }
        }

        public override IEnumerable<JSONNode> Children
        {
            get { return mList; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            mList.Add(aItem ?? new JSONNull());
        }

        public override string ToString()
        {
            return "[" + string.Join(", ", mList.Select(n => n.ToString()).ToArray()) + "]";
        }

        internal override string ToString(string aIndent, string aPrefix)
        {
            string inner = string.Join(", ", mList.Select(n => "\n" + aPrefix + aIndent + n.ToString(aIndent, aPrefix + aIndent)).ToArray());
            return "[ " + inner + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)1);
            aWriter.Write(mList.Count);
            foreach (JSONNode node in mList)
                node.Serialize(aWriter);
        }
    }

    internal class JSONString : JSONNode
    {
        string mValue;

        public JSONString(string aValue)
        {
            mValue = aValue;
        }

        public override JSONNodeType Tag
        {
            get { return JSONNodeType.String; }
        }

        public override string ToString()
        {
            return "\"" + Escape(mValue) + "\"";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)3);
            aWriter.Write(mValue);
        }
    }

    internal class JSONNumber : JSONNode
    {
        double mValue;

        public JSONNumber(double aValue)
        {
            mValue = aValue;
        }

        public override JSONNodeType Tag
        {
            get { return JSONNodeType.Number; }
        }

        public override string ToString()
        {
            return mValue.ToString("R", CultureInfo.InvariantCulture);
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)5);
            aWriter.Write(mValue);
        }
    }

    internal class JSONBool : JSONNode
    {
        bool mValue;

        public JSONBool(bool aValue)
        {
            mValue = aValue;
        }

        public override JSONNodeType Tag
        {
            get { return JSONNodeType.Boolean; }
        }

        public override string ToString()
        {
            return mValue ? "true" : "false";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)6);
            aWriter.Write(mValue);
        }
    }
}
