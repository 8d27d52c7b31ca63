// Stand-in for Unity engine: only the members this game calls.

namespace UnityEngine
{
    public enum Space { World = 0 }
}
