// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    /// <summary>A handle to a Java object; the game only names the type (PSDK files).</summary>
    public class AndroidJavaObject
    {
    }
}
