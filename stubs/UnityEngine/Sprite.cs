// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    // Art is not drawn: a sprite is a named placeholder.
    public class Sprite : Object
    {
        internal Sprite() { }
    }
}
