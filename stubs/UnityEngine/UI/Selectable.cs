// Stand-in for Unity engine: only the members this game calls.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    // The player's click is played by invoking onClick.
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // A copy made by Instantiate starts with an event of its own and no listeners, as
        // listeners added from code are not copied in Unity.
        [System.NonSerialized]
        private ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return mOnClick; }
            set { mOnClick = value; }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
