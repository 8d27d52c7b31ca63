// Stand-in for iTween: only the members this game calls.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component to its target that moves the value over "time" seconds
/// (after "delay") in Update, then sets the end value, sends "oncomplete" and destroys itself.
/// Every ease type runs linearly.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInQuart,
        easeOutQuint,
        easeInSine,
        linear,
        easeInBack,
        easeOutBack,
        easeOutBounce,
        easeOutElastic
    }

    private enum TweenKind
    {
        Move,
        Scale,
        Rotate,
        Value,
        Punch
    }

    private TweenKind mKind;
    private Hashtable mArgs;
    private float mTime;
    private float mDelay;
    private float mElapsed;
    private bool mIsLocal;
    private bool mIgnoreTimeScale;
    private bool mStarted;
    private bool mPaused;
    private bool mStopped;

    // Move / Scale / Rotate / Punch
    private Vector3 mFrom;
    private Vector3 mTo;
    private Vector3[] mPath;
    private Transform mLookTarget;

    // Value
    private object mValueFrom;
    private object mValueTo;

    #region Calls

    public static Hashtable Hash(params object[] args)
    {
        Hashtable tHash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            tHash[args[i]] = args[i + 1];
        }
        return tHash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, TweenKind.Move);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, TweenKind.Scale);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    /// <summary>Sets the given scale at once and tweens back to the current one.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Transform tTrans = target.transform;
        Vector3 tEndScale = tTrans.localScale;
        Vector3 tStartScale = Vector3Arg(args, "scale", tEndScale, false);
        tTrans.localScale = tStartScale;

        Hashtable tArgs = new Hashtable(args);
        tArgs["scale"] = tEndScale;
        ScaleTo(target, tArgs);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, TweenKind.Rotate);
    }

    /// <summary>Calls "onupdate" on "onupdatetarget" each frame with the value between "from" and "to".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, TweenKind.Value);
    }

    /// <summary>Shakes the local position by amount, dying out over time, and returns to the start.</summary>
    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), TweenKind.Punch);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tTween in target.GetComponents<iTween>())
        {
            tTween.mStopped = true;
            Destroy(tTween);
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tTween in target.GetComponents<iTween>())
        {
            tTween.mPaused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tTween in target.GetComponents<iTween>())
        {
            tTween.mPaused = false;
        }
    }

    #endregion

    #region Tween

    private static void Launch(GameObject target, Hashtable args, TweenKind kind)
    {
        // Keys are matched without case ("easeType" and "easetype" are the same key).
        Hashtable tArgs = new Hashtable();
        foreach (DictionaryEntry tEntry in args)
        {
            tArgs[tEntry.Key.ToString().ToLowerInvariant()] = tEntry.Value;
        }

        iTween tTween = target.AddComponent<iTween>();
        tTween.mKind = kind;
        tTween.mArgs = tArgs;
        tTween.mTime = FloatArg(tArgs, "time", 1f);
        tTween.mDelay = FloatArg(tArgs, "delay", 0f);
        tTween.mIsLocal = tArgs.ContainsKey("islocal") && (bool)tArgs["islocal"];
        tTween.mIgnoreTimeScale = tArgs.ContainsKey("ignoretimescale") && (bool)tArgs["ignoretimescale"];
    }

    private void Update()
    {
        if (mPaused || mStopped)
        {
            return;
        }

        mElapsed += mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            if (mElapsed < mDelay)
            {
                return;
            }
            mElapsed -= mDelay;
            mStarted = true;
            Begin();
        }

        float tRatio = (mTime <= 0f) ? 1f : Mathf.Clamp01(mElapsed / mTime);
        Apply(tRatio);
        if (tRatio >= 1f)
        {
            Complete();
        }
    }

    /// <summary>Takes the start values when the delay is over; a new move, scale or rotation replaces a running one of its kind.</summary>
    private void Begin()
    {
        if (mKind != TweenKind.Value)
        {
            foreach (iTween tOther in GetComponents<iTween>())
            {
                if (tOther != this && tOther.mKind == mKind && tOther.mStarted && !tOther.mStopped)
                {
                    tOther.mStopped = true;
                    Destroy(tOther);
                }
            }
        }

        Transform tTrans = transform;
        switch (mKind)
        {
            case TweenKind.Move:
                mFrom = mIsLocal ? tTrans.localPosition : tTrans.position;
                mTo = Vector3Arg(mArgs, "position", mFrom, mIsLocal);
                mPath = PathArg();
                mLookTarget = mArgs["looktarget"] as Transform;
                break;
            case TweenKind.Scale:
                mFrom = tTrans.localScale;
                mTo = Vector3Arg(mArgs, "scale", mFrom, true);
                break;
            case TweenKind.Rotate:
                mFrom = mIsLocal ? tTrans.localEulerAngles : tTrans.eulerAngles;
                mTo = Vector3Arg(mArgs, "rotation", mFrom, mIsLocal);
                // Each angle turns the short way round.
                mTo = new Vector3(mFrom.x + ShortAngle(mFrom.x, mTo.x), mFrom.y + ShortAngle(mFrom.y, mTo.y), mFrom.z + ShortAngle(mFrom.z, mTo.z));
                break;
            case TweenKind.Value:
                mValueFrom = mArgs["from"];
                mValueTo = mArgs["to"];
                break;
            case TweenKind.Punch:
                mFrom = tTrans.localPosition;
                mTo = (Vector3)mArgs["amount"];
                break;
        }
    }

    private void Apply(float ratio)
    {
        Transform tTrans = transform;
        switch (mKind)
        {
            case TweenKind.Move:
                Vector3 tPos = (mPath != null) ? PathPoint(ratio) : Lerp(mFrom, mTo, ratio);
                if (mIsLocal)
                {
                    tTrans.localPosition = tPos;
                }
                else
                {
                    tTrans.position = tPos;
                }
                if (mLookTarget != null)
                {
                    tTrans.LookAt(mLookTarget);
                }
                break;
            case TweenKind.Scale:
                tTrans.localScale = Lerp(mFrom, mTo, ratio);
                break;
            case TweenKind.Rotate:
                if (mIsLocal)
                {
                    tTrans.localEulerAngles = Lerp(mFrom, mTo, ratio);
                }
                else
                {
                    tTrans.eulerAngles = Lerp(mFrom, mTo, ratio);
                }
                break;
            case TweenKind.Value:
                string tOnUpdate = mArgs["onupdate"] as string;
                if (!string.IsNullOrEmpty(tOnUpdate))
                {
                    GameObject tTarget = (mArgs["onupdatetarget"] as GameObject) ?? gameObject;
                    tTarget.SendMessage(tOnUpdate, ValueAt(ratio));
                }
                break;
            case TweenKind.Punch:
                float tDecay = 1f - ratio;
                float tWave = (float)Math.Sin(ratio * Math.PI * 6.0);
                tTrans.localPosition = mFrom + mTo * (tWave * tDecay);
                break;
        }
    }

    private void Complete()
    {
        mStopped = true;
        Destroy(this);

        string tOnComplete = mArgs["oncomplete"] as string;
        if (string.IsNullOrEmpty(tOnComplete))
        {
            return;
        }
        GameObject tTarget = (mArgs["oncompletetarget"] as GameObject) ?? gameObject;
        if (mArgs.ContainsKey("oncompleteparams"))
        {
            tTarget.SendMessage(tOnComplete, mArgs["oncompleteparams"]);
        }
        else
        {
            tTarget.SendMessage(tOnComplete);
        }
    }

    #endregion

    #region Values

    private static float FloatArg(Hashtable args, string key, float defaultValue)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
    }

    /// <summary>A Vector3 or Transform under key, else current; then "x", "y", "z" replace single axes.</summary>
    private static Vector3 Vector3Arg(Hashtable args, string key, Vector3 current, bool isLocal)
    {
        Vector3 tValue = current;
        object tArg = args[key];
        if (tArg is Vector3)
        {
            tValue = (Vector3)tArg;
        }
        else if (tArg is Transform)
        {
            Transform tTrans = (Transform)tArg;
            if (key == "scale")
            {
                tValue = tTrans.localScale;
            }
            else if (key == "rotation")
            {
                tValue = isLocal ? tTrans.localEulerAngles : tTrans.eulerAngles;
            }
            else
            {
                tValue = isLocal ? tTrans.localPosition : tTrans.position;
            }
        }
        if (args.ContainsKey("x")) tValue.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) tValue.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) tValue.z = Convert.ToSingle(args["z"]);
        return tValue;
    }

    /// <summary>The "path" nodes (Vector3[] or Transform[]), led by the current position unless "movetopath" is false.</summary>
    private Vector3[] PathArg()
    {
        object tArg = mArgs["path"];
        if (tArg == null)
        {
            return null;
        }

        Vector3[] tNodes;
        if (tArg is Transform[])
        {
            Transform[] tTransforms = (Transform[])tArg;
            tNodes = new Vector3[tTransforms.Length];
            for (int i = 0; i < tTransforms.Length; i++)
            {
                tNodes[i] = mIsLocal ? tTransforms[i].localPosition : tTransforms[i].position;
            }
        }
        else
        {
            tNodes = (Vector3[])tArg;
        }

        bool tMoveToPath = !mArgs.ContainsKey("movetopath") || (bool)mArgs["movetopath"];
        if (!tMoveToPath)
        {
            return tNodes;
        }
        Vector3[] tPath = new Vector3[tNodes.Length + 1];
        tPath[0] = mFrom;
        Array.Copy(tNodes, 0, tPath, 1, tNodes.Length);
        return tPath;
    }

    /// <summary>Each leg of the path takes an equal share of the time.</summary>
    private Vector3 PathPoint(float ratio)
    {
        if (mPath.Length == 1)
        {
            return mPath[0];
        }
        float tLegs = (mPath.Length - 1) * ratio;
        int tLeg = Math.Min((int)tLegs, mPath.Length - 2);
        return Lerp(mPath[tLeg], mPath[tLeg + 1], tLegs - tLeg);
    }

    /// <summary>float, int, Vector2, Vector3 or Color, matching the type of "from" and "to".</summary>
    private object ValueAt(float ratio)
    {
        if (mValueFrom is Vector3)
        {
            return Lerp((Vector3)mValueFrom, (Vector3)mValueTo, ratio);
        }
        if (mValueFrom is Vector2)
        {
            Vector2 tFrom = (Vector2)mValueFrom;
            Vector2 tTo = (Vector2)mValueTo;
            return new Vector2(Lerp(tFrom.x, tTo.x, ratio), Lerp(tFrom.y, tTo.y, ratio));
        }
        if (mValueFrom is Color)
        {
            Color tFrom = (Color)mValueFrom;
            Color tTo = (Color)mValueTo;
            return new Color(Lerp(tFrom.r, tTo.r, ratio), Lerp(tFrom.g, tTo.g, ratio),
                Lerp(tFrom.b, tTo.b, ratio), Lerp(tFrom.a, tTo.a, ratio));
        }
        float tValue = Lerp(Convert.ToSingle(mValueFrom), Convert.ToSingle(mValueTo), ratio);
        if (mValueFrom is int && mValueTo is int)
        {
            return (int)Math.Round(tValue);
        }
        return tValue;
    }

    private static float Lerp(float from, float to, float ratio)
    {
        return from + (to - from) * ratio;
    }

    private static Vector3 Lerp(Vector3 from, Vector3 to, float ratio)
    {
        return from + (to - from) * ratio;
    }

    private static float ShortAngle(float from, float to)
    {
        float tDelta = (to - from) % 360f;
        if (tDelta > 180f) tDelta -= 360f;
        if (tDelta < -180f) tDelta += 360f;
        return tDelta;
    }

    #endregion
}
