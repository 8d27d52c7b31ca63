// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem sCurrent;

        // The one set by the host, else the first active and enabled one in the scene.
        public static EventSystem current
        {
            get
            {
                if (sCurrent != null && sCurrent.isActiveAndEnabled) return sCurrent;
                foreach (EventSystem e in Object.FindObjectsOfType<EventSystem>())
                {
                    if (e != null && e.isActiveAndEnabled) return e;
                }
                return null;
            }
            set { sCurrent = value; }
        }

        public int pixelDragThreshold { get; set; } = 10;
    }
}
