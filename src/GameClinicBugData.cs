/*
 * Drives one clickable bug sprite. It cycles four animation frames and wanders its parent
 * transform toward random points on the edges of a 504 by 324 area. When clicked, it stops and
 * passes itself to the clinic scene manager. Start caches the sprite, parent and tween, then picks
 * a bug type; Update relies on selfUISprite and targetAnimSpriteName being set by then. Update
 * runs two separate timers, one for flipping frames and one for choosing a new target.
 */
using UnityEngine;
public class GameClinicBugData : MonoBehaviour
{
    private string targetAnimSpriteName;
    private float timeDuration, animDuration = 0.2f;
    private UISprite selfUISprite;
    /// <summary>
    /// Starting at 5, outside the edge indices 0 to 3, lets the first direction pick draw a real
    /// edge.
    /// </summary>
    private int selfSpriteIndex, roadRandomIndex = 5;
    private float moveDirChangeDuration;
    private bool mIsCanMove = true;
    private Vector3 moveTargetPos;
    private Quaternion moveDirQua;
    private Transform moveParentTrans;
    private GameClinicSceneManager mClinicController;

    public float bugMoveSpeed = 0.5f, bugRotateSpeed = 0.5f;
    private UIPlayTween selfPlayTween;
    private float pRotateY;
    private Vector3[] mCurPositions;
    private bool isNeedRotate = true;

    private void Start()
    {
        mClinicController = GameClinicSceneManager.ClinicSharedController;
        selfPlayTween = GetComponentInParent<UIPlayTween>();
        moveParentTrans = transform.parent;
        selfUISprite = GetComponent<UISprite>();

        RandomBugType();

        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }
    private void Update()
    {
        // Frames are numbered 1 to 4. The index wraps over 0 to 3 and has 1 added, so with
        // animDuration 0.2 one full cycle takes 0.8 seconds.
        if (timeDuration < Time.time)
        {
            selfSpriteIndex++;
            if (selfSpriteIndex == 4)
            {
                selfSpriteIndex = 0;
            }
            selfUISprite.spriteName = targetAnimSpriteName + (selfSpriteIndex + 1).ToString();
            timeDuration = Time.time + animDuration;
        }
        if (mIsCanMove)
        {
            if (moveDirChangeDuration < Time.time)
            {
                // A new target is considered every 0.4 to 0.7 seconds, and the frame that picks it
                // takes no lerp step.
                moveDirChangeDuration = Time.time + Random.Range(0.4f, 0.7f);
                // The loop runs only while roadRandomIndex is 5. Otherwise pIndex stays 5, no case
                // below matches, and the previous target is kept until the next pick.
                int pIndex = 5;
                while (pIndex == roadRandomIndex)
                {
                    pIndex = Random.Range(0, 4);
                }
                roadRandomIndex = pIndex;
                // Cases 0 to 3 pick a random point on the bottom, top, left or right edge
                // respectively, in the parent's local space.
                switch (roadRandomIndex)
                {
                    case 0:
                        moveTargetPos = new Vector3(Random.Range(-252f, 252f), -162f, 0);
                        break;
                    case 1:
                        moveTargetPos = new Vector3(Random.Range(-252f, 252f), 162f, 0);
                        break;
                    case 2:
                        moveTargetPos = new Vector3(-252f, Random.Range(-162f, 162f), 0);
                        break;
                    case 3:
                        moveTargetPos = new Vector3(252f, Random.Range(-162f, 162f), 0);
                        break;
                }
                if (isNeedRotate)
                {
                    // The parent is briefly placed at the target so TransformPoint(Vector3.zero)
                    // yields the target's world position. Its world position is then restored so
                    // LookAt can face that point.
                    Vector3 pCurPos = moveParentTrans.position;
                    moveParentTrans.localPosition = moveTargetPos;
                    Vector3 pRelativePoint = moveParentTrans.TransformPoint(Vector3.zero);
                    moveParentTrans.position = pCurPos;

                    moveParentTrans.LookAt(pRelativePoint);

                    // Only rotating bugs re-randomize speed; bug type 1 keeps the inspector value
                    // of bugMoveSpeed.
                    bugMoveSpeed = Random.Range(0.4f, 0.7f);
                }
            }
            else
            {
                // Each frame covers a fraction deltaTime × speed of the remaining distance, so
                // motion eases out. For example, at 60 fps and speed 0.5, about 0.83 percent of
                // the gap is covered per frame.
                moveParentTrans.localPosition = Vector3.Lerp(moveParentTrans.localPosition, moveTargetPos, Time.deltaTime * bugMoveSpeed);
            }
        }
    }

    private void RandomBugType()
    {
        // The integer overload returns 1 to 5; type 1 is the one bug that never turns toward its
        // target.
        int pRandomType = Random.Range(1, 6);
        if (pRandomType == 1)
        {
            isNeedRotate = false;
        }
        // For example, type 3 with index 0 gives "bugs/puppy_clinic_bugs_03_01".
        targetAnimSpriteName = "bugs/puppy_clinic_bugs_0" + pRandomType.ToString() + "_0";
        selfUISprite.spriteName = targetAnimSpriteName + (selfSpriteIndex + 1).ToString();
        selfUISprite.MakePixelPerfect();
    }

    private Vector3[] RandomPositions()
    {
        Vector3[] pPositions = new Vector3[4];
        for (int i = 0; i < 4; i++)
        {
            // Builds four random points inside the same 504 by 324 area used for edge targets.
            pPositions[i] = new Vector3(Random.Range(-252, 252f), Random.Range(-162f, 162f), 0);
        }
        return pPositions;
    }

    private void OnItemClick(GameObject pObj)
    {
        // Movement stops, but Update keeps flipping frames while the tween plays forward.
        mIsCanMove = false;
        selfPlayTween.Play(true);
        mClinicController.MagnifierKillBugsProgress(gameObject);

    }
}
