// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    // Art is not drawn: a mesh is a named placeholder.
    public class Mesh : Object
    {
        public Mesh() { }
    }
}
