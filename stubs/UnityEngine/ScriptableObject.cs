// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    /// <summary>A data asset.</summary>
    public class ScriptableObject : Object
    {
    }
}
