/*
 * Component with an empty Start and no other behavior.
 */
using UnityEngine;

public class GameClinicData : MonoBehaviour
{
	private void Start ()
	{
	}
}
