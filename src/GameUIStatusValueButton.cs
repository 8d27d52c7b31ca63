/*
 * Runs a collectible value sprite. init places it and starts moveStatusValueSpr, which flies it to
 * mStartPos, gives it a small bounce, enables pressing and starts a repeating idle wobble. After 8
 * seconds, or earlier on a press, showFinishAni runs once. It flies the sprite along a curve to
 * the object tagged Scene_StatusIcon, raises the static sendStatusValue event, spawns a
 * strength-star effect and destroys both itself and its path helper. mIsFinished and mIsCanPress
 * are shared across these coroutines and the press handler to keep the finish one-shot and to gate
 * input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUIStatusValueButton : MonoBehaviour {
  Vector3 mFinishPos = new Vector3(100, 100);
  public AudioClip starDropAudio;
  public ParticleSystem shineParticle;
  public GameObject mStatusValueSpr;
  public GameObject mPath;
  public GameObject mStrengthStarEffectPerfab;

  public int mStatusValue = 0;
  
  Vector3 mInitPos;
  Vector3 mStartPos;
  Vector3 mKey;
  /// <summary>
  /// Set by showFinishAni so the finish sequence starts at most once, whether it is triggered by a
  /// press or by the 8 second timeout.
  /// </summary>
  bool mIsFinished = false;
  /// <summary>
  /// True only from the end of the landing bounce until the finish starts, and onButtonPress
  /// ignores presses otherwise.
  /// </summary>
  bool mIsCanPress = false;
  bool mIsRemoved = false;
  /// <summary>
  /// The middle control point for the curved iTween paths, reused by the finish path and destroyed
  /// with the sprite.
  /// </summary>
  GameObject mPathObj;
  GameObject mEndPathObj;
  
  /// <summary>
  /// Static, so every instance raises the same event, and subscribers receive the value, key and
  /// IsRemoved flag.
  /// </summary>
  public static event Action<int, Vector3, bool> sendStatusValue;

  // Use this for initialization
  void Start() {
    UIEventListener.Get(mStatusValueSpr).onPress = onButtonPress;
  }

  /// <summary>
  /// Must be called after instantiation to start the sequence, and it resets both flags so a reused
  /// object can be finished again.
  /// </summary>
  public void init(Vector3 pInitPos, Vector3 pKey, Vector3 pStartPos, Vector3 pFinishPos, int starValue) {
    mInitPos = pInitPos;
    mKey = pKey;
    mStartPos = pStartPos;
    mFinishPos = pFinishPos;
    transform.localPosition = mInitPos;
    mStatusValue = starValue;
    mIsFinished = false;
    mIsCanPress = false;

    StartCoroutine(moveStatusValueSpr());
  }
  
  // Update is called once per frame
  void Update () { }

  IEnumerator moveStatusValueSpr() {
    shineParticle.Play();
    NGUITools.PlaySound(starDropAudio);
    
    // A start x of exactly 0 selects a straight eased tween, and any other value uses a
    // three-point curved path.
    if (mStartPos.x == 0) {
      iTween.MoveTo(this.gameObject, iTween.Hash("position", mStartPos, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
    } else {
      if (mPathObj == null) {
        mPathObj = GameObject.Instantiate(mPath);
        mPathObj.transform.SetParent(transform.parent);
      }

      mEndPathObj = GameObject.Instantiate(mPath);
      mEndPathObj.transform.SetParent(transform.parent);
      mEndPathObj.transform.localPosition = mStartPos;
      float x;

      // The midpoint is halfway in x and then nudged 0.2 units. For example, an end x of 1.0 with
      // this x of 0.0 gives 0.5 - 0.2 = 0.3, with y fixed at -0.4.
      if (mEndPathObj.transform.position.x < 100) {
        x = (mEndPathObj.transform.position.x + transform.position.x) / 2 - 0.2f;
      } else {
        x = (mEndPathObj.transform.position.x + transform.position.x) / 2 + 0.2f;
      }

      mPathObj.transform.position = new Vector3(x, -0.4f, transform.position.z);
      
      Transform[] paths = new Transform[] { transform, mPathObj.transform, mEndPathObj.transform };

      Hashtable args = new Hashtable
      {
        { "path", paths },
        { "islocal", false },
        { "easeType", iTween.EaseType.linear },
        { "time", 0.3f },
      };
      iTween.MoveTo(this.gameObject, args);
    }

    // Matches the 0.3 s curved path time before the bounce and enabling presses.
    yield return new WaitForSeconds(0.3f);
    iTween.PunchPosition(this.gameObject, new Vector3(0, 0.05f, 0), 0.5f);
    mIsCanPress = true;
    GameObject.Destroy(mEndPathObj);

    // Started by name so that moveStatusValueSprFinished can stop it by name.
    StartCoroutine("playShakePosition");

    yield return new WaitForSeconds(8f);

    showFinishAni(true);
  }

  public void showFinishAni(bool isAutoAdd) {
    if (!mIsFinished) {
      mIsFinished = true;
      StartCoroutine(moveStatusValueSprFinished());
    }
  }

  IEnumerator moveStatusValueSprFinished() {
    StopCoroutine("playShakePosition");
    mIsCanPress = false;
    // The curve's control point sits halfway toward the icon, shifted 0.3 left at y = 0.
    Vector3 startPos = ((transform.position + GameObject.FindWithTag("Scene_StatusIcon").transform.position) / 2);
    
    if (mPathObj == null) {
      mPathObj = GameObject.Instantiate(mPath);
      mPathObj.transform.SetParent(transform.parent);
    } else {
      mPathObj.transform.localPosition = Vector3.zero;
    }
    mPathObj.transform.position = new Vector3(startPos.x - 0.3f, 0, transform.position.z);

    Transform[] paths = new Transform[] { transform, mPathObj.transform, GameObject.FindWithTag("Scene_StatusIcon").transform };

    Hashtable args = new Hashtable
    { 
      { "path", paths },
      { "islocal", false },
      { "easeType", iTween.EaseType.linear },
      { "time", 0.6f },
    };
    iTween.MoveTo(this.gameObject, args);
    
    // Waits out the 0.6 s flight before reporting the value and destroying the sprite.
    yield return new WaitForSeconds(0.6f);

    if (sendStatusValue != null) {
      sendStatusValue(mStatusValue, mKey, IsRemoved);
    }

    GameObject addStrengthStar = Instantiate(mStrengthStarEffectPerfab);
    
    addStrengthStar.transform.parent = GameObject.FindWithTag("Scene_StatusObj").transform;
    addStrengthStar.transform.localPosition = Vector3.zero;
    addStrengthStar.transform.localScale = Vector3.one;
    
    addStrengthStar.GetComponent<GameStrengthStarEffect>().init(mStatusValue);
    GameObject.Destroy(mPathObj);
    // Destroying this object also ends any coroutines still running on it.
    GameObject.Destroy(this.gameObject);
  }

  public bool IsRemoved {
    get { return mIsRemoved; }
    set { mIsRemoved = value; }
  }

  void onButtonPress(GameObject pObj, bool pPressed) {
    Debug.LogWarning("onButtonPress !!!" + pPressed + " mIsCanPress:" + mIsCanPress + " mIsFinished:" + mIsFinished);

    // Only the press-down event counts, and the release is ignored.
    if (pPressed == false) {
      return;
    }

    if (!mIsCanPress) {
      return;
    }
    mIsCanPress = false;
    showFinishAni(false);
  }

  IEnumerator playShakePosition() {
    // The int overload excludes the max, so the delay is 3 or 4 seconds.
    int time = UnityEngine.Random.Range(3, 5);
    yield return new WaitForSeconds(time);
    iTween.PunchPosition(this.gameObject, new Vector3(0, 0.01f, 0), 0.5f);

    // Reschedules itself by name so the whole chain can be stopped with one
    // StopCoroutine("playShakePosition").
    StartCoroutine("playShakePosition");
  }
}
