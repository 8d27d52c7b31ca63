/*
 * Shows a row of gesture icons and keeps the visible ones packed left to right. Icons are matched
 * to gesture types by array index in a lazily built map. ResetShowedGestureTypes turns a chosen
 * set on and HideGestureIcon turns one off. Both then call ResetGestureIconPositions, which glides
 * each active icon to its slot with a one-second coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.SceneManagement;

public class GameGesturePanel : MonoBehaviour {
	public TallenorGestureType[] gestureTypes;
	public Transform[] gestureIconTranses;
	private Dictionary<TallenorGestureType, Transform> mGestureIconMaps;
	public float gestureIconSpacing = 110f;

	#region Functions
	/// <summary>
	/// All icons are hidden first, so a null or empty array leaves the panel blank without laying
	/// it out again; types with no mapped icon are skipped.
	/// </summary>
	public void ResetShowedGestureTypes(TallenorGestureType[] pGestureTypes) {
		foreach (Transform trans in gestureIconTranses) {
			trans.gameObject.SetActive(false);
		}

		if (pGestureTypes == null || pGestureTypes.Length <= 0) {
			return;
		}

		foreach (TallenorGestureType type in pGestureTypes) {
			if (GestureIconMaps.ContainsKey(type)) {
				GestureIconMaps[type].gameObject.SetActive(true);
			}
		}

		ResetGestureIconPositions();
	}

	public void HideGestureIcon(TallenorGestureType pGestureType) {
		if (!GestureIconMaps.ContainsKey(pGestureType)) {
			return;
		}

		// An icon that is already inactive needs no new layout, so the call returns early.
		if (!GestureIconMaps[pGestureType].gameObject.activeInHierarchy) {
			return;
		}

		GestureIconMaps[pGestureType].gameObject.SetActive(false);

		ResetGestureIconPositions();
	}
	#endregion

	#region Properties
	private Dictionary<TallenorGestureType, Transform> GestureIconMaps {
		get {
			if (mGestureIconMaps == null) {
				// Entries are paired by index up to the length of the shorter array;
				// Dictionary.Add throws if gestureTypes lists the same type twice.
				int tMapCount = gestureTypes.Length < gestureIconTranses.Length ? gestureTypes.Length : gestureIconTranses.Length;
				mGestureIconMaps = new Dictionary<TallenorGestureType, Transform>(tMapCount);
				for (int i = 0; i < tMapCount; i ++) {
					mGestureIconMaps.Add(gestureTypes[i], gestureIconTranses[i]);
				}
			}

			return mGestureIconMaps;
		}
	}
	#endregion

	#region Logic functions
	private void ResetGestureIconPositions() {
		// Stopping running moves first keeps an older glide from pulling an icon toward its
		// previous slot.
		StopAllCoroutines();
		Vector3 tCurrentPosition = Vector3.zero;
		// Slots follow array order, not the order types were requested: with three active icons
		// and 110 spacing they land at x 0, 110 and 220.
		foreach (Transform trans in gestureIconTranses) {
			if (trans.gameObject.activeInHierarchy) {
				StartCoroutine(MoveGestureIcon(trans, tCurrentPosition));
				tCurrentPosition.x += gestureIconSpacing;
			}
		}
	}

	private IEnumerator MoveGestureIcon(Transform pGestureIconTrans, Vector3 pPos) {
		float tDuration = 1f;
		float tTime = 0f;
		while (tTime < tDuration && pGestureIconTrans.localPosition != pPos) {
			yield return new WaitForEndOfFrame();
			tTime += Time.deltaTime;

			// The lerp fraction grows from 0 to 1 over the second, so each frame covers a larger
			// share of the remaining distance; the line after the loop snaps the icon to its exact
			// slot.
			pGestureIconTrans.localPosition = Vector3.Lerp(pGestureIconTrans.localPosition, pPos, tTime / tDuration);
		}
		pGestureIconTrans.localPosition = pPos;
	}
	#endregion
}
