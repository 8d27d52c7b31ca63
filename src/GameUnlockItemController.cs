/*
 * Unlocks an item through a rewarded video from the shared ad controller. On success it plays a
 * short particle-and-sound effect parented to this object. isPlayRv blocks overlapping ad
 * requests. The effect replaces the first existing particle system under this object, plays for 2
 * seconds and is then stopped and destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameUnlockItemController : MonoBehaviour { 
  public GameObject unlockEffectObjectPrefab; // The effect played when unlocked.

  /// <summary>
  /// True while a rewarded video coroutine is running.
  /// </summary>
  bool isPlayRv = false;

  // Use this for initialization
  void Start() {
  }

  // Update is called once per frame
  void Update() {
  }

  /// <summary>
  /// An example that shows unlock this dress item via RV. Override this as you need.
  /// </summary>
  public IEnumerator ShowRewardAdsUnlockItem(Action<bool> pAction = null) {
    // A second call during playback returns at once without invoking pAction.
    if (isPlayRv){
      yield break;
    }
    isPlayRv = true;
    // The effect runs as its own coroutine and is not awaited, and pAction always receives the ad
    // result.
    yield return StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((pResult) => {
      if (pResult) {
        StartCoroutine(ShowUnlockEffect());
      }
      if (pAction != null) {
        pAction.Invoke(pResult);
      }
    }));
    isPlayRv = false;
  }
  
  private IEnumerator ShowUnlockEffect() {
    if (unlockEffectObjectPrefab == null) {
      Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: dress unlock effect prefab is null, will not show any effect.");
      yield break;
    }

    // Removes the first particle system found on this object or its children so a previous effect
    // does not stack with the new one.
    ParticleSystem oldEffects = gameObject.GetComponentInChildren<ParticleSystem>();
    if (oldEffects != null) {
      oldEffects.Stop();
      if (oldEffects.GetComponent<AudioSource>() != null) {
        oldEffects.GetComponent<AudioSource>().Stop();
      }
      Destroy(oldEffects.gameObject);
    }

    GameObject effectObj = Instantiate(unlockEffectObjectPrefab);
    if (effectObj != null) {
      effectObj.transform.parent = transform;
      effectObj.transform.localPosition = Vector3.zero;
      effectObj.transform.localRotation = Quaternion.identity;
      effectObj.transform.localScale = Vector3.one;
    }

    ParticleSystem unlockEffect = effectObj != null ? effectObj.GetComponentInChildren<ParticleSystem>() : null;
    if (unlockEffect == null) {
      Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: unlock effect object not be set, will not show any effect.");
      yield break;
    }
    
    // Sound plays only when music is on, but it is stopped afterwards either way.
    if (GameMainController.SharedController.MusicIsOn && unlockEffect.GetComponent<AudioSource>() != null) {
      unlockEffect.GetComponent<AudioSource>().Play();
    }
    unlockEffect.Play();
    
    yield return new WaitForSeconds(2);
    unlockEffect.Stop();
    if (unlockEffect.GetComponent<AudioSource>() != null) {
      unlockEffect.GetComponent<AudioSource>().Stop();
    }
    // Destroys the GameObject that holds the particle system, which is effectObj itself only when
    // the system sits on the prefab's root.
    Destroy(unlockEffect.gameObject);
  }

}
