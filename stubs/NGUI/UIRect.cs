// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// Base of everything NGUI draws: widgets and panels both carry an alpha.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
