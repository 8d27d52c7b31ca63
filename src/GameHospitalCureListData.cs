/*
 * Drives a hospital cure checklist: a progress bar with a percent label, one finish marker per
 * clinic tool, and a pop-up list over a grey backdrop. Progress changes are tweened through
 * TweenSliderValue, and a finished tool pops in its matching marker. ShowOrHideCureList scales the
 * list in or out, and IsCheckListShow stays true until the hide animation ends.
 */
using UnityEngine;

public class GameHospitalCureListData : MonoBehaviour {
	public UISlider targetProgressSlider;
	public UILabel targetProgressLabel;
	public GameObject thermometerFinishObj;
	public GameObject syringFihishObj;
	public GameObject heartFihishObj;
	public GameObject medicineFihishObj;
	public GameObject clipFihishObj;
	public GameObject sprayFihishObj;
	public GameObject xrayFihishObj;
	public GameObject magnifierFihishObj;
	public GameObject grayBgObj;
	public GameObject targetListParentObj;
	private bool isCheckListShow;

	void Start () {
		grayBgObj.SetActive(false);
		targetProgressSlider.value = 0;
		// With the slider at 0 this shows "0%".
		targetProgressLabel.text = string.Format("{0}{1}",targetProgressSlider.value , "%");
		// The list starts at a hundredth of its size so the first show can scale it up.
		targetListParentObj.transform.localScale = Vector3.one * 0.01f;
		targetListParentObj.SetActive(false);
	}

	public void SetCureProgressValue(float pSliderValue) {
		// iTween calls TweenSliderValue by name on every step, moving from the current value to
		// the target over 0.3 seconds.
		iTween.ValueTo(gameObject,iTween.Hash("from", targetProgressSlider.value, "to", pSliderValue, "time", 0.3f,
				"onupdate", "TweenSliderValue"));
	}

	private void TweenSliderValue(float pValue) {
		targetProgressSlider.value = pValue;
		// Values are a 0 to 1 fraction truncated to a whole percent: 0.456 shows "45%".
		int percent = (int)(pValue * 100);
		targetProgressLabel.text = string.Format("{0:}{1}", percent, "%");
	}

	public void ActiveCureStepFinishedObj(GameUIDragDropItem pType) {
		// Each clinic tool id reveals its own marker, growing it from a hundredth of its size; any
		// other id changes nothing.
		switch(pType.mItemId) {
		case GameItemId.Clinic_Thermometer:
			thermometerFinishObj.SetActive(true);
			iTween.ScaleFrom(thermometerFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		case GameItemId.Clinic_Syringes:
			syringFihishObj.SetActive(true);
			iTween.ScaleFrom(syringFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		case GameItemId.Clinic_Heartbeat:
			heartFihishObj.SetActive(true);
			iTween.ScaleFrom(heartFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		case GameItemId.Clinic_Medication:
			medicineFihishObj.SetActive(true);
			iTween.ScaleFrom(medicineFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		case GameItemId.Clinic_Clips:
			clipFihishObj.SetActive(true);
			iTween.ScaleFrom(clipFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		case GameItemId.Clinic_DrugSpray:
			sprayFihishObj.SetActive(true);
			iTween.ScaleFrom(sprayFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutQuad));
			break;
		case GameItemId.Clinic_Magnifier:
			magnifierFihishObj.SetActive(true);
			iTween.ScaleFrom(magnifierFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		case GameItemId.Clinic_XrayMachine:
			xrayFihishObj.SetActive(true);
			iTween.ScaleFrom(xrayFihishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
			break;
		}
	}

	public void ShowOrHideCureList(bool pIsShow) {
		// The backdrop switches at once, while the list itself animates.
		grayBgObj.SetActive(pIsShow);
		if (pIsShow) {
			isCheckListShow = true;
			targetListParentObj.SetActive(pIsShow);
			iTween.ScaleTo(targetListParentObj, iTween.Hash("scale",Vector3.one, "time", 0.5f,"easetype", iTween.EaseType.easeOutBack));
		} else {
			// The list is deactivated, and the flag cleared, only by SetCureLisetActive once the
			// shrink completes.
			iTween.ScaleTo(targetListParentObj, iTween.Hash("scale",Vector3.one* 0.01f, "time", 0.5f,"easetype", iTween.EaseType.easeInBack
			                                                ,"oncomplete", "SetCureLisetActive", "oncompletetarget", this.gameObject));
		}
	}

	private void SetCureLisetActive() {
		targetListParentObj.SetActive(false);
		isCheckListShow = false;
	}

	public bool IsCheckListShow {
		get { return isCheckListShow; }
	}
	


}
