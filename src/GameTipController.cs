/*
 * Drives on-screen hint animations for a child player: one coroutine blinks a scene prop or shows
 * an arrow, and another slides a finger sprite toward a target. The caller must run StartTipEffect
 * with StartCoroutine. It clears mIsNeedStopTipEffect at the start and checks it on each loop
 * pass, so StopTipEffect ends the blinking after the current wait. StopTipEffect also cancels the
 * finger animation, which StartFingerTip starts by string name so that StopCoroutine("FingerTip")
 * can find it. Once a caller sets mIsHaveComplete, StartTipEffect does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 小朋友的提示 控制器.
/// </summary>
public class GameTipController : MonoBehaviour {

    /// <summary>
    /// The tip.代表当前引导的对象.
    /// </summary>
    public GameObject Tip;
    /// <summary>
    /// The target tip object. 各个场景的挂件. 
    /// </summary>
    public GameObject targetTipObj;
    /// <summary>
    /// The arrow tip. 箭头指向物体.
    /// </summary>
    public GameObject arrowTip;
    /// <summary>
    /// The finger object. 手指效果.
    /// </summary>
    public GameObject fingerObj;

    // Use this for initialization
    void Start() {
    }

    private void ResetTransPosition(Transform pTrans)
    {
    }

    public IEnumerator StartTipEffect()
    {

        // A finished tip is never shown again, and the coroutine ends before it touches any
        // object.
        if (mIsHaveComplete) {
            yield break;
        }

        // The flag is reset here so that a stop left over from an earlier run does not cancel this
        // one.
        mIsNeedStopTipEffect = false;

        int flashNum = 0;


        arrowTip.SetActive(true);

        if (targetTipObj != null)
        {
            
            // Blinks the prop at most three times: each pass shows it for 0.25 s and hides it for
            // 0.25 s, so a full run lasts 1.5 s unless a stop arrives.
            while (!mIsNeedStopTipEffect && flashNum < 3)
            {
                
                this.targetTipObj.SetActive(true);

                yield return new WaitForSeconds(0.25f);

                this.targetTipObj.SetActive(false);

                yield return new WaitForSeconds(0.25f);

                flashNum++;

            }

            targetTipObj.SetActive(false);
            
        }
        else
        {
            // Without a prop, the arrow simply stays shown. The loop waits 0.3 s per pass for up
            // to five passes (1.5 s) and checks for a stop on each pass.
            while (!mIsNeedStopTipEffect && flashNum < 5)
            {
                
                this.arrowTip.SetActive(true);
                yield return new WaitForSeconds(0.3f);  
                

                flashNum++;
            }
        }

        // Both branches end with the arrow hidden, whether they ran to the end or were stopped.
        arrowTip.SetActive(false);

    }

    /// <summary>
    /// 停止Tip的闪动效果.
    /// </summary>
    public void StopTipEffect()
    {
        // The finger is stopped only on the first stop call after StartTipEffect clears the flag;
        // later calls do nothing.
        if (!mIsNeedStopTipEffect)
        {
            mIsNeedStopTipEffect = true;

            StopFingerTip();
        }
    }

    public void setTipPosition(Vector3 pPos)
    {
        Tip.transform.localPosition = pPos;
    }

    public bool mIsNeedStopTipEffect{ get;set;}
    public bool mIsHaveComplete { get; set; }

    /// <summary>
    /// 手指滑动效果.
    /// </summary>
	public void StartFingerTip(Vector3 pos)
    {
        // The string form is needed so that StopFingerTip can stop this coroutine with
        // StopCoroutine("FingerTip").
        StartCoroutine("FingerTip",pos);
    }

    private IEnumerator FingerTip(Vector3 pos){
        int num = 2;
        fingerObj.SetActive(true);
        // Runs two passes. Each pass jumps the finger slightly left of and below pos, tweens it to
        // the target over 0.8 s, then waits 1.3 s, so the swipe plays twice in 2.6 s.
        while (num > 0)
        {
            fingerObj.transform.position = pos - new Vector3(0.2f,0.05f,0);
            // In the feed scene the finger moves to a point 0.4 below the object named "Anchor
            // (Center)" instead of to targetTipObj.
            if (GameMainController.SharedController.CurSceneId == GameSceneId.Feed)
            {
                iTween.MoveTo(fingerObj, iTween.Hash("position",GameObject.Find("Anchor (Center)").transform.position - new Vector3(0, 0.4f, 0), "islocal", false, "time", 0.8f, "easetype", iTween.EaseType.linear));
            }
            else
            {                
                iTween.MoveTo(fingerObj, iTween.Hash("position", targetTipObj.transform.position, "islocal", false, "time", 0.8f, "easetype", iTween.EaseType.linear));
            }
            yield return new WaitForSeconds(1.3f);
            num--;
        }
        fingerObj.SetActive(false);
    }

    /// <summary>
    /// 停止手指效果.
    /// </summary>
	public void StopFingerTip()
    {
        fingerObj.SetActive(false);
        // Removing the iTween component halts any move in progress, so the hidden finger is not
        // left partway along its path.
        if(fingerObj.GetComponent<iTween>()!=null)
            Destroy(fingerObj.GetComponent<iTween>());
        StopCoroutine("FingerTip");
    }
}
