/*
 * Plays the heartbeat tool animation as a coroutine; item ids other than Clinic_Heartbeat yield
 * nothing. The panel slides down, three beats play with sound and a wave fill sweep, then the
 * panel slides back up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameClinicPlayToolEffect : MonoBehaviour
{
    public GameObject heartBeatParentObj;
    public UISprite targetWaveSprite;
    public TweenScale[] targetHeartTweenScales;
    public TweenColor[] targetHeartTweenColors;

    public IEnumerator PlayToolEffect(GameItemId pId)
    {
        if (pId == GameItemId.Clinic_Heartbeat)
        {
            // The panel moves to local y of -120 over 0.4 seconds, and the wait matches the tween
            // length.
            iTween.MoveTo(heartBeatParentObj, iTween.Hash("position", -Vector3.up * 120, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
            yield return new WaitForSeconds(0.4f);

            // All three beats share one random duration. The arrays need at least three entries.
            // With a duration of 0.8, the whole effect lasts 0.4 + 3 × 0.83 + 0.4, or 3.29
            // seconds.
            float pRandomDuration = UnityEngine.Random.Range(0.6f, 1.1f);
            for (int pHeartBeatingNum = 0; pHeartBeatingNum < 3; pHeartBeatingNum++)
            {
                targetHeartTweenScales[pHeartBeatingNum].duration = pRandomDuration;
                targetHeartTweenScales[pHeartBeatingNum].enabled = true;
                targetHeartTweenColors[pHeartBeatingNum].duration = pRandomDuration;
                targetHeartTweenColors[pHeartBeatingNum].enabled = true;

                GameClinicSceneManager.ClinicSharedController.PlayTargetEffectAudio(GameAudioClipType.Clinic_HeatBeatAudioClip);
                // iTween calls the callback by its name string, so renaming
                // ChangeTargetFillAmountValue breaks the wave sweep.
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1f, "time", pRandomDuration, "onupdate", "ChangeTargetFillAmountValue"));
                yield return new WaitForSeconds(pRandomDuration + 0.03f);
            }

            // This return trip to local y of +120 is not the exact reverse of the first move.
            iTween.MoveTo(heartBeatParentObj, iTween.Hash("position", Vector3.up * 120, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
            yield return new WaitForSeconds(0.4f);
        }
    }

    #region iTween回调
    /// <summary>
    /// Receives iTween's 0 to 1 values and uses them directly as the wave sprite's fill amount.
    /// </summary>
    private void ChangeTargetFillAmountValue(float pValue)
    {
        targetWaveSprite.fillAmount = pValue;
    }
    #endregion
}
