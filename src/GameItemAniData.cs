/*
 * Groups a game object, its animation name list and a position into one value.
 */
using UnityEngine;

public class GameItemAniData {
	public GameObject mItem;
	public string[] mItemAnis;
	public Vector3 mItemPos;

	public GameItemAniData(GameObject pItem, string[] pItemAnis, Vector3 pItemPos) {
		mItem = pItem;
		mItemAnis = pItemAnis;
		mItemPos = pItemPos;
	}
}
