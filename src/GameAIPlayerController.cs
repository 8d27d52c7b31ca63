/*
 * Drives one AI racer through a small state machine. init binds the model, initDress swaps its
 * materials to a curved shader, and startRace begins the Play state. In that state Update moves
 * the racer forward along local z each frame, snaps its height to bridges found by a downward
 * linecast, and eases its speed toward a target. Trigger colliders, matched by name, start a jump,
 * report a puppy hit to the onTriggerPuppy subscriber, or finish the race. Finishing moves the
 * racer to the Finished state, where it coasts to a stop as its speed tweens down to zero.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using RenreRia.GlobalCommon;
using UnityEngine;

public class GameAIPlayerController : MonoBehaviour
{
    private enum AIStatus
    {
        AIStatus_None,
        AIStatus_Play,
        AIStatus_Finished
    }

    private const float Min_Speed = 0.1f;
    private const float Init_Speed = 1.5f;
    /// <summary>
    /// mCurSpeed is the eased target and mRealSpeed trails it. Forward movement and the run
    /// animation's playback rate both use mRealSpeed.
    /// </summary>
    private float mCurSpeed = Init_Speed;
    private float mRealSpeed = Min_Speed;

    private GameObject mAIPlayer;
    private bool mIsFinished = false;
    private float mMaxSpeed;
    private GameRaceSceneManager mRaceController;
    private TallenorSceneObjectShadow mShadow;

    public Action<GameAIPlayerController> onTriggerPuppy;

    private AIStatus mCurStatus = AIStatus.AIStatus_None;

    public float RealSpeed
    {
        get
        {
            return mRealSpeed;
        }
    }

    public float CurSpeed
    {
        get
        {
            return mCurSpeed;
        }
    }

    private void Start()
    {
        if (GameRaceSceneManager.SharedRaceController != null)
        {
            mRaceController = GameRaceSceneManager.SharedRaceController;
        }
    }

    private void Update()
    {
        switch (mCurStatus)
        {
            case AIStatus.AIStatus_Play:
                {
                    SetAITransform();
                    break;
                }

            case AIStatus.AIStatus_Finished:
                {
                    // Once finished, the racer keeps moving on whatever speed the finish tween
                    // leaves. setSpeed is not called here, so the racer never speeds up again.
                    AIPlayer.GetComponent<Animation>()["run"].speed = mRealSpeed / 3;
                    transform.localPosition += new Vector3(0, 0, mRealSpeed * Time.deltaTime);
                    break;
                }

            default:
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.LogWarning("GameAIPlayerController --> OnTriggerEnter --> other.name is:" + other.name);
        // Triggers are told apart only by the other collider's GameObject name, so renaming those
        // scene objects turns these reactions off.
        if (other.name == "race_hurdles_001")
        {
            StartCoroutine(Jump());
        }
        else if (other.name == "puppy")
        {
            if (onTriggerPuppy != null)
            {
                onTriggerPuppy(this);
               
            }
        }
        else if (other.name == "race_startingline_001")
        {
            mCurStatus = AIStatus.AIStatus_Finished;
            StartCoroutine(GameOverEffect());
        }
    }

    private IEnumerator GameOverEffect()
    {
        // iTween sends CollideSpeedDown each update with values from the current speed down to 0
        // over 2 seconds. The 2-second wait that follows lines the Standby animation up with the
        // end of the tween.
        iTween.ValueTo(gameObject, iTween.Hash("from", mRealSpeed, "to", 0, "time", 2f, "onupdate", "CollideSpeedDown"));

        yield return new WaitForSeconds(2f);
        mAIPlayer.GetComponent<Animation>().Play("Standby");
    }

    private void CollideSpeedDown(float pValue)
    {
        // Values are accepted only while the speed is still positive, so once it reaches 0 it
        // stays there.
        if (mRealSpeed > 0)
        {
            mRealSpeed = pValue;
        }
    }

    public void startRace()
    {
        mAIPlayer.GetComponent<Animation>().Play("run");
        mCurStatus = AIStatus.AIStatus_Play;
    }

    public void reset()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,0);
    }

    public void endRace()
    {
        mCurStatus = AIStatus.AIStatus_None;
    }

    public GameObject AIPlayer
    {
        get
        {
            return mAIPlayer;
        }
    }

    /// <summary>
    /// Must run before initDress and startRace, which both use the model stored here. The racer
    /// starts idle, in Standby, until startRace.
    /// </summary>
    public void init(GameObject pAIPlayer)
    {
        mAIPlayer = pAIPlayer;
        mIsFinished = false;

        AIPlayer.GetComponent<Animation>().Play("Standby");
        mCurStatus = AIStatus.AIStatus_None;
    }

    public void initDress(Vector4 pQOffset)
    {
        // The racer needs a TallenorSceneObjectShadow child. Its automatic update is turned off
        // because SetAITransform sets its height every frame.
        mShadow = mAIPlayer.GetComponentInChildren<TallenorSceneObjectShadow>();
        mShadow.NeedUpdate = false;

        var targets = mAIPlayer.GetComponentsInChildren<Renderer>();
        var newShader = Shader.Find("Custom/Curved");

        foreach (var target in targets)
        {
            // Each material is replaced with a fresh Custom/Curved material that copies only the
            // main texture, so any other properties of the old materials are not carried over.
            var mats = new Material[target.materials.Length];
            for (var i = 0; i < target.materials.Length; i++)
            {
                mats[i] = new Material(newShader);
                mats[i].mainTexture = target.materials[i].mainTexture;
                mats[i].SetFloat("_Brightness", 3.2f);
                mats[i].SetVector("_QOffset", pQOffset);
            }

            target.materials = mats;
        }

        mShadow.transform.localPosition = Vector3.zero;
        var render = mShadow.gameObject.GetComponent<Renderer>();
        render.material.SetFloat("_Brightness", .75f);
    }

    private void setSpeed()
    {
        // On a first race entry the target is 0, so the racer eases down toward standing still.
        // Otherwise a new target between 4 and 4.5 is drawn every frame.
        if (GameData.SharedData.IsFristEnterRace == 1)
        {
            mMaxSpeed = 0;
        }
        else
        {
            mMaxSpeed = UnityEngine.Random.Range(4f, 4.5f);
        }
        // Two chained lerps smooth the speed. At 60 fps t is about 0.167, so mCurSpeed goes from
        // 1.5 toward 4.25 and reaches about 1.96 after one frame. Mathf.Lerp clamps t at 1, so any
        // frame longer than 0.1 s jumps straight to the target.
        mCurSpeed = Mathf.Lerp(mCurSpeed, mMaxSpeed, Time.deltaTime * 10);
        mRealSpeed = Mathf.Lerp(mRealSpeed, mCurSpeed, Time.deltaTime * 10);
    }

    private void SetAITransform()
    {
        AIPlayer.GetComponent<Animation>()["run"].speed = mRealSpeed / 3;
        transform.localPosition += new Vector3(0, 0, mRealSpeed * Time.deltaTime);

        //射线检测
        Vector3 rayPointA = new Vector3(transform.position.x, 80, transform.position.z);
        Vector3 rayPointB = new Vector3(transform.position.x, -80, transform.position.z);
        RaycastHit hit;

        // The vertical segment from y=80 down to y=-80 hits only the Obstacle layer. A bridge
        // lifts the racer 0.01 above the hit point, another obstacle leaves its height alone, and
        // no hit drops it back to y=0.
        if (Physics.Linecast(rayPointA, rayPointB, out hit, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            if (hit.transform.name == "race_bridge_001" || hit.transform.name == "race_bridge_002")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, hit.point.y + 0.01f, transform.localPosition.z);
            }
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }

        // The shadow is moved to the racer's world height so that it stays under the racer on
        // bridges.
        mShadow.transform.position = new Vector3(mShadow.transform.position.x, transform.position.y, mShadow.transform.position.z);
        setSpeed();
    }

    private IEnumerator Jump()
    {
        AIPlayer.GetComponent<Animation>().Play("jump");
        // The model rises to a local y of 0.7 over 0.3 s and falls back over 0.3 s, so the run
        // animation resumes 0.6 s after the hurdle.
        iTween.MoveTo(AIPlayer.gameObject, iTween.Hash("y", 0.7f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.3f);
        iTween.MoveTo(AIPlayer.gameObject, iTween.Hash("y", 0f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
        yield return new WaitForSeconds(0.3f);
        AIPlayer.GetComponent<Animation>().Play("run");
    }

    /// <summary>
    /// Stops the racer on the spot. In the Play state setSpeed then raises mCurSpeed again from
    /// Min_Speed, and mRealSpeed follows it up from 0.
    /// </summary>
    public void AITriggerPuppy(float pSpeed)
    {
        mRealSpeed = 0.0f;       
        mCurSpeed = Min_Speed;
    }
}
