// Stand-in for NGUI: only the members this game calls.
using UnityEngine;

/// Plays a click sound on its button; the game only switches it on and off, and nothing is heard here.
public class UIPlaySound : MonoBehaviour
{
}
