// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
