/*
 * Extends the NGUI drag-and-drop item with callbacks for drag start, move and release, and with
 * flags that can freeze the item or cut a drag short. mIsCollision is set from outside through
 * IsCollision. Once set, it blocks move callbacks and base movement for the rest of the drag, and
 * on release it skips the move-back and the base release. It is cleared at the start and end of
 * each drag. Start caches components from this object, its parents and its children, which
 * read-only properties then expose.
 */
using System;
using UnityEngine;

/// <summary>
/// 控制拖拽物体的移动.
/// </summary>
[AddComponentMenu("Game/UI/GameDragDropItem")]
public class GameUIDragDropItem : UIDragDropItem {

    /// <summary>
    /// delegate,进行拖拽开始的委托.
    /// </summary>
    public Action<GameUIDragDropItem> onDragDorpItemStart;
    /// <summary>
    /// delegate,进行拖拽的委托.
    /// </summary>
    public Action<GameUIDragDropItem> onDragDorpItem;
    /// <summary>
    /// delegate,进行拖拽结束的委托.
    /// </summary>
    public Action<GameUIDragDropItem> onDragDorpItemRelease;

    /// <summary>
    /// 拖拽物体的唯一标示.
    /// </summary>
    public GameItemId mItemId;

    /// <summary>
    /// 标记拖拽物体发生过碰撞信息.
    /// </summary>
    bool mIsCollision;
    /// <summary>
    /// 标记是否为进行物体的大小缩放.
    /// </summary>
    public bool isChangeScale;
    /// <summary>
    /// 标记是否进行物体位置的偏移.
    /// </summary>
    public bool isNeedOffSetPos;

    // 物体位置的偏移情况.
    public Vector3 offSetLocalPos;

	/// <summary>
	/// Found among the parents in Start; used to turn touch screen positions into world positions
	/// when isNeedOffSetPos is set.
	/// </summary>
	protected Camera mUICamera;
    private GameUIChangeWidgetDepth selfChangeUIDepth;
    private UISlider selfEffectUISlicder;
    private UIPlayTween selfUIPlayTween;
    private ParticleSystem selfParticleSystem;
    private UISprite selfUISprite;
    public GameObject childEffectObj;
    private GameClinicPlayToolEffect selfPlayToolEffect;
    private GameClinicTipController selfToolTipController;

    /// <summary>
    /// 标记物体是否可以进行移动.
    /// </summary>
    bool mIsCanMove = true;
    /// <summary>
    /// Write-only. Setting it to true makes the rest of the current drag be ignored.
    /// </summary>
    public bool IsCollision
    {
        set
        {
            mIsCollision = value;
        }
    }

    public bool IsCanMove
    {
        set
        {
            mIsCanMove = value;
        }
    }

    /// <summary>
    /// When true, a release over a surface with no collision tweens the item back to its local
    /// origin.
    /// </summary>
    public bool isAutoMoveback = true;

    public Vector3 targetScale = Vector3.one * 1.1f;

    public bool IsCompleted {get;set;}

    public int SelfMessionStatus {get;set;}

    // Use this for initialization
    void Start () {
        base.Start();
        mUICamera = this.transform.GetComponentInParent<Camera>();
        selfChangeUIDepth = this.transform.GetComponent<GameUIChangeWidgetDepth>();
        selfEffectUISlicder = this.transform.GetComponentInChildren<UISlider>();
        selfUIPlayTween = this.transform.GetComponentInParent<UIPlayTween>();
        selfParticleSystem = this.transform.GetComponentInChildren<ParticleSystem>();
        selfUISprite = this.transform.GetComponent<UISprite>();
        selfPlayToolEffect = this.transform.GetComponent<GameClinicPlayToolEffect>();
        selfToolTipController = this.transform.GetComponent<GameClinicTipController>();
    }

    // Update is called once per frame
    void Update () {
        base.Update();
    }

    /// <summary>
    /// 鼠标（触摸）拖动开始后进行调用.
    /// </summary>
    protected override void OnDragDropStart()
    {
        // Cleared at each drag start so that a collision from the previous drag does not block
        // this one.
        mIsCollision = false;
        if(onDragDorpItemStart != null)
        {
            // The start callback fires even when mIsCanMove is false, so listeners still hear
            // about drags of a frozen item.
            onDragDorpItemStart(this);
        }
        if (mIsCanMove){
           
            base.OnDragDropStart();
        } 
    }

    /// <summary>
    /// 进行拖拽移动过程的调用.
    /// </summary>
    protected override void OnDragDropMove(Vector2 delta)
    {
        // Once a collision is flagged, neither the move callback nor the base movement runs for
        // the rest of the drag.
        if (!mIsCollision)
        {
            if(onDragDorpItem != null)
            {
                onDragDorpItem(this);
            }
            if (mIsCanMove)
            {
                base.OnDragDropMove(delta);

                if (isNeedOffSetPos)
                {
                    // Places the item under the finger, then shifts it by offSetLocalPos in its
                    // own local space. For example, (0, 0.1, 0) puts it slightly above the touch
                    // in the item's frame, and the item's scale and rotation change the actual
                    // distance.
                    Vector3 posToScreen = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0);
                    mTrans.position = mUICamera.ScreenToWorldPoint(posToScreen);

                    mTrans.position = mTrans.TransformPoint(offSetLocalPos);
                }     
            }
        }
    }

    public void StopDraging() {
        // Clearing mDragging ends NGUI's drag tracking for the item.
        mDragging = false;
    }

    public void ForceResume() {
        StopDraging();
        // Calls the base release directly and skips the override, so no release callback fires and
        // mIsCollision is left as it was.
        base.OnDragDropRelease(null);
    }

    /// <summary>
    /// 拖拽操作结束之后的逻辑.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface)
    {   
        Debug.LogWarning("OnDragDropRelease");
        // A release over a surface with no collision snaps the item back to local (0, 0, 0) in 0.2
        // s.
        if (surface != null && !mIsCollision)
        {
            if (isAutoMoveback)
            {
                iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
            }
        }
        // The release callback fires regardless of collision or movability, and before the base
        // release.
        if(onDragDorpItemRelease != null)
        {
            onDragDorpItemRelease(this);
        }
        if (mIsCanMove && !mIsCollision){
            base.OnDragDropRelease(surface);
        }
        // Reset last so that the next drag starts with no collision.
        mIsCollision = false;
        
    }

    public GameUIChangeWidgetDepth SelfChangeUIDepth
    {
        get
        {
            return this.selfChangeUIDepth;
        }
    }

    public UISlider SelfUISlider
    {
        get
        {
            return this.selfEffectUISlicder;
        }
    }

    public UIPlayTween SelfUIPlayTween
    {
        get
        {
            return this.selfUIPlayTween;
        }
    }

    public ParticleSystem SelfParticleSystem
    {
        get
        {
            return this.selfParticleSystem;
        }
    }

    public UISprite SelfUISprite
    {
        get
        {
            return this.selfUISprite;
        }
    }

    public GameClinicPlayToolEffect SelfPlayToolEffect
    {
        get
        {
            return this.selfPlayToolEffect;
        }
    }

    public GameClinicTipController SelfToolTipController
    {
        get
        {
            return this.selfToolTipController;
        }
    }
}
