// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// Drags a panel's content; the game only switches it off while a SpringPanel moves the panel.
public class UIScrollView : MonoBehaviour
{
}
