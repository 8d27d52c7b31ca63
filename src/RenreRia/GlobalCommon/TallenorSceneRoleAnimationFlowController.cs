/*
 * Plays a randomized sequence of clips on a set of role Animations. A hidden focus follower and
 * one or more camera followers move along iTween paths or track a role bone, and the given camera
 * is parented to one camera follower at a time. AnimFlowPlay stores the inputs and starts the
 * first clip. Each clip picks its animation steps, starts a coroutine that plays them one after
 * another while moving the focus follower, and launches every camera follower facing that focus
 * follower. When the last focus follow of a clip ends, its callback returns the camera to its
 * original parent and advances to the next clip; after the final clip the followers are destroyed
 * and the end action runs. Pause, stop and camera switching act on the shared running, paused and
 * clip-index fields that the coroutines poll each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RenreRia.GlobalCommon
{
    [AddComponentMenu("RenreRia/Global Common/Common/Scene Role Animation-Flow Controller")]
    public class TallenorSceneRoleAnimationFlowController : MonoBehaviour
    {
        /// <summary>
        /// Roles indexed in parallel with each step's Animations name array: name j is played on
        /// role j.
        /// </summary>
        private TallenorAnimationFlowRole[] mAnimFlowRoles = null;
        private Camera mCamera = null;
        /// <summary>
        /// Clips played in order; mCurrAnimFlowClipIndex indexes into this array.
        /// </summary>
        private TallenorSceneRoleAnimFlowClipInfo[] mAnimFlowClipInfoSequences = null;
        /// <summary>
        /// Start easing is passed only to the first clip and end easing only to the last.
        /// </summary>
        private bool mEasingOnStart = false;
        private bool mEasingOnEnd = false;
        private System.Action mOnEndAction = null;
        /// <summary>
        /// Called after each clip starts, with true when that clip has more than one camera
        /// follower, so AnimFlowSwitchCamera has somewhere to go.
        /// </summary>
        private System.Action<bool> mOnClipChangedAction = null;
        /// <summary>
        /// Parent of the camera before the flow, restored at the end of each clip.
        /// </summary>
        private Transform mCameraOriginParent = null;
        

        /// <summary>
        /// Set true when a clip starts and false when its focus follow completes; the coroutines
        /// exit once it is false.
        /// </summary>
        private bool mAnimFlowIsRunning = false;
        private bool mAnimFlowIsPaused = false;
        /// <summary>
        /// Is -1 before the first clip, because AnimFlowPlayNextClip increments before use. The
        /// role-animation coroutine captures this value to notice when a newer clip has started.
        /// </summary>
        private int mCurrAnimFlowClipIndex = -1;
        /// <summary>
        /// Camera followers look at this object, and its last move in a clip triggers the change to
        /// the next clip.
        /// </summary>
        private GameObject mFocusFollower = null;
        /// <summary>
        /// One follower per camera follow info of the current clip, reused by index across clips.
        /// </summary>
        private List<GameObject> mCameraFollowers = null;
        private int mCurrVisibleCameraIndex = -1;
        /// <summary>
        /// Animation names of the step now playing, per role, used by pause to set speeds; null
        /// between clips.
        /// </summary>
        private string[] mCurrRoleAnimNames = null;

        /// <summary>
        /// If a flow is in progress, stopping here still destroys the followers and runs the end
        /// action.
        /// </summary>
        private void OnDestroy()
        {
            AnimFlowStop();
        }

        //
        //  Play
        //
        public void AnimFlowPlay(TallenorAnimationFlowRole[] pRoles, Camera pCamera, TallenorSceneRoleAnimFlowClipInfo[] pAnimFlowClipInfoSequences, 
            bool pEasingOnStart, bool pEasingOnEnd, System.Action pOnEndAction, System.Action<bool> pOnClipChangedAction)
        {
            // Requires a non-null camera and clip array; the camera's current parent is kept so
            // each clip end can restore it.
            mAnimFlowRoles = pRoles;
            mCamera = pCamera;
            mCameraOriginParent = mCamera.transform.parent;
            mAnimFlowClipInfoSequences = pAnimFlowClipInfoSequences;
            mEasingOnStart = pEasingOnStart;
            mEasingOnEnd = pEasingOnEnd;
            mOnEndAction = pOnEndAction;
            mOnClipChangedAction = pOnClipChangedAction;

            mAnimFlowIsRunning = false;
            mAnimFlowIsPaused = false;
            mCurrAnimFlowClipIndex = -1;
            // Created inactive; AnimFlowLaunchFollower activates it when the first focus follow
            // starts.
            mFocusFollower = new GameObject("anim_flow_focus_follower");
            mFocusFollower.SetActive(false);
            mCameraFollowers = new List<GameObject>();
            mCurrVisibleCameraIndex = -1;
            mCurrRoleAnimNames = null;

            // An empty clip array goes straight to the finish branch, destroying the followers and
            // running the end action at once.
            AnimFlowPlayNextClip();
        }

        public void AnimFlowStop()
        {
            // After normal completion the flag is already false, so later calls, including the one
            // from OnDestroy, do nothing.
            if(!mAnimFlowIsRunning)
            {
                return;
            }

            foreach (var roleInfo in mAnimFlowRoles)
            {
                if(roleInfo.RoleObject != null)
                {
                    roleInfo.RoleAnimation.Stop();
                }
            }
            if(mFocusFollower != null)
            {
                // Stopping the focus tween keeps its completion callback from advancing the flow a
                // second time.
                iTween.Stop(mFocusFollower);
            }

            // The sequence length makes the increment in AnimFlowPlayNextClip pass the end. For
            // example, with 3 clips the index becomes 4, so the finish branch runs instead of
            // another clip.
            mCurrAnimFlowClipIndex = mAnimFlowClipInfoSequences.Length;
            OnAnimFlowFocusFollowCompleted();
        }

        public void AnimFlowPause(bool pIsPaused)
        {
            // Ignored when nothing runs or the state already equals pIsPaused, so repeated calls
            // do not stack.
            if(!mAnimFlowIsRunning || mAnimFlowIsPaused == pIsPaused)
            {
                return;
            }

            mAnimFlowIsPaused = pIsPaused;

            // Speed 0 freezes the current animation states in place; 1 restores normal playback.
            var animSpeed = (!mAnimFlowIsPaused) ? 1f : 0f;
            for (int i = 0; i < mAnimFlowRoles.Length; ++i)
            {
                var roleAnim = mAnimFlowRoles[i].RoleAnimation;
                // Only roles with a named animation in the current step are touched, since the
                // name array may be shorter than the role list.
                if (roleAnim.isPlaying && i < mCurrRoleAnimNames.Length && !string.IsNullOrEmpty(mCurrRoleAnimNames[i]))
                {
                    roleAnim[mCurrRoleAnimNames[i]].speed = animSpeed;
                }
            }
            if(mAnimFlowIsPaused)
            {
                iTween.Pause(mFocusFollower);
                // Role-tracking camera followers are moved by coroutines rather than tweens, so
                // they freeze through the paused flag instead.
                foreach (var cameraFollow in mCameraFollowers)
                {
                    iTween.Pause(cameraFollow);
                }
            }
            else
            {
                iTween.Resume(mFocusFollower);
                foreach (var cameraFollow in mCameraFollowers)
                {
                    iTween.Resume(cameraFollow);
                }
            }
        }

        public void AnimFlowSwitchCamera()
        {
            // Needs at least two followers to have another camera to switch to.
            if(mCameraFollowers.Count <= 1)
            {
                return;
            }

            // Cycles in order and wraps. For example, with 3 followers and index 2, the next index
            // is (2+1)%3 = 0.
            mCurrVisibleCameraIndex = (mCurrVisibleCameraIndex + 1) % mCameraFollowers.Count;
            AnimFlowAttachCameraToFollower(mCameraFollowers[mCurrVisibleCameraIndex]);
        }

        //
        //  Clip Play About
        //
        private void AnimFlowPlayNextClip()
        {
            ++mCurrAnimFlowClipIndex;
            if (mCurrAnimFlowClipIndex < mAnimFlowClipInfoSequences.Length)
            {
                // For example, with 4 clips, end easing is passed only when the index is 3.
                AnimFlowPlayClip(mAnimFlowClipInfoSequences[mCurrAnimFlowClipIndex], 
                    mEasingOnStart && mCurrAnimFlowClipIndex == 0,
                    mEasingOnEnd && mCurrAnimFlowClipIndex == (mAnimFlowClipInfoSequences.Length - 1)
                    );
            }
            else
            {
                // Past the last clip: destroy the followers created during the flow, then notify
                // the caller.
                Destroy(mFocusFollower);
                foreach (var cameraFollow in mCameraFollowers)
                {
                    Destroy(cameraFollow);
                }
                if(mOnEndAction != null)
                {
                    mOnEndAction();
                }
            }
        }

        private void AnimFlowPlayClip(TallenorSceneRoleAnimFlowClipInfo pClipInfo, bool pEasingOnStart, bool pEasingOnEnd)
        {
            // Chooses this clip's steps at random and starts playing them. It then resizes and
            // launches the camera followers for the summed duration and attaches the camera to a
            // random one.
            mAnimFlowIsRunning = true;

            var roleAnimInfos = pClipInfo.RoleAnimationInfos;
            // Each read of this property draws a new random count, so it is read once and the same
            // value sizes the array and the loop.
            var roleAnimPlayCount = pClipInfo.RoleAnimationRandomPlayCount;

            Animation[] roleAnims = new Animation[mAnimFlowRoles.Length];
            TallenorSceneRoleAnimClipInfo[] playAnimInfos = new TallenorSceneRoleAnimClipInfo[roleAnimPlayCount];
            float totalAnimTime = 0;

            for (int i = 0; i < roleAnimPlayCount; ++i)
            {
                // Steps are picked with replacement, so an entry can repeat; for example, a count
                // of 3 over 2 entries may pick entry 1 three times.
                var roleAnimInfo = roleAnimInfos[Random.Range(0, roleAnimInfos.Length)];
                var animNames = roleAnimInfo.Animations;
                // A step lasts at least its configured length and is stretched to its longest
                // named clip. For example, 2 s configured with clips of 1.5 s and 3 s gives 3 s.
                float animLength = roleAnimInfo.Length;

                for (int j = 0; j < mAnimFlowRoles.Length; ++j)
                {
                    roleAnims[j] = mAnimFlowRoles[j].RoleAnimation;
                    if(j < animNames.Length)
                    {
                        var animName = animNames[j];
                        if (!string.IsNullOrEmpty(animName))
                        {
                            // The role's Animation must contain a clip with this name.
                            var animClip = roleAnims[j].GetClip(animName);
                            if (animLength < animClip.length)
                            {
                                animLength = animClip.length;
                            }
                        }
                    }
                }

                // A new record carries the stretched length; the picked entry itself keeps its
                // configured length.
                playAnimInfos[i] = new TallenorSceneRoleAnimClipInfo(animNames, roleAnimInfo.FocusFollowInfo, animLength);
                // The sum over all steps becomes every camera follower's duration, so camera moves
                // span the whole clip.
                totalAnimTime += animLength;
            }

            StartCoroutine(AnimFlowPlayRoleAnimations(roleAnims, mFocusFollower, playAnimInfos, pEasingOnStart, pEasingOnEnd));

            var cameraFollowInfos = pClipInfo.CameraFollowInfos;
            // Grows or shrinks the follower list to this clip's camera follow count; existing
            // followers are reused by index.
            if (cameraFollowInfos.Length > mCameraFollowers.Count)
            {
                for (int i = mCameraFollowers.Count; i < cameraFollowInfos.Length; ++i)
                {
                    mCameraFollowers.Add(new GameObject("anim_flow_camera_follower_" + i));
                }
            }
            else
            {
                for (int i = cameraFollowInfos.Length; i < mCameraFollowers.Count; ++i)
                {
                    Destroy(mCameraFollowers[i]);
                }
                // Unity finishes Destroy later in the frame, but the list drops the references
                // right away.
                mCameraFollowers.RemoveRange(cameraFollowInfos.Length, mCameraFollowers.Count - cameraFollowInfos.Length);
            }

            // Camera followers face the focus follower, keeping the current focus in view.
            var followTarget = mFocusFollower.transform;
            for (int i = 0; i < mCameraFollowers.Count; ++i)
            {
                AnimFlowLaunchFollower(mCameraFollowers[i], cameraFollowInfos[i], totalAnimTime, followTarget);
            }

            // Integer Random.Range excludes its upper bound, so any follower index may be chosen;
            // this needs at least one camera follow info.
            mCurrVisibleCameraIndex = Random.Range(0, mCameraFollowers.Count);
            AnimFlowAttachCameraToFollower(mCameraFollowers[mCurrVisibleCameraIndex]);

            if(mOnClipChangedAction != null)
            {
                mOnClipChangedAction(mCameraFollowers.Count > 1);
            }
        }
        
        private IEnumerator AnimFlowPlayRoleAnimations(Animation[] pRoleAnims, GameObject pFocusFollower, TallenorSceneRoleAnimClipInfo[] pAnimInfos, bool pEasingOnStart, bool pEasingOnEnd)
        {
            // Plays the steps one after another, launching the focus follower for each step's
            // length. Only the last step's focus follow carries the callback that ends the clip.
            // The captured index lets the loop exit once a different clip has started.
            int clipIndex = mCurrAnimFlowClipIndex;
            for (int i = 0; i < pAnimInfos.Length; ++i)
            {
                mCurrRoleAnimNames = pAnimInfos[i].Animations;
                var animLength = pAnimInfos[i].Length;

                for (int j = 0; j < pRoleAnims.Length; ++j)
                {
                    if (j < mCurrRoleAnimNames.Length && !string.IsNullOrEmpty(mCurrRoleAnimNames[j]))
                    {
                        if(!pRoleAnims[j].gameObject.activeSelf)
                        {
                            // Roles that are inactive are activated before their animation plays.
                            pRoleAnims[j].gameObject.SetActive(true);
                        }

                        pRoleAnims[j].Play(mCurrRoleAnimNames[j]);
                    }
                }
                // The focus follower gets no look target; the end callback is attached only to the
                // final step.
                AnimFlowLaunchFollower(pFocusFollower, pAnimInfos[i].FocusFollowInfo, animLength, null,
                    (i == pAnimInfos.Length - 1) ? "OnAnimFlowFocusFollowCompleted" : null);

                float time = 0;

                if (pEasingOnStart && i == 0)
                {
                    pEasingOnStart = false;
                }

                // Time accrues only while running and unpaused, so pauses extend the step in real
                // time. For example, a 3 s step paused for 2 s ends after 5 s.
                while (time < animLength)
                {
                    yield return new WaitForEndOfFrame();

                    // A stop or a newer clip ends the coroutine at once, leaving the remaining
                    // steps unplayed.
                    if(!mAnimFlowIsRunning || clipIndex != mCurrAnimFlowClipIndex)
                    {
                        yield break;
                    }

                    if (mAnimFlowIsPaused)
                    {
                        continue;
                    }

                    time += Time.deltaTime;

                    if (pEasingOnEnd && i == (pAnimInfos.Length - 1) && (animLength - time) <= 1)
                    {
                        pEasingOnEnd = false;
                    }

                }

                // The clip-end callback sets the names to null, so they are checked before
                // stopping this step's animations.
                if(mCurrRoleAnimNames != null)
                { 
                    for (int j = 0; j < pRoleAnims.Length; ++j)
                    {
                        if (j < mCurrRoleAnimNames.Length && !string.IsNullOrEmpty(mCurrRoleAnimNames[j]))
                        {
                            pRoleAnims[j].Stop(mCurrRoleAnimNames[j]);
                        }
                    }
                }
            }
        }

        private void AnimFlowAttachCameraToFollower(GameObject pCameraFollower)
        {
            // Zero local position and identity rotation give the camera the follower's exact pose,
            // so it moves with the follower.
            var camTrans = mCamera.transform;
            camTrans.parent = pCameraFollower.transform;
            camTrans.localPosition = Vector3.zero;
            camTrans.localRotation = Quaternion.identity;
        }

        //
        //  Follow Callback
        //
        private void OnAnimFlowFocusFollowCompleted()
        {
            // Reached by name through iTween's oncomplete or SendMessage, and directly from
            // AnimFlowStop; it ends the current clip before moving on.
            foreach (var cameraFollower in mCameraFollowers)
            {
                if(cameraFollower != null)
                {
                    iTween.Stop(cameraFollower);
                }
            }

            // Clearing the flag makes the role-tracking and role-animation coroutines exit on
            // their next frame.
            mAnimFlowIsRunning = false;

            if (mCamera != null)
            {
                // The camera stays under its original parent between clips until the next clip
                // reattaches it.
                mCamera.transform.parent = mCameraOriginParent;
            }

            mCurrVisibleCameraIndex = -1;
            mCurrRoleAnimNames = null;

            // Either starts the next clip or, past the end, finishes the flow.
            AnimFlowPlayNextClip();
        }

        //
        //  Follower About
        //
        private void AnimFlowLaunchFollower(GameObject pFollower, TallenorSceneRoleAnimFlowFollowInfoBase pFollowInfo,
            float pFollowDuration, Transform pLookTarget = null, string pOnEndCallback = null)
        {
            // Moves a follower for pFollowDuration along a named iTween path or by tracking a role
            // bone, optionally facing pLookTarget, and names a method here to call when done. Any
            // other follow info type, or a role name matching no role object, leaves the follower
            // unmoved and runs no callback.
            if (!pFollower.activeSelf)
            {
                pFollower.SetActive(true);
            }

            if(pFollowInfo is TallenorSceneRoleAnimFlowFollowInfoByPath)
            {
                var followInfo = (TallenorSceneRoleAnimFlowFollowInfoByPath)pFollowInfo;
                // The path is fetched by name and its first point is the start, so it needs at
                // least one point.
                var followPath = iTweenPath.GetPath(followInfo.FollowPath);

                var followerTrans = pFollower.transform;
                followerTrans.position = followPath[0];
                // With movetopath false, the tween starts on the path itself, which matches the
                // position just set, instead of first tweening onto it.
                var follobHash = iTween.Hash(
                    "path", followPath,
                    "time", pFollowDuration,
                    "easetype", followInfo.FollowEasyType,
                    "movetopath", false
                );
                if (pLookTarget != null)
                {
                    followerTrans.LookAt(pLookTarget);
                    follobHash.Add("looktarget", pLookTarget);
                    // A look time of 0 turns the follower to face the target immediately on each
                    // update.
                    follobHash.Add("looktime", 0f);
                }
                if (!string.IsNullOrEmpty(pOnEndCallback))
                {
                    follobHash.Add("oncomplete", pOnEndCallback);
                    // The callback is sent to this component's object, where
                    // OnAnimFlowFocusFollowCompleted is defined.
                    follobHash.Add("oncompletetarget", this.gameObject);
                }
                iTween.MoveTo(pFollower, follobHash);
            }
            else if(pFollowInfo is TallenorSceneRoleAnimFlowFollowInfoByRole)
            {
                var followInfo = (TallenorSceneRoleAnimFlowFollowInfoByRole)pFollowInfo;
                foreach (var role in mAnimFlowRoles)
                {
                    var roleObj = role.RoleObject;
                    // Roles are matched by object name, and only the first match is used.
                    if (roleObj.name == followInfo.FollowRole)
                    {
                        var followerTrans = pFollower.transform;
                        followerTrans.position = role.RoleBone.position;

                        if (pLookTarget != null)
                        {
                            followerTrans.LookAt(pLookTarget);
                        }
                        StartCoroutine(AnimFlowLaunchRoleFollower(pFollower, role.RoleBone, followInfo.FollowOffset, 
                            followInfo.IsLocal, pFollowDuration, pLookTarget, pOnEndCallback));

                        break;
                    }
                }
                
            }
        }

        /// <summary>
        /// Tracks a role bone for pFollowDuration of unpaused time. Local mode parents the follower
        /// under the bone at the offset, so it moves with the bone. World mode re-places it at bone
        /// position plus offset every frame.
        /// </summary>
        private IEnumerator AnimFlowLaunchRoleFollower(GameObject pFollower, Transform pRoleBone, Vector3 pOffset, 
            bool pIsLocal, float pFollowDuration, Transform pLookTarget = null, string pOnEndCallback = null)
        {
            var followerTrans = pFollower.transform;
            if (pIsLocal)
            {
                followerTrans.parent = pRoleBone;
                followerTrans.localPosition = pOffset;
                followerTrans.localRotation = Quaternion.identity;
            }
            else
            {
                followerTrans.position = pRoleBone.position + pOffset;
                followerTrans.rotation = Quaternion.identity;
            }

            if (pLookTarget != null)
            {
                pFollower.transform.LookAt(pLookTarget);
            }

            float time = 0;
            while (time < pFollowDuration)
            {
                yield return new WaitForEndOfFrame();

                if(!mAnimFlowIsRunning)
                {
                    yield break;
                }

                if (mAnimFlowIsPaused)
                {
                    continue;
                }

                time += Time.deltaTime;

                if(!pIsLocal)
                {
                    followerTrans.position = pRoleBone.position + pOffset;
                }

                if (pLookTarget != null)
                {
                    pFollower.transform.LookAt(pLookTarget);
                }
            }

            // A stop exits the loop above, so the callback is sent only after the full duration
            // has passed.
            if (!string.IsNullOrEmpty(pOnEndCallback))
            {
                SendMessage(pOnEndCallback);
            }
        }
    

}

    /// <summary>
    /// One step of a clip: animation names indexed by role, the focus follow for the step, and a
    /// minimum length in seconds that the controller may stretch.
    /// </summary>
    public class TallenorSceneRoleAnimClipInfo
    {
        private string[] mRoleAnims = null;
        private float mAnimLength = 0;
        private TallenorSceneRoleAnimFlowFollowInfoBase mFocusFollowInfo = null;

        public TallenorSceneRoleAnimClipInfo(string[] pRoleAnims, TallenorSceneRoleAnimFlowFollowInfoBase pFocusFollowInfo, float pAnimLength = 0)
        {
            mRoleAnims = pRoleAnims;
            mFocusFollowInfo = pFocusFollowInfo;
            mAnimLength = pAnimLength;
        }

        public string[] Animations
        {
            get { return mRoleAnims; }
        }
        public TallenorSceneRoleAnimFlowFollowInfoBase FocusFollowInfo
        {
            get { return mFocusFollowInfo; }
        }
        public float Length
        {
            get { return mAnimLength; }
        }
    }

    /// <summary>
    /// A clip: candidate steps drawn at random, an inclusive range for how many to play, and one
    /// follow info per camera follower.
    /// </summary>
    public class TallenorSceneRoleAnimFlowClipInfo
    {
        private TallenorSceneRoleAnimClipInfo[] mRoleAnimInfos = null;
        private int mRoleAnimPlayCountMin = 1;
        private int mRoleAnimPlayCountMax = 1;
        private TallenorSceneRoleAnimFlowFollowInfoBase[] mCameraFollowInfos = null;

        public TallenorSceneRoleAnimFlowClipInfo(TallenorSceneRoleAnimClipInfo[] pRoleAnimInfos, 
            TallenorSceneRoleAnimFlowFollowInfoBase[] pCameraFollowInfos,
            int pAnimPlayCountMin = 1, int pAnimPlayCountMax = 1)
        {
            mRoleAnimInfos = pRoleAnimInfos;
            mCameraFollowInfos = pCameraFollowInfos;
            mRoleAnimPlayCountMin = pAnimPlayCountMin;
            mRoleAnimPlayCountMax = pAnimPlayCountMax;
        }

        public TallenorSceneRoleAnimClipInfo[] RoleAnimationInfos
        {
            get { return mRoleAnimInfos; }
        }
        public int RoleAnimationRandomPlayCount
        {
            // The +1 makes the integer range inclusive: min 1 and max 3 gives 1, 2 or 3, redrawn
            // on every read.
            get { return Random.Range(mRoleAnimPlayCountMin, mRoleAnimPlayCountMax + 1); }
        }
        public TallenorSceneRoleAnimFlowFollowInfoBase[] CameraFollowInfos
        {
            get { return mCameraFollowInfos; }
        }
    }

    /// <summary>
    /// The controller acts only on the path and role subclasses of this base.
    /// </summary>
    public abstract class TallenorSceneRoleAnimFlowFollowInfoBase
    {
    }

    /// <summary>
    /// Follow along an iTweenPath looked up by name, with the given ease type.
    /// </summary>
    public class TallenorSceneRoleAnimFlowFollowInfoByPath : TallenorSceneRoleAnimFlowFollowInfoBase
    {
        private string mFollowPath = null;
        private iTween.EaseType mEasyType;

        public TallenorSceneRoleAnimFlowFollowInfoByPath(string pFollowPath, iTween.EaseType pEaseType = iTween.EaseType.linear)
        {
            mFollowPath = pFollowPath;
            mEasyType = pEaseType;
        }

        public string FollowPath
        {
            get { return mFollowPath; }
        }
        public iTween.EaseType FollowEasyType
        {
            get { return mEasyType; }
        }
    }

    /// <summary>
    /// Follow a role chosen by object name, with the offset applied under the bone or in world
    /// space.
    /// </summary>
    public class TallenorSceneRoleAnimFlowFollowInfoByRole : TallenorSceneRoleAnimFlowFollowInfoBase
    {
        private string mFollowRole = null;
        private Vector3 mFollowOffset = Vector3.zero;
        private bool mIsLocal = false;
        

        public TallenorSceneRoleAnimFlowFollowInfoByRole(string pFollowRole, 
            string pFollowBone, Vector3 pFollowOffset,
            bool pIsLocal = true)
        {
            mFollowRole = pFollowRole;
            mFollowOffset = pFollowOffset;
            mIsLocal = pIsLocal;
        }

        public string FollowRole
        {
            get { return mFollowRole; }
        }
        public Vector3 FollowOffset
        {
            get { return mFollowOffset; }
        }
        public bool IsLocal
        {
            get { return mIsLocal; }
        }
    }
}
