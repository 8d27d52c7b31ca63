/*
 * Wires the close button so that a click hides the bug-killing objects through the clinic scene
 * manager.
 */
using UnityEngine;

public class GameClinicMagnifierPlateParent : MonoBehaviour
{
    public GameObject targetCloseButton;

    private void Start()
    {
        UIEventListener.Get(targetCloseButton).onClick = OnItemClick;
    }

    private void OnItemClick(GameObject pObj)
    {
        GameClinicSceneManager.ClinicSharedController.ShowOrHideKillBugGameObj(false);
    }

}
