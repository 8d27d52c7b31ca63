/*
 * Hides its window whenever the isNextBonusGet preference holds any non-empty string, checking at
 * Start and on every frame. It can also start the map scene manager's store coroutine.
 */
using UnityEngine;

public class WindowAnimation : MonoBehaviour
{
    public RectTransform rect;

    private bool isNextBonusGet; //下次礼物是否领取的判断标识

    public void CloseThisWindow()
    {
        gameObject.SetActive(false);
    }

	void Start(){
		isNextBonusGet = PlayerPrefs.GetString("isNextBonusGet",string.Empty) != string.Empty ? true:false;
		if (isNextBonusGet) {
			CloseThisWindow ();
		}
	}
		
    void Update(){
		if (this.gameObject.activeSelf && PlayerPrefs.GetString("isNextBonusGet",string.Empty) != string.Empty) {
			CloseThisWindow ();
		}
	}

    public void OpenStoreWindow(){
        // Requires an active object named scene_manager_map with a GameMapSceneManager in the
        // loaded scene.
        StartCoroutine(GameObject.Find("scene_manager_map").GetComponent<GameMapSceneManager>().UpdateProductInfosAndEnterStore(null));
    }
}
