/*
 * Reports app pauses, resumes and quits to Umeng Analytics and keeps its GameObject alive across
 * scene loads.
 */
using UnityEngine;
using Umeng;

/// <summary>
/// 友盟生命周期回调，用于统计暂停、恢复和退出情况
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour {

    private void Awake()
    {
        DontDestroyOnLoad(gameObject.transform.gameObject);
    }

    void OnApplicationPause(bool isPause){
		if (isPause) {
			Analytics.onPause ();
		} else {
			Analytics.onResume ();
		}
	}

	void OnApplicationQuit(){
		Analytics.onKillProcess ();
	}
}
