/*
 * Plays a group of NGUI tweens and, at the same time, moves targetObj along a bounded path on each
 * axis: from a start value to a first limit, across to a second limit, then on to an end value.
 * Each axis runs as three chained iTween value tweens with cumulative delays, and these write the
 * position through SetPosX and SetPosY, which iTween calls by name. durationTime is split among
 * the three legs in proportion to their distances, so each axis keeps a steady overall pace and
 * finishes in durationTime. With testEffectInUpdate set, pressing Q replays the effect.
 */
using UnityEngine;

/// <summary>
/// Game UI effect controller. 
/// </summary>
public class GameUIEffectController : MonoBehaviour {

    /// <summary>
    /// The target play tween.
    /// </summary>
    public UIPlayTween[] targetPlayTween;

    /// <summary>
    /// The target object property.
    /// 作用在该对象上的Property属性修改效果.
    /// </summary>
    public GameObject targetObj;

    // 动画参数.
    public float durationTime = 1.0f;
    public float fromX;
    public float toX;
    public float leftLimitX;
    public float rightLimitX;
    public float fromY;
    public float toY;
    public float upLimtY;
    public float downLimitY;

    /// <summary>
    /// 测试特效，在Update()中进行调用.
    /// </summary>
    public bool testEffectInUpdate;

    // Use this for initialization
    void Start () {
        // With no tweens assigned, uses every UIPlayTween on this object.
        if (targetPlayTween.Length == 0)
        {
            targetPlayTween = this.gameObject.GetComponents<UIPlayTween>();
        }
       
    }
	
	// Update is called once per frame
	void Update () {
        if (!testEffectInUpdate)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            PlayTargetEffect();
        }
    }

    /// <summary>
    /// Sets the pos x.
    /// </summary>
    /// <param name="pValue">P value.</param>
    void SetPosX(float pValue)
    {
        // Only the x of localPosition changes, with y and z kept, so the X and Y tweens can run
        // side by side.
        Vector3 tPos = targetObj.transform.localPosition;
        tPos.x = pValue;
        targetObj.transform.localPosition = tPos;
    }

    /// <summary>
    /// Sets the pos y.
    /// </summary>
    /// <param name="pValue">P value.</param>
    void SetPosY(float pValue)
    {
        Vector3 tPos = targetObj.transform.localPosition;
        tPos.y = pValue;
        targetObj.transform.localPosition = tPos;
    }

    /// <summary>
    /// Plaies the target effect.
    /// </summary>
    public void PlayTargetEffect()
    {
        if (targetPlayTween.Length > 0)
        {
            for (int i = 0; i < targetPlayTween.Length; i++)
            {
                // Play(true) runs each tween forward.
                targetPlayTween[i].Play(true);
            }
        }

        // X属性值的变化.
        // 计算x的变化量.
        float xMoveValue = Mathf.Abs(fromX - leftLimitX) + Mathf.Abs(leftLimitX - rightLimitX) + Mathf.Abs(rightLimitX - toX);

        // Each leg's time is its share of the total path length. For fromX 0, leftLimitX -10,
        // rightLimitX 20, toX 15 and durationTime 1, the legs are 10, 30 and 5 out of 45, giving
        // 0.222 s, 0.667 s and 0.111 s. If all four values are equal, the total is 0 and every
        // time is NaN.
        float xInTime1 = Mathf.Abs(fromX - leftLimitX) / xMoveValue * durationTime;
        // The first leg eases out toward the left limit.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", fromX,
                                                    "to", leftLimitX,
                                                    "time", xInTime1,
                                                    "easetype", iTween.EaseType.easeOutQuad,
                                                    "onupdate", "SetPosX",
                                                    "onupdatetarget", this.gameObject));

        float xInTime2 = Mathf.Abs(leftLimitX - rightLimitX) / xMoveValue * durationTime;
        // The delay equals the first leg's time, so this leg starts as that one ends.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", leftLimitX,
                                                    "to", rightLimitX,
                                                    "time", xInTime2,
                                                    "delay", xInTime1,
                                                    "easetype", iTween.EaseType.easeInOutQuad,
                                                    "onupdate", "SetPosX",
                                                    "onupdatetarget", this.gameObject));

        float xInTime3 = Mathf.Abs(rightLimitX - toX) / xMoveValue * durationTime;
        // Starts after the first two legs and eases in to the final value.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", rightLimitX,
                                                    "to", toX,
                                                    "time", xInTime3,
                                                    "delay", xInTime1 + xInTime2,
                                                    "easetype", iTween.EaseType.easeInQuad,
                                                    "onupdate", "SetPosX",
                                                    "onupdatetarget", this.gameObject));


        // Y属性值的变化.
        // 计算Y的变化量.
        float yMoveValue = Mathf.Abs(fromY - upLimtY) + Mathf.Abs(upLimtY - downLimitY) + Mathf.Abs(toY - downLimitY);

        // Y uses the same split. For example, fromY 0, upLimtY 5, downLimitY -5, toY 0 and
        // durationTime 2 give legs of 5, 10 and 5 out of 20, so 0.5 s, 1 s and 0.5 s.
        float yInTime1 = Mathf.Abs(fromY - upLimtY) / yMoveValue * durationTime;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", fromY,
                                                    "to", upLimtY,
                                                    "time", yInTime1,
                                                    "easetype", iTween.EaseType.easeOutQuad,
                                                    "onupdate", "SetPosY",
                                                    "onupdatetarget", this.gameObject));

        float yInTime2 = Mathf.Abs(upLimtY - downLimitY) / yMoveValue * durationTime;
        // Starts when the first Y leg ends.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", upLimtY,
                                                    "to", downLimitY,
                                                    "time", yInTime2,
                                                    "delay", yInTime1,
                                                    "easetype", iTween.EaseType.easeInOutQuad,
                                                    "onupdate", "SetPosY",
                                                    "onupdatetarget", this.gameObject));

        float yInTime3 = Mathf.Abs(toY - downLimitY) / yMoveValue * durationTime;
        // Runs last, from the lower limit to toY.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", downLimitY,
                                                    "to", toY,
                                                    "time", yInTime3,
                                                    "delay", yInTime1+ yInTime2,
                                                    "easetype", iTween.EaseType.easeInQuad,
                                                    "onupdate", "SetPosY",
                                                    "onupdatetarget", this.gameObject));

    }
}
