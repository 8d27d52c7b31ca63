/*
 * Drives one scene through a per-frame lifecycle in Update. It waits for the controller, then
 * builds and shows its UI, content and background, plays, resumes, hides those elements and cleans
 * up, reporting each step to the ITallenorSceneManagerController it was given. Three
 * SceneElementType bitmasks record which categories the scene owns, which are hidden and which are
 * shown. Transition coroutines set the bits, and Update moves on only when the shown or hidden
 * mask equals the owned one. During play it subscribes to the controller's gesture recognizers for
 * its valid gestures and arbitrates between them with a priority map derived from subclass
 * inferiority lists. MainController must be assigned before Start runs Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.SceneManagement {

    public class TallenorSceneManagerBase : MonoBehaviour {

        /// <summary>
        /// Lifecycle states in the order Update moves through them. Clean compares them with &gt;
        /// and !=, so the declaration order is part of the logic.
        /// </summary>
        protected enum SceneStatus {
            None,
            SceneInit,
            SceneEnter,
            ScenePlay,
            SceneResume,
            SceneExit,
            SceneEnd,
        }

        /// <summary>
        /// Bit flags, so one value can hold several categories; for example UI | Content is 3. The
        /// owned, hidden and shown masks below are all combinations of these three bits.
        /// </summary>
        [System.Flags]
        protected enum SceneElementType {
            None = 0,
            UI = 1 << 0,
            Content = 1 << 1,
            Background = 1 << 2,
        }

        /// <summary>
        /// Supplies the readiness checks, lifecycle callbacks, camera, root transforms and gesture
        /// recognizers. Most methods dereference it without a null check.
        /// </summary>
        protected ITallenorSceneManagerController mMainController;

        protected SceneStatus mSceneStatus;
        /// <summary>
        /// Categories this scene builds. Subclasses set it in InitSceneElementTypes, and each
        /// Clean* method clears its own bit on teardown, so a later CleanScene skips categories
        /// already cleaned.
        /// </summary>
        protected SceneElementType mOwnedSceneElementTypes;
        /// <summary>
        /// InitScene sets this to the owned mask, and Update clears each bit as that category's
        /// show transition starts. The hide transitions set the bits back, and the SceneExit state
        /// waits until it equals the owned mask.
        /// </summary>
        protected SceneElementType mHidedSceneElementTypes;
        /// <summary>
        /// Set by the show transitions and cleared by Update as hiding starts. The SceneEnter state
        /// waits until it equals the owned mask.
        /// </summary>
        protected SceneElementType mShowedSceneElementTypes;

        protected Camera mMainCamera;
        protected Transform mContentRootTrans;
        protected Transform mBackgroundRootTrans;

        public  GameObject uiRootObjectPrefab;
        protected Transform mUiRootTrans;

        public GameObject sceneBackgroundObjectPrefab;

        /// <summary>
        /// Ray parameter along the camera's center ray at which the background is placed. It is
        /// computed once in Init, and only when the scene owns Background.
        /// </summary>
        protected float mBackgroundDistance;

        /// <summary>
        /// Captured by RecordInitSceneInfos in InitScene and written back by ResumeInitSceneInfos
        /// in CleanScene, so the shared roots end with the local position and scale they had before
        /// the scene built anything.
        /// </summary>
        protected Vector3 mContentRootOriginPos;
        protected Vector3 mContentRootOriginScale;
        protected Vector3 mBackgroundRootOriginPos;
        protected Vector3 mBackgroundRootOriginScale;

        /// <summary>
        /// Both RegisterTouchEvents and UnregisterTouchEvents read this mask, so it must not change
        /// between PlayStart and the unsubscribe, or the two will not match.
        /// </summary>
        protected TallenorGestureType mValidGestureTypes;
        /// <summary>
        /// Bits of gestures that have started and have not been finished or cancelled.
        /// </summary>
        private TallenorGestureType mActiveGestureTypes;
        /// <summary>
        /// Subclass-supplied map from a gesture to the gestures it overrides. Activating a key
        /// gesture cancels the active gestures in its array.
        /// </summary>
        protected Dictionary<TallenorGestureType, TallenorGestureType[]> mInferiorityGestureMaps;
        /// <summary>
        /// Inverse of the inferiority map, built by InitSceneGestures: each gesture maps to the OR
        /// of every gesture that lists it as an inferior.
        /// </summary>
        private Dictionary<TallenorGestureType, TallenorGestureType> mPriorityGestureMaps;

        /// <summary>
        /// Runs Init on the first frame, so mMainController must already be set; Init and Update
        /// both use it.
        /// </summary>
        private void Start() {
            Init();
        }

        /// <summary>
        /// Cleans up whatever stage the lifecycle has reached, then tells the controller that
        /// cleanup has finished.
        /// </summary>
        private void OnDestroy() {
            Clean();
            mMainController.OnSceneCleanEnd(this);
        }

        /// <summary>
        /// Handles exactly one state per frame. A state whose condition fails simply waits and is
        /// checked again on the next frame.
        /// </summary>
        private void Update() {
            switch (mSceneStatus) {
                case SceneStatus.None:
                    if (IsSceneReadyForInitialization) {
                        mSceneStatus = SceneStatus.SceneInit;
                    }
                    break;
                case SceneStatus.SceneInit:
                    // InitScene builds the owned elements and resets the masks to hidden = owned
                    // and shown = None, so each owned category below starts its show transition.
                    InitScene();
                    mSceneStatus = SceneStatus.SceneEnter;
                    mMainController.OnSceneWillEnter(this);
                    // Each bit is cleared from the hidden mask before its transition starts, so
                    // the masks never overlap. The base transitions set the shown bit before their
                    // first yield, so with those transitions the shown mask equals the owned mask
                    // by the end of this frame.
                    if (ContainElementCategory(mHidedSceneElementTypes, SceneElementType.Background)) {
                        RemoveElementCategory(ref mHidedSceneElementTypes, SceneElementType.Background);
                        StartCoroutine(BackgroundTransition(true));
                    }
                    if (ContainElementCategory(mHidedSceneElementTypes, SceneElementType.Content)) {
                        RemoveElementCategory(ref mHidedSceneElementTypes, SceneElementType.Content);
                        StartCoroutine(ContentTransition(true));
                    }
                    if (ContainElementCategory(mHidedSceneElementTypes, SceneElementType.UI)) {
                        RemoveElementCategory(ref mHidedSceneElementTypes, SceneElementType.UI);
                        StartCoroutine(UITransition(true));
                    }
                    break;
                case SceneStatus.SceneEnter:
                    // Play starts only when the controller is ready and every owned category has
                    // finished showing. Overridden transitions that span several frames hold the
                    // scene here until they set their bit.
                    if (IsSceneReadyForPlay && mShowedSceneElementTypes == mOwnedSceneElementTypes) {
                        PlayStart();
                        mMainController.OnSceneDidEnter(this);
                    }
                    break;
                case SceneStatus.ScenePlay:
                    // Per-frame play hook. The state leaves ScenePlay only when a subclass calls
                    // PlayEnd.
                    PlayUpdate();
                    break;
                case SceneStatus.SceneResume:
                    // For a retained scene, PlayEnd sets IsSceneResumed at once; otherwise the
                    // SceneResume coroutine sets it, and the scene waits here until it does.
                    if (IsSceneResumed) {
                        mSceneStatus = SceneStatus.SceneExit;
                        mMainController.OnSceneWillExit(this);
                        // A retained scene keeps background and content shown and hides only the
                        // UI. Otherwise background, content and then UI start hiding, each bit
                        // moving from the shown mask to the hidden mask.
                        if (!IsSceneRetained) {
                            if (ContainElementCategory(mShowedSceneElementTypes, SceneElementType.Background)) {
                                RemoveElementCategory(ref mShowedSceneElementTypes, SceneElementType.Background);
                                StartCoroutine(BackgroundTransition(false));
                            }
                            if (ContainElementCategory(mShowedSceneElementTypes, SceneElementType.Content)) {
                                RemoveElementCategory(ref mShowedSceneElementTypes, SceneElementType.Content);
                                StartCoroutine(ContentTransition(false));
                            }
                        }
                        if (ContainElementCategory(mShowedSceneElementTypes, SceneElementType.UI)) {
                            RemoveElementCategory(ref mShowedSceneElementTypes, SceneElementType.UI);
                            StartCoroutine(UITransition(false));
                        }
                    }
                    break;
                case SceneStatus.SceneExit:
                    // Cleanup waits until every owned category reports hidden and the controller
                    // allows exit. After that, the scene stays in SceneEnd and Update does nothing
                    // more.
                    if (mHidedSceneElementTypes == mOwnedSceneElementTypes && IsSceneReadyForExit) {
                        CleanScene();
                        mSceneStatus = SceneStatus.SceneEnd;
                        mMainController.OnSceneDidExit(this);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets up per-instance configuration once at Start: element types, gesture tables and, if
        /// needed, the background distance. The scene elements themselves are built later, in
        /// InitScene.
        /// </summary>
        protected virtual void Init() {
            if (mMainController == null) {
                Debug.LogError(GetType() + "(" + name + ")->Init: I need a Main Controller!!");
                Destroy(this);
            }

            // Element types must be set first, because the background check below reads the owned
            // mask.
            InitSceneElementTypes();
            InitSceneGestures();

            // background
            if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.Background)) {
                // Needs mMainCamera and mContentRootTrans, which the MainController setter copies
                // from the controller.
                InitBackgroundDistance();
            }
        }

        /// <summary>
        /// Called from OnDestroy to undo only what the lifecycle has reached so far.
        /// </summary>
        protected virtual void Clean() {
            // A scene destroyed in play still holds its touch handlers.
            if (mSceneStatus == SceneStatus.ScenePlay) {
                UnregisterTouchEvents();
            }
            // If the scene is destroyed after InitScene but before it reaches SceneEnd, retention
            // is forced off, so background and content are cleaned along with the UI. Before
            // InitScene nothing was built or recorded, so nothing is cleaned.
            if (mSceneStatus > SceneStatus.SceneInit && mSceneStatus != SceneStatus.SceneEnd) {
                IsSceneRetained = false;
                CleanScene();
            }
        }

        #region Main Control Handle

        /// <summary>
        /// Write-only. On assignment it caches the controller's camera and its content and
        /// background roots. Assigning null clears the controller but leaves the cached camera and
        /// roots unchanged.
        /// </summary>
        public virtual ITallenorSceneManagerController MainController {
            set {
                mMainController = value;
                if (mMainController != null) {
                    mMainCamera         = mMainController.SceneMainCamera;
                    mContentRootTrans   = mMainController.SceneContentRootTrans;
                    mBackgroundRootTrans = mMainController.SceneBackgroundRootTrans;
                }
            }
        }

        #endregion

        #region Scene

        // ========================================================================

        #region Private

        protected bool ContainElementCategory(SceneElementType pTypes, SceneElementType pSpecialCategory) {
            // True only when every bit of pSpecialCategory is set in pTypes. With None as the
            // category it is always true, since (x & 0) == 0.
            return ((pTypes & pSpecialCategory) == pSpecialCategory);
        }

        protected void RemoveElementCategory(ref SceneElementType pTypes, SceneElementType pSpecialCategory) {
            // Clears the category bits in place through ref. For example, UI | Content (3) with
            // Content (2) removed gives UI (1).
            pTypes &= (~pSpecialCategory);
        }

        /// <summary>
        /// The base class owns nothing. Overrides set mOwnedSceneElementTypes to the categories the
        /// scene builds; this runs in Init, well before InitScene reads the mask.
        /// </summary>
        protected virtual void InitSceneElementTypes() {
            mOwnedSceneElementTypes = SceneElementType.None;
            mHidedSceneElementTypes = SceneElementType.None;
            mShowedSceneElementTypes = SceneElementType.None;
        }

        /// <summary>
        /// Called when Update leaves SceneStatus.None. A retained scene skips building background
        /// and content, while UI is built on every pass.
        /// </summary>
        protected void InitScene() {

            // The root transforms are recorded before any element changes them, so CleanScene can
            // restore them.
            RecordInitSceneInfos();

            if (!IsSceneRetained) {
                if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.Background)) {
                    InitBackground();
                }
                if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.Content)) {
                    InitContent();
                }
            }
            if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.UI)) {
                InitUI();
            }

            if ((int)mOwnedSceneElementTypes == 0) {
                Debug.LogWarning(GetType() + "(" + name + ")->InitScene: NOTHING scene elements is initialized!!");
            }

            // Runs after InitUI, so the sound switch reaches the newly created UI root.
            ProcessWhenSceneInited();

            // Every owned category starts out hidden; Update then starts the show transitions.
            mShowedSceneElementTypes = SceneElementType.None;
            mHidedSceneElementTypes = mOwnedSceneElementTypes;
        }

        protected virtual void ProcessWhenSceneInited() {
            // Applies the controller's music setting to the scene's UI sounds.
            SwitchSceneSound(mMainController.MusicIsOn);
        }

        /// <summary>
        /// Tears down in the reverse of InitScene's order: first UI, then content and background
        /// unless retained, then the root transforms are restored.
        /// </summary>
        protected void CleanScene() {
            if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.UI)) {
                CleanUI();
            }
            if (!IsSceneRetained) {
                if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.Content)) {
                    CleanContent();
                }
                if (ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.Background)) {
                    CleanBackground();
                }
            }

            ResumeInitSceneInfos();
        }

        /// <summary>
        /// Either root may be null; only the roots that exist are recorded, and
        /// ResumeInitSceneInfos checks the same way.
        /// </summary>
        protected virtual void RecordInitSceneInfos() {
            if (mContentRootTrans != null) {
                mContentRootOriginPos = mContentRootTrans.localPosition;
                mContentRootOriginScale = mContentRootTrans.localScale;
            }
            if (mBackgroundRootTrans != null) {
                mBackgroundRootOriginPos = mBackgroundRootTrans.localPosition;
                mBackgroundRootOriginScale = mBackgroundRootTrans.localScale;
            }
        }

        protected virtual void ResumeInitSceneInfos() {
            if (mContentRootTrans != null) {
                mContentRootTrans.localPosition = mContentRootOriginPos;
                mContentRootTrans.localScale = mContentRootOriginScale;
            }
            if (mBackgroundRootTrans != null) {
                mBackgroundRootTrans.localPosition = mBackgroundRootOriginPos;
                mBackgroundRootTrans.localScale = mBackgroundRootOriginScale;
            }
        }

        /// <summary>
        /// By default, each readiness check just forwards the controller's answer; overrides can
        /// add scene-specific conditions.
        /// </summary>
        protected virtual bool IsSceneReadyForInitialization {
            get {
                return mMainController.IsReadyForSceneInit;
            }
        }

        protected virtual bool IsSceneReadyForPlay {
            get {
                return mMainController.IsReadyForScenePlay;
            }
        }

        protected virtual bool IsSceneReadyForExit {
            get {
                return mMainController.IsReadyForSceneExit;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// When true, InitScene and CleanScene skip background and content, the exit phase leaves
        /// them shown, and PlayEnd marks the scene resumed at once.
        /// </summary>
        public bool IsSceneRetained { get; set; }
        /// <summary>
        /// Set by PlayEnd for retained scenes, or by SceneResume otherwise. Update waits on it in
        /// SceneResume.
        /// </summary>
        public bool IsSceneResumed { get; protected set; }

        /// <summary>
        /// The default sets the flag before its first yield, so it is already true when
        /// StartCoroutine returns in PlayEnd. Overrides can yield across frames to delay the exit.
        /// </summary>
        protected virtual IEnumerator SceneResume() {
            IsSceneResumed = true;
            yield return null;
        }

        #endregion

        #endregion

        // ========================================================================

        #region UI

        #region Private

        protected virtual void InitUI() {

            // Builds the UI only when a prefab is assigned. The owned check repeats InitScene's,
            // so a direct call also respects the mask.
            if (uiRootObjectPrefab != null && ContainElementCategory(mOwnedSceneElementTypes, SceneElementType.UI)) {
                AlbeZoPanelGuideManager.Instance.SetUIRootName(uiRootObjectPrefab.name);

                // When the active Unity scene is not named "Main", or the prefab name ends with
                // "Photo" or "Dress", ADManager.Instance.changeSceneADIndex is advanced modulo 2.
                // From 0 it becomes 1; from 1 it becomes 2, logs, and wraps to 0. So the log fires
                // on every second qualifying UI build.
                if ((UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Main") || uiRootObjectPrefab.name.EndsWith("Photo") || uiRootObjectPrefab.name.EndsWith("Dress"))
                {
                    ADManager.Instance.changeSceneADIndex++;
                    if (ADManager.Instance.changeSceneADIndex == 2)
                    {
                        Debug.Log("chapingguanggaotanchu");
                    }
                    ADManager.Instance.changeSceneADIndex %= 2;
                }
                // The instance is parented under the controller's UI root. On failure mUiRootTrans
                // stays null, and CleanUI and SwitchSceneSound both check for that.
                GameObject uiRootInstance = TallenorGlobalDefs.AddChild(mMainController.SceneUIRootTrans.gameObject, uiRootObjectPrefab);
                if (uiRootInstance != null) {
                    mUiRootTrans = uiRootInstance.transform;
                } else {
                    Debug.LogWarning(GetType() + "->InitUI: instance ui root failed!");
                }
            }
        }

        /// <summary>
        /// Destroys the instantiated UI root, then drops the UI bit from the owned mask.
        /// </summary>
        protected virtual void CleanUI() {
            if (mUiRootTrans != null) {
                Destroy(mUiRootTrans.gameObject);
                mUiRootTrans = null;
            }
            RemoveElementCategory(ref mOwnedSceneElementTypes, SceneElementType.UI);
        }

        /// <summary>
        /// The base transition is instant: the bit is set before the first yield, so Update sees it
        /// in the frame the coroutine starts. Overrides that animate must still set the bit at the
        /// end, or Update waits forever in SceneEnter or SceneExit.
        /// </summary>
        protected virtual IEnumerator UITransition(bool pShow) {
            if (pShow) {
                mShowedSceneElementTypes |= SceneElementType.UI;
            } else {
                mHidedSceneElementTypes |= SceneElementType.UI;
            }
            yield return null;
        }

        #endregion

        #endregion

        // ========================================================================

        #region Content

        #region Private

        protected virtual void InitContent() {
            // Nothing here
        }

        /// <summary>
        /// Only clears the owned bit; the base class builds no content.
        /// </summary>
        protected virtual void CleanContent() {
            RemoveElementCategory(ref mOwnedSceneElementTypes, SceneElementType.Content);
        }

        /// <summary>
        /// Same pattern as UITransition, applied to the Content bit.
        /// </summary>
        protected virtual IEnumerator ContentTransition(bool pShow) {
            if (pShow) {
                mShowedSceneElementTypes |= SceneElementType.Content;
            } else {
                mHidedSceneElementTypes |= SceneElementType.Content;
            }
            yield return null;
        }

        #endregion

        #endregion

        // ========================================================================

        #region Background

        #region Private

        protected virtual void InitBackground() {
            // Fits the background root to the camera view at the distance computed in Init. The
            // root must have a Collider, which is enabled while the scene uses it.
            TallenorGlobalDefs.AdjustTransformToFillCameraViewArea(mBackgroundRootTrans, mMainCamera, mBackgroundDistance, 0.5f);
            mBackgroundRootTrans.GetComponent<Collider>().enabled = true;
        }

        /// <summary>
        /// The root comes from the controller, so it is not destroyed here; only its collider is
        /// switched off.
        /// </summary>
        protected virtual void CleanBackground() {
            if (mBackgroundRootTrans != null) {
                mBackgroundRootTrans.GetComponent<Collider>().enabled = false;
            }
            RemoveElementCategory(ref mOwnedSceneElementTypes, SceneElementType.Background);
        }

        /// <summary>
        /// Same pattern as UITransition, applied to the Background bit.
        /// </summary>
        protected virtual IEnumerator BackgroundTransition(bool pShow) {
            if (pShow) {
                mShowedSceneElementTypes |= SceneElementType.Background;
            } else {
                mHidedSceneElementTypes |= SceneElementType.Background;
            }
            yield return null;
        }

        protected virtual void InitBackgroundDistance() {
            // Casts a ray through the screen center (pixel sizes halved with integer division) and
            // finds the ray parameter where it reaches the content root's z plane, then doubles
            // it. Example: origin z = -10, direction z = 1 and content z = 0 give (0 - -10) / 1 *
            // 2 = 20. A direction with no z component makes the float division produce infinity or
            // NaN.
            Ray backgroundCenterRay = mMainCamera.ScreenPointToRay(new Vector3(mMainCamera.pixelWidth / 2, mMainCamera.pixelHeight / 2, 0f));
            mBackgroundDistance = (mContentRootTrans.position.z - backgroundCenterRay.origin.z) / backgroundCenterRay.direction.z * 2f;
        }

        /// <summary>
        /// Returns null when there is no prefab, the child cannot be created or it has no
        /// UITexture. pPrefab takes precedence over sceneBackgroundObjectPrefab, and pScale is
        /// applied as the child's local scale.
        /// </summary>
        protected UITexture GenerateBackgroundUiTexture(Vector3 pScale, int pDepth = 0, GameObject pPrefab = null, string pTextureResName = null) {

            GameObject backgroundPrefab = pPrefab ?? sceneBackgroundObjectPrefab;
            if (backgroundPrefab == null) {
                return null;
            }

            GameObject backgroundObj = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject, backgroundPrefab);
            if (!backgroundObj) {
                return null;
            }

            backgroundObj.transform.localScale = pScale;

            UITexture backgroundUiTexture = backgroundObj.GetComponent<UITexture>();
            if (!backgroundUiTexture) {
                return null;
            }

            // The texture is cleared and the widget set to 2 by 2 before any load, so a missing
            // resource leaves an empty widget of known size and depth.
            backgroundUiTexture.mainTexture = null;
            backgroundUiTexture.depth = pDepth;
            backgroundUiTexture.width = 2;
            backgroundUiTexture.height = 2;

            // The texture is loaded through the platform-specific loader, and its UV rect is
            // normalized only if the load succeeds.
            if (!string.IsNullOrEmpty(pTextureResName)) {
                Texture backgroundTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pTextureResName);
                if (backgroundTexture != null) {
                    backgroundUiTexture.mainTexture = backgroundTexture;
                    TallenorGlobalDefs.NormalizeUITextureUVRect(backgroundUiTexture, false);
                }
            }

            return backgroundUiTexture;
        }

        #endregion

        #endregion

        // ========================================================================

        #region Play

        #region Private

        protected virtual void PlayStart() {
            // Subscribes before entering ScenePlay. Clean checks for ScenePlay to decide whether
            // to unsubscribe, so the status and the subscriptions must stay paired.
            RegisterTouchEvents();
            mSceneStatus = SceneStatus.ScenePlay;
        }

        protected virtual void PlayUpdate() {
            // Nothing here for Base
        }

        /// <summary>
        /// Called by subclasses to end play. It unsubscribes while the status is still ScenePlay,
        /// so Clean will not unsubscribe a second time.
        /// </summary>
        protected virtual void PlayEnd() {
            UnregisterTouchEvents();
            mSceneStatus = SceneStatus.SceneResume;
            IsSceneResumed = IsSceneRetained;
            if (!IsSceneResumed) {
                StartCoroutine(SceneResume());
            }
        }

        #endregion

        #endregion

        // ========================================================================

        #region Gesture Handle

        #region Gesture Reconginzer Status

        private void InitSceneGestures() {
            // Subclasses first supply the valid gestures and the inferiority map; the priority map
            // is then derived from them.
            InitSceneGestureTypes();
            InitSceneGestureMaps();

            mPriorityGestureMaps = new Dictionary<TallenorGestureType, TallenorGestureType>();
            // Example: the inferiority map {Pinch: [Drag, Tap], TwoFingerDrag: [Drag]} yields the
            // priority map {Drag: Pinch | TwoFingerDrag, Tap: Pinch}. A null array contributes
            // nothing, and a repeated entry ORs in the same bit again.
            foreach (KeyValuePair<TallenorGestureType, TallenorGestureType[]> initKeyVal in mInferiorityGestureMaps) {
                TallenorGestureType superGestureVal = initKeyVal.Key;
                TallenorGestureType[] inferiorGestureVals = initKeyVal.Value;
                if (inferiorGestureVals != null) {
                    foreach (TallenorGestureType inferiorGestureVal in inferiorGestureVals) {
                        TallenorGestureType priorityGestureVal = TallenorGestureType.None;
                        // A new entry starts at None, so the OR below stores the first superior;
                        // later superiors are ORed onto the existing value.
                        if (mPriorityGestureMaps.ContainsKey(inferiorGestureVal)) {
                            priorityGestureVal = mPriorityGestureMaps[inferiorGestureVal];
                        } else {
                            mPriorityGestureMaps.Add(inferiorGestureVal, priorityGestureVal);  
                        }
                        mPriorityGestureMaps[inferiorGestureVal] = priorityGestureVal | superGestureVal;
                    }
                }
            }
        }

        protected virtual void InitSceneGestureTypes() {
            mValidGestureTypes = TallenorGestureType.None;
        }

        protected virtual void InitSceneGestureMaps() {
            mInferiorityGestureMaps = new Dictionary<TallenorGestureType, TallenorGestureType[]>();
        }

        /// <summary>
        /// Returns false, changing nothing, when any gesture that outranks pGestureType is active.
        /// Otherwise it sets the gesture's bit, cancels the gestures it outranks and returns true,
        /// so the caller may process it.
        /// </summary>
        private bool ActivateGesture(TallenorGestureType pGestureType) {
            if (HasActivedPriorityGestures(pGestureType)) {
                return false;
            }
            mActiveGestureTypes |= pGestureType;
            CancelMappedInferiorityrGestures(pGestureType);
            return true;
        }

        private void DeactivateGesture(TallenorGestureType pGestureType) {
            mActiveGestureTypes &= (~pGestureType);
        }

        /// <summary>
        /// True only when all bits of pGestureType are active.
        /// </summary>
        protected bool IsGestureActive(TallenorGestureType pGestureType) {
            return ((mActiveGestureTypes & pGestureType) == pGestureType);
        }

        /// <summary>
        /// False for a gesture that has no superior. Otherwise true when any of its superiors' bits
        /// is active.
        /// </summary>
        private bool HasActivedPriorityGestures(TallenorGestureType pGestureType) {
            if (!mPriorityGestureMaps.ContainsKey(pGestureType)) {
                return false;
            }
            TallenorGestureType priorityGestureType = mPriorityGestureMaps[pGestureType];
            return ((priorityGestureType & mActiveGestureTypes) != 0);
        }

        /// <summary>
        /// Clears each fully active inferior and recurses into that inferior's own inferiors. Each
        /// recursion is preceded by clearing an active bit, so even a cyclic map terminates.
        /// Continuous gestures cancelled this way ignore their later Updated and Ended phases.
        /// </summary>
        private void CancelMappedInferiorityrGestures(TallenorGestureType pGestureType) {
            if (!mInferiorityGestureMaps.ContainsKey(pGestureType)) {
                return;
            }
            TallenorGestureType[] inferiorGestureVals = mInferiorityGestureMaps[pGestureType];
            if (inferiorGestureVals == null) {
                return;
            }
            foreach (TallenorGestureType inferiorGestureVal in inferiorGestureVals) {
                if ((mActiveGestureTypes & inferiorGestureVal) == inferiorGestureVal) {
                    mActiveGestureTypes &= (~inferiorGestureVal);
                    CancelMappedInferiorityrGestures(inferiorGestureVal);
                }
            }
        }

        #endregion

        #region Unity Event Handle

        /// <summary>
        /// One subscription per valid gesture bit. Down and Up attach to the finger events instead
        /// of OnGesture.
        /// </summary>
        private void RegisterTouchEvents() {
            if ((mValidGestureTypes & TallenorGestureType.Tap) == TallenorGestureType.Tap) {
                mMainController.GestureTapRecognizer.OnGesture += OnSceneTap;
            }
            if ((mValidGestureTypes & TallenorGestureType.Drag) == TallenorGestureType.Drag) {
                mMainController.GestureDragRecognizer.OnGesture += OnSceneDrag;
            }
            if ((mValidGestureTypes & TallenorGestureType.Pinch) == TallenorGestureType.Pinch) {
                mMainController.GesturePinchRecognizer.OnGesture += OnScenePinch;
            }
            if ((mValidGestureTypes & TallenorGestureType.Swipe) == TallenorGestureType.Swipe) {
                mMainController.GestureSwipeRecognizer.OnGesture += OnSceneSwipe;
            }
            if ((mValidGestureTypes & TallenorGestureType.TwoFingerDrag) == TallenorGestureType.TwoFingerDrag) {
                mMainController.GestureTwoFingerDragRecognizer.OnGesture += OnSceneTwoFingerDrag;
            }
            if ((mValidGestureTypes & TallenorGestureType.Down) == TallenorGestureType.Down) {
                mMainController.GestureFingerDownRecognizer.OnFingerDown += OnScenePress;
            }
            if ((mValidGestureTypes & TallenorGestureType.Up) == TallenorGestureType.Up) {
                mMainController.GestureFingerUpRecognizer.OnFingerUp += OnSceneUp;
            }
        }

        /// <summary>
        /// Mirrors RegisterTouchEvents and is driven by the same mValidGestureTypes mask.
        /// </summary>
        private void UnregisterTouchEvents() {
            if ((mValidGestureTypes & TallenorGestureType.Tap) == TallenorGestureType.Tap) {
                mMainController.GestureTapRecognizer.OnGesture -= OnSceneTap;
            }
            if ((mValidGestureTypes & TallenorGestureType.Drag) == TallenorGestureType.Drag) {
                mMainController.GestureDragRecognizer.OnGesture -= OnSceneDrag;
            }
            if ((mValidGestureTypes & TallenorGestureType.Pinch) == TallenorGestureType.Pinch) {
                mMainController.GesturePinchRecognizer.OnGesture -= OnScenePinch;
            }
            if ((mValidGestureTypes & TallenorGestureType.Swipe) == TallenorGestureType.Swipe) {
                mMainController.GestureSwipeRecognizer.OnGesture -= OnSceneSwipe;
            }
            if ((mValidGestureTypes & TallenorGestureType.TwoFingerDrag) == TallenorGestureType.TwoFingerDrag) {
                mMainController.GestureTwoFingerDragRecognizer.OnGesture -= OnSceneTwoFingerDrag;
            }
            if ((mValidGestureTypes & TallenorGestureType.Down) == TallenorGestureType.Down) {
                mMainController.GestureFingerDownRecognizer.OnFingerDown -= OnScenePress;
            }
            if ((mValidGestureTypes & TallenorGestureType.Up) == TallenorGestureType.Up) {
                mMainController.GestureFingerUpRecognizer.OnFingerUp -= OnSceneUp;
            }
        }

        /// <summary>
        /// Scene touches are allowed only when the last UICamera raycast hit no collider, so
        /// touches on UI widgets do not reach the scene.
        /// </summary>
        protected virtual bool AllowSceneTouch {
            get {
                return (UICamera.lastHit.collider == null);
            }
        }

        // Scene Gesture
        private void OnSceneTap(TapGesture pTapGesture) {
            if (!AllowSceneTouch) {
                // Nothing to do because touch collider aready happened.
                return;
            }
            // A tap is activated, processed and deactivated within this one call. Its bit exists
            // only long enough to be refused by active superiors and to cancel active inferiors.
            if (!ActivateGesture(TallenorGestureType.Tap)) {
                return;
            }
            ProcessSceneTap(pTapGesture);
            DeactivateGesture(TallenorGestureType.Tap);
        }

        // Scene Press Gesture
        private void OnScenePress(FingerDownEvent pDownEvent) {
            // Press and Up skip gesture activation, so priorities neither block them nor are
            // changed by them.
            if (!AllowSceneTouch) {
                // Nothing to do because touch collider aready happened.
                return;
            }
            ProcessScenePress(pDownEvent);
        }

        // Scene Up Gesture
        private void OnSceneUp(FingerUpEvent pUpEvent) {
            if (!AllowSceneTouch) {
                // Nothing to do because touch collider aready happened.
                return;
            }
            ProcessSceneUp(pUpEvent);
        }

        /// <summary>
        /// The AfterBase hook runs first; if it returns true, the BeforeBase hook is skipped.
        /// BeforeBase's return value is ignored.
        /// </summary>
        private void ProcessSceneTap(TapGesture pTapGesture) {
            if (ProcessSceneTapAfterBase(pTapGesture)) {
                return;
            }
            ProcessSceneTapBeforeBase(pTapGesture);
        }

        protected virtual bool ProcessSceneTapAfterBase(TapGesture pTapGesture) {
            // Nothing here
            return false;
        }

        protected virtual bool ProcessSceneTapBeforeBase(TapGesture pTapGesture) {
            // Nothing here
            return true;
        }

        // ------------------------------------------------------------------------


        protected virtual bool ProcessScenePress(FingerDownEvent pDownEvent) {
            // Nothing here
            return false;
        }

        // ------------------------------------------------------------------------


        protected virtual bool ProcessSceneUp(FingerUpEvent pUpEvent) {
            // Nothing here
            return false;
        }

        // ------------------------------------------------------------------------

        // Scene Drag Gesture
        private void OnSceneDrag(DragGesture pDragGesture) {
            // A drag is accepted only at Started, and only when its start point is on screen, no
            // UI collider was hit and no higher-priority gesture is active. Later phases are
            // processed only while the Drag bit is still set.
            ContinuousGesturePhase gesturePhase = pDragGesture.Phase;
            switch (gesturePhase) {
                case ContinuousGesturePhase.Started:
                    if (!new Rect(0, 0, Screen.width, Screen.height).Contains(pDragGesture.Position)) {
                        break;
                    }
                    if (AllowSceneTouch) {
                        if (ActivateGesture(TallenorGestureType.Drag)) {
                            ProcessSceneDrag(pDragGesture);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Updated:
                    if (IsGestureActive(TallenorGestureType.Drag)) {
                        ProcessSceneDrag(pDragGesture);
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    // Ended processes the final phase and then releases the bit. If the drag was
                    // already cancelled by a superior, nothing happens here.
                    if (IsGestureActive(TallenorGestureType.Drag)) {
                        ProcessSceneDrag(pDragGesture);
                        DeactivateGesture(TallenorGestureType.Drag);
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the same hook order as ProcessSceneTap.
        /// </summary>
        private void ProcessSceneDrag(DragGesture pDragGesture) {
            if (ProcessSceneDragAfterBase(pDragGesture)) {
                return;
            }
            ProcessSceneDragBeforeBase(pDragGesture);
        }

        protected virtual bool ProcessSceneDragAfterBase(DragGesture pDragGesture) {
            // Nothing here
            return false;
        }

        protected virtual bool ProcessSceneDragBeforeBase(DragGesture pDragGesture) {
            // Nothing here
            return true;
        }

        // ------------------------------------------------------------------------

        // Scene Two Finger Drag Gesture
        private void OnSceneTwoFingerDrag(DragGesture pDragGesture) {
            // Same acceptance and phase rules as OnSceneDrag, applied to the TwoFingerDrag bit.
            ContinuousGesturePhase gesturePhase = pDragGesture.Phase;
            switch (gesturePhase) {
                case ContinuousGesturePhase.Started:
                    if (!new Rect(0, 0, Screen.width, Screen.height).Contains(pDragGesture.Position)) {
                        break;
                    }
                    if (AllowSceneTouch) {
                        if (ActivateGesture(TallenorGestureType.TwoFingerDrag)) {
                            ProcessSceneTwoFingerDrag(pDragGesture);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Updated:
                    if (IsGestureActive(TallenorGestureType.TwoFingerDrag)) {
                        ProcessSceneTwoFingerDrag(pDragGesture);
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    if (IsGestureActive(TallenorGestureType.TwoFingerDrag)) {
                        ProcessSceneTwoFingerDrag(pDragGesture);
                        DeactivateGesture(TallenorGestureType.TwoFingerDrag);
                    }
                    break;
            }
        }

        private void ProcessSceneTwoFingerDrag(DragGesture pDragGesture) {
            if (ProcessSceneTwoFingerDragAfterBase(pDragGesture)) {
                return;
            }
            ProcessSceneTwoFingerDragBeforeBase(pDragGesture);
        }

        protected virtual bool ProcessSceneTwoFingerDragAfterBase(DragGesture pDragGesture) {
            // Nothing here
            return false;
        }

        protected virtual bool ProcessSceneTwoFingerDragBeforeBase(DragGesture pDragGesture) {
            // Nothing here
            return true;
        }

        // ------------------------------------------------------------------------

        // Scene Pinch Gesture
        private void OnScenePinch(PinchGesture pPinchGesture) {
            // Same rules as OnSceneDrag, applied to the Pinch bit. An accepted pinch also cancels
            // whatever active gestures the inferiority map lists under Pinch.
            ContinuousGesturePhase gesturePhase = pPinchGesture.Phase;
            switch (gesturePhase) {
                case ContinuousGesturePhase.Started:
                    if (!new Rect(0, 0, Screen.width, Screen.height).Contains(pPinchGesture.Position)) {
                        break;
                    }
                    if (AllowSceneTouch) {
                        if (ActivateGesture(TallenorGestureType.Pinch)) {
                            ProcessScenePinch(pPinchGesture);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Updated:
                    if (IsGestureActive(TallenorGestureType.Pinch)) {
                        ProcessScenePinch(pPinchGesture);
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    if (IsGestureActive(TallenorGestureType.Pinch)) {
                        ProcessScenePinch(pPinchGesture);
                        DeactivateGesture(TallenorGestureType.Pinch);
                    }
                    break;
            }
        }

        private void ProcessScenePinch(PinchGesture pPinchGesture) {
            if (ProcessScenePinchAfterBase(pPinchGesture)) {
                return;
            }
            ProcessScenePinchBeforeBase(pPinchGesture);
        }

        protected virtual bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture) {
            // Nothing here
            return false;
        }

        protected virtual bool ProcessScenePinchBeforeBase(PinchGesture pPinchGesture) {
            // Nothing here
            return true;
        }

        // ------------------------------------------------------------------------

        // Scene Swipe Gesture
        private void OnSceneSwipe(SwipeGesture pSwipeGesture) {
            // A swipe is handled as one discrete event, with the same activate, process and
            // deactivate sequence as a tap.
            if (!AllowSceneTouch) {
                // Nothing to do because touch collider aready happened
                return;
            }
            if (!ActivateGesture(TallenorGestureType.Swipe)) {
                return;
            }
            ProcessSceneSwipe(pSwipeGesture);
            DeactivateGesture(TallenorGestureType.Swipe);
        }

        private void ProcessSceneSwipe(SwipeGesture pSwipeGesture) {
            if (ProcessSceneSwipeAfterBase(pSwipeGesture)) {
                return;
            }
            ProcessSceneSwipeBeforeBase(pSwipeGesture);
        }

        protected virtual bool ProcessSceneSwipeAfterBase(SwipeGesture pSwipeGesture) {
            // Nothing here
            return false;
        }

        protected virtual bool ProcessSceneSwipeBeforeBase(SwipeGesture pSwipeGesture) {
            // Nothing here
            return true;
        }

        #endregion

        #endregion

        // ========================================================================

        #region Keyboard Back Button

        public virtual bool ProcessBackEvent() {
            // By default the back event is reported as not handled; overrides return true when
            // they consume it.
            return false;
        }

        #endregion

        // ========================================================================

        #region Special Service

        //特殊处理的边界情况 临时修复声音开关问题
        public virtual void SwitchSceneSound(bool pEnabled) {
            // Sets the enabled state of every UIPlaySound under the UI root, including inactive
            // children. It does nothing until InitUI has created the root.
            if (mUiRootTrans != null) {
                UIPlaySound[] uiPlaySounds = mUiRootTrans.GetComponentsInChildren<UIPlaySound>(true);
                if (uiPlaySounds != null) {
                    foreach (UIPlaySound p in uiPlaySounds) {
                        p.enabled = pEnabled;
                    }
                }
            }
        }

        #endregion

        // ========================================================================

    } // Class:TallenorSceneManagerBase

} // Namespace:RenreRia.SceneManagement
