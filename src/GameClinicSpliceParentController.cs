/*
 * Handles the splice game's close button. A press enlarges the button and enables a shield
 * collider over the scene. A release removes the shield, hides the splice game through the shared
 * clinic controller and restores the button's scale.
 */
using UnityEngine;

public class GameClinicSpliceParentController : MonoBehaviour {

	public GameObject mSpliceCloseButton;
	public GameObject mSpliceShieldObj;
	void Start () {
		UIEventListener.Get(mSpliceCloseButton).onPress = OnItemPressed;
	}

	private void OnItemPressed(GameObject pObj,bool pIsPress)
	{
		if (pIsPress) {
			mSpliceShieldObj.GetComponent<Collider>().enabled = true;
			mSpliceCloseButton.transform.localScale = Vector3.one * 1.1f;
		} else {
			mSpliceShieldObj.GetComponent<Collider>().enabled = false;
			GameClinicSceneManager.ClinicSharedController.ShowOrHideSpliceBoneGame(false);
			mSpliceCloseButton.transform.localScale = Vector3.one;
		}
	}
}
