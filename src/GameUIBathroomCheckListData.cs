/*
 * Manages the bathroom checklist popup: a progress bar with a percent label, a finish mark for
 * each washing step, and a dimming backdrop behind the list. Start sets the bar to zero and
 * shrinks and hides the list. ShowOrHideCureList either grows the list back and fades in the
 * backdrop, or shrinks it and, through iTween's oncomplete callback, calls SetCureLisetActive to
 * deactivate the list and fade the backdrop out. SetCureProgressValue animates the bar through
 * TweenSliderValue, which iTween calls by name on each update. The backdrop is instantiated once
 * and reused on later shows.
 */
using UnityEngine;

/// <summary>
/// 洗浴环节的检测列表的数据.
/// </summary>
public class GameUIBathroomCheckListData : MonoBehaviour
{
    /// <summary>
    /// The target progress slider.
    /// </summary>
    public UISlider      targetProgressSlider;
    public UILabel       targetProgressLabel;

    public GameObject brushFinishObj;   // 刷牙的完成标识.
    public GameObject spongFinishObj;   // 洗脸的完成标识.
    public GameObject showerFinishObj;  // 洗澡的完成标识.
    public GameObject towelFinishObj;      // 毛巾的完成标识.
    public GameObject perfumeFinishObj; // 必备的完成标识.

    public GameObject   targetListParentObj;
    public  GameObject  grayPerfab;       // 灰度背景.
    private GameObject  grayTexture;

    private bool isCheckListShow;
    public  bool IsCheckListShow
    {
        get
        {
            return this.isCheckListShow;
        }
    }

    // Use this for initialization
    void Start ()
    {

        // 0. 初始化检测列表的进度条.
        targetProgressSlider.value = 0;
        // The slider was just set to 0, so the label reads "0%".
        targetProgressLabel.text = string.Format("{0}{1}", targetProgressSlider.value, "%");

        // 1. 初始化检测列表.
        targetListParentObj.transform.localScale = Vector3.one * 0.01f;
        // Scale 0.01 is the starting size that ShowOrHideCureList grows the list from to full
        // scale.
        targetListParentObj.SetActive(false);

    }

    /// <summary>
    /// 设置检测列表的进度.
    /// </summary>
    public void SetCureProgressValue(float pSliderValue)
    {
        
        // Starting from the current value makes successive calls tween smoothly, for example from
        // 0.4 to 0.6, instead of restarting at 0.
        float tFromVaue = targetProgressSlider.value;

        // "onupdate" names the method that iTween calls with each interpolated value over 0.3 s.
        // If TweenSliderValue is renamed, the bar silently stops moving.
        iTween.ValueTo(this.gameObject, iTween.Hash("from",  tFromVaue,
                                                    "to",    pSliderValue,
                                                    "time",  0.3f,
                                                    "onupdate",  "TweenSliderValue"
                                                    )); 
    }

    /// <summary>
    /// 动态设置slider的value
    /// </summary>
    /// <param name="pValue">P value.</param>
    private void TweenSliderValue(float pValue)
    {
        targetProgressSlider.value = pValue;

        // Converts the 0–1 slider value to a whole percent by truncation; for example, 0.456
        // becomes 45.
        int tPercentRate = (int)(pValue * 100);
        targetProgressLabel.text = string.Format("{0:}{1}", tPercentRate, "%");
    }

    /// <summary>
    /// 激活装备环节完成标识对象.
    /// </summary>
    public void ActiveCureStepFinishedObj(GameUIDragDropItem pType)
    {
        // An id not listed here leaves every finish mark unchanged.
        switch (pType.mItemId)
        {
            case GameItemId.Bathroom_Brush:         // 刷牙.

                brushFinishObj.SetActive(true);
                // ScaleFrom starts the mark at 0.01 scale and pops it back to its current scale
                // with an overshoot.
                iTween.ScaleFrom(brushFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

                break;
            case GameItemId.Bathroom_Sponge:        // 擦脸.

                spongFinishObj.SetActive(true);
                iTween.ScaleFrom(spongFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

                break;
            case GameItemId.Bathroom_Showers:       // 洗澡.

                showerFinishObj.SetActive(true);
                iTween.ScaleFrom(showerFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

                break;
            case GameItemId.Bathroom_Tower:         // 毛巾.

                towelFinishObj.SetActive(true);
                iTween.ScaleFrom(towelFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

                break;
            case GameItemId.Bathroom_Perfume:       // 香水.

                perfumeFinishObj.SetActive(true);
                iTween.ScaleFrom(perfumeFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 展示与隐藏治疗需求的列表.
    /// </summary>
    /// <param name="pIsShow">If set to <c>true</c> p is show.</param>
    public void ShowOrHideCureList(bool pIsShow)
    {
        if (pIsShow)
        {
            // The flag is set at once when showing, but on hiding it is cleared only after the
            // shrink finishes, in SetCureLisetActive.
            this.isCheckListShow = true;

            targetListParentObj.SetActive(true);
            iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

            // 生成背景光.
            if (grayTexture == null)
            {
                // The first show creates the backdrop with a 0.3 s fade. Later shows reuse it with
                // a 1.0 s fade.
                GenreteGrayTexture();
            }
            else
            {
                grayTexture.GetComponent<RenreRia.GlobalCommon.TallenorUIScreenMask>().StartFadeMask(new Color(0f, 0f, 0f, 0.5f), 1.0f);

                // The hide turned the collider off; turning it back on lets the backdrop catch
                // touches behind the list again.
                grayTexture.GetComponent<BoxCollider>().enabled = true;
            }
            
        }
        else
        {

            // Deactivation waits for the oncomplete callback, so the list stays visible during the
            // 0.5 s shrink and isCheckListShow stays true until then.
            iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "SetCureLisetActive", "oncompletetarget", this.gameObject));
        }
  
    }

    /// <summary>
    /// Genretes the gray texture.
    /// </summary>
    private void GenreteGrayTexture()
    {
        grayTexture = Instantiate(grayPerfab);
        // The enabled collider catches touches on the dimmed area.
        grayTexture.GetComponent<BoxCollider>().enabled = true;
        grayTexture.layer = LayerMask.NameToLayer("UI");
        // The backdrop becomes a sibling of the list at the local origin. Its depth of -1 places
        // it beneath widgets of higher depth.
        grayTexture.transform.parent = targetListParentObj.transform.parent;
        grayTexture.GetComponent<UITexture>().depth = -1;
        grayTexture.transform.localPosition = Vector3.zero;

        grayTexture.GetComponent<RenreRia.GlobalCommon.TallenorUIScreenMask>().StartFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
    }

    /// <summary>
    /// 设置治疗列表的删除.
    /// </summary>
    private void SetCureLisetActive()
    {
        // iTween calls this by name through oncomplete, so the name must match the string in
        // ShowOrHideCureList.
        targetListParentObj.SetActive(false);
        this.isCheckListShow = false;

        // 关闭灰色背景.
        if (grayTexture != null)
        {
            // The backdrop is faded to transparent black and its collider disabled, not destroyed,
            // so the next show can reuse it.
            grayTexture.GetComponent<RenreRia.GlobalCommon.TallenorUIScreenMask>().StartFadeMask(new Color(0f, 0f, 0f, 0.0f), 0.3f);
            grayTexture.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
