/*
 * Shows hints by blinking tooltip objects and arrows, and by moving a finger sprite found by the
 * name "FingerTip". ShowOrStopTips either starts the blink coroutine or hides everything and stops
 * the finger. The mIsShow flag is shared: clearing it ends the blink loop, and IsTipShowing
 * reports it. The finger coroutines are started by name, so StopFingerTip can stop them with
 * StopCoroutine.
 */
using UnityEngine;
using System.Collections;

public class GameClinicTipController : MonoBehaviour
{
		public GameObject[] targetToolTips;
		public GameObject[] targetArrows;
		public Vector3 initArrowsPos;
		private bool mIsShow = false;
		private int mEffectNum = 0;
		private GameObject fingerObj;

		void Start ()
		{
		
		// Lookup by name means the scene must contain an object called "FingerTip" before any
		// finger method runs.
		fingerObj = GameObject.Find("FingerTip");

		}
	
		public void ShowOrStopTips (bool pIsShow)
		{
				if (pIsShow) {
						StartCoroutine (ShowTipEffect ());
				} else {
			// Hiding here also cancels any finger animation in progress.
			StopFingerTip();
						mIsShow = false;
						if (targetToolTips.Length > 0) {
								for (int i = 0; i < targetToolTips.Length; i++) {
										targetToolTips [i].SetActive (false);
								}
						}
						for (int i = 0; i < targetArrows.Length; i++) {
								if (targetArrows [i] != null) {
										targetArrows [i].SetActive (false);
								}
						}
				}
		}

		public bool IsTipShowing {
				get {
						return mIsShow;
				}
		}
	
		private IEnumerator ShowTipEffect ()
		{
				// The flag and counter are reset, and the loop waits one frame before it starts.
				mIsShow = false;
				mEffectNum = 0;
				float tTime = Time.time;
				bool tActive = false;
				yield return new WaitForEndOfFrame ();
				mIsShow = true;
				if (targetArrows != null) {
						for (int i = 0; i < targetArrows.Length; i++) {
								if (targetArrows [i] != null) {
										targetArrows [i].SetActive (true);
										targetArrows [i].transform.localPosition = initArrowsPos;
								}
						}
				}
				while (mIsShow) {
						// Toggles every 0.25 s. Because tActive starts false, the seven toggles
						// run hidden, shown, hidden, shown, hidden, shown, hidden, so the tooltips
						// end hidden after about 1.5 s.
						if (tTime < Time.time) {
								tTime = Time.time + 0.25f;
								if (targetToolTips.Length > 0) {
										for (int i = 0; i < targetToolTips.Length; i++) {
												targetToolTips [i].SetActive (tActive);
										}
								}
								mEffectNum++;
								tActive = !tActive;
								// On the seventh toggle, the arrows are hidden as well and the
								// loop exits.
								if (mEffectNum == 7) {
										mIsShow = false;
										for (int i = 0; i < targetArrows.Length; i++) {
												if (targetArrows [i] != null) {
														targetArrows [i].SetActive (false);
												}
										}
								}					
						}
						yield return new WaitForEndOfFrame ();
				}
				yield break;
		}
		
		
	
		public void StartFingerTip(Vector3 pos) {
		// The string form is needed so that StopFingerTip can stop it by name.
		StartCoroutine("FingerTip",pos);
		}
		
		private IEnumerator FingerTip(Vector3 pos) {
			// Runs two passes, each with a 0.8 s move followed by a 1.3 s wait.
			int i = 2;
			fingerObj.GetComponentInChildren<UITexture>().enabled = true;
			while(i>0) {
			// first position
			fingerObj.transform.position = pos - new Vector3(0.2f, 0.05f, 0f);
			if (GameMainController.SharedController.CurSceneId == GameSceneId.Clinic) {
				if (targetToolTips.Length > 0) {
						// A single tooltip is the finger's target. With several tooltips, the
						// finger moves to the scene's "Anchor (Center)" object instead.
						if (targetToolTips.Length == 1) {
							iTween.MoveTo(fingerObj,iTween.Hash("position",targetToolTips[0].transform.position,"islocal",false,
															 "time",0.8f,"easetype",iTween.EaseType.easeInSine));
						} else {
							iTween.MoveTo(fingerObj,iTween.Hash("position",GameObject.Find("Anchor (Center)").transform.position,"islocal",false,
															 "time",0.8f,"easetype",iTween.EaseType.easeInSine));
						}
				}
			}else {
				// Outside the clinic, the target is local: 50 units to the left of the arrows'
				// start.
				iTween.MoveTo(fingerObj,iTween.Hash("position",initArrowsPos + new Vector3(-50,0,0),"islocal",true,
					"time",0.8f,"easetype",iTween.EaseType.easeInSine));
			}
				yield return new WaitForSeconds(1.3f);
				i--;
			}
			fingerObj.GetComponentInChildren<UITexture>().enabled = false;
			yield break;
		}
		
		public void StartOnceFingerTip(Vector3 pos) {
			StartCoroutine("OnceFingerTip",pos);
		}
		private IEnumerator OnceFingerTip(Vector3 pos) {
			fingerObj.GetComponentInChildren<UITexture>().enabled = true;
			fingerObj.transform.position = pos - new Vector3(0.2f, 0.05f, 0f);
		
			iTween.MoveTo(fingerObj,iTween.Hash("position",GameObject.Find("Anchor (Center)").transform.position,"islocal",false,
				"time",0.8f,"easetype",iTween.EaseType.easeInSine));
			yield return new WaitForSeconds(1.0f);
			fingerObj.GetComponentInChildren<UITexture>().enabled = false;
			// Hides the tooltips and arrows too, once the single sweep has played.
			ShowOrStopTips(false);
			yield break;
		}
		
		public void StopFingerTip() {
		fingerObj.GetComponentInChildren<UITexture>().enabled = false;
		// Removing the iTween component halts any move that is still running.
		if(fingerObj.GetComponent<iTween>() != null) {
			Destroy(fingerObj.GetComponent<iTween>());
		}
		StopCoroutine("FingerTip");
		StopCoroutine("OnceFingerTip");
		}
}
