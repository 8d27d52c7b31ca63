// Stand-in for Unity engine: only the members this game calls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Nothing is laid out: the settings are kept.
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; } = Vector2.zero;
    }

    public class CanvasScaler : UIBehaviour
    {
    }

    // Nothing scrolls by itself: velocity is what the host sets, until StopMovement.
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }

        public void StopMovement() { velocity = Vector2.zero; }
    }
}
