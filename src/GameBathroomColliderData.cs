/*
 * Tags a bathroom collider with its BathroomColliderType, set in the inspector.
 */
using UnityEngine;

public class GameBathroomColliderData : MonoBehaviour
{
	public BathroomColliderType selfBathroomColliderType;

	private void Start()
	{

	}

	private void Update()
	{

	}
}
