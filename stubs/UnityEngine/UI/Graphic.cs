// Stand-in for Unity engine: only the members this game calls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Nothing is drawn: graphics keep what they are given.
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
