// Stand-in for Umeng SDK: only the members this game calls.
namespace Umeng
{
    public enum JSONNodeType
    {
        Array,
        Object,
        String,
        Number,
        NullValue,
        Boolean,
        None
    }
}
