/*
 * Six JSON value kinds, implicitly numbered zero to five from String.
 */
namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
