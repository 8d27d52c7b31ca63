using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// Sits on a UI panel that has a TallenorUITransitionPlayer (the dress category panel). While
/// the panel is shown, the scene content root is moved aside, away from the screen side the
/// panel covers; when the panel hides, the content moves back. Only the offset this component
/// added is moved, so the scene's own focus, drag and pinch moves of the same root still add up.
/// </summary>
[AddComponentMenu("Game/UI/Scene Content Auto Evade")]
public class GameSceneContentAutoEvade : MonoBehaviour
{
    public bool evadedHorizontally = true;
    public bool evadedVertically = false;

    // How far the content moves aside, in the content root's local units, and how fast (per second).
    public Vector2 evadedDistance = new Vector2(0.5f, 0.3f);
    public float evadedSpeed = 2.0f;

    #region Data
    private Transform mEvadedRootTrans;
    private TallenorUITransitionPlayer mTransitionPlayer;
    private bool mIsEvading;
    private Vector3 mTargetOffset = Vector3.zero;
    private Vector3 mAppliedOffset = Vector3.zero;
    #endregion

    #region UNITY_MB_METHODS
    void Start()
    {
        mTransitionPlayer = GetComponent<TallenorUITransitionPlayer>();
        if (mTransitionPlayer != null)
        {
            mTransitionPlayer.onUIAppeared += OnPanelAppeared;
            mTransitionPlayer.onUIDisappeared += OnPanelDisappeared;
            mIsEvading = mTransitionPlayer.IsShowed;
        }
    }

    void LateUpdate()
    {
        if (mEvadedRootTrans == null)
        {
            return;
        }

        mTargetOffset = mIsEvading ? EvadeOffset() : Vector3.zero;
        Vector3 remaining = mTargetOffset - mAppliedOffset;
        float distance = remaining.magnitude;
        if (distance <= 0.0f)
        {
            return;
        }
        // Moves at evadedSpeed and lands exactly on the target on the last step.
        float step = evadedSpeed * Time.deltaTime;
        Vector3 nextOffset = (distance <= step) ? mTargetOffset : mAppliedOffset + remaining * (step / distance);
        mEvadedRootTrans.localPosition += nextOffset - mAppliedOffset;
        mAppliedOffset = nextOffset;
    }

    void OnDestroy()
    {
        if (mTransitionPlayer != null)
        {
            mTransitionPlayer.onUIAppeared -= OnPanelAppeared;
            mTransitionPlayer.onUIDisappeared -= OnPanelDisappeared;
        }
        // The content root outlives the scene UI, so it is put back where it was.
        RestoreRoot();
    }
    #endregion

    #region Evade
    /// <summary>
    /// The root whose content evades; a new root gets the old one's offset back first.
    /// </summary>
    public Transform EvadedRootTrans
    {
        set
        {
            if (mEvadedRootTrans == value)
            {
                return;
            }
            RestoreRoot();
            mEvadedRootTrans = value;
        }
    }

    private void OnPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        mIsEvading = true;
    }

    private void OnPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
        mIsEvading = false;
    }

    /// <summary>
    /// A panel on the right half of the screen pushes the content left, one on the lower half
    /// pushes it up, and the other way round.
    /// </summary>
    private Vector3 EvadeOffset()
    {
        Vector3 viewportPos = new Vector3(0.5f, 0.5f, 0.0f);
        Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        if (uiCamera != null)
        {
            viewportPos = uiCamera.WorldToViewportPoint(transform.position);
        }

        Vector3 offset = Vector3.zero;
        if (evadedHorizontally)
        {
            offset.x = (viewportPos.x >= 0.5f) ? -evadedDistance.x : evadedDistance.x;
        }
        if (evadedVertically)
        {
            offset.y = (viewportPos.y >= 0.5f) ? -evadedDistance.y : evadedDistance.y;
        }
        return offset;
    }

    private void RestoreRoot()
    {
        if (mEvadedRootTrans != null)
        {
            mEvadedRootTrans.localPosition -= mAppliedOffset;
        }
        mAppliedOffset = Vector3.zero;
    }
    #endregion
}
