/*
 * Plays idle clips on every Animation component under its GameObject, driven by
 * TallenorRoleIdleAnimPlayerData. UpdateAnimationTargets indexes each animated object by name
 * together with the transforms beneath it. UpdateAnimationDatas installs player data or queues it.
 * SwitchAnimation asks the current data for the next clip, cross-fades it on all targets, plays
 * its sound and instantiates any append-content prefabs onto named transforms. Update polls each
 * frame; once no target reports the clip playing, it cleans up appended objects and switches
 * again. When the data yields no clip, the next queued data takes over. InsertTargetAnimations
 * pauses this loop to play a clip once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.GlobalCommon
{
    /// <summary>
    /// Names a prefab and where to attach copies of it. Keys are animated object names as stored in
    /// mAnimTargets, and values are names of transforms under those objects.
    /// </summary>
    public class TallenorRoleIdleAnimAppendContentData
    {
        public TallenorRoleIdleAnimAppendContentData(string pResName, Dictionary<string, string[]> pAppendTargets)
        {
            ResourceName = pResName;
            AppendTargets = pAppendTargets;
        }

        public string ResourceName { get; private set; }
        //for_Detail GameObject Name, for_Values Transform Name
        public Dictionary<string, string[]> AppendTargets { get; private set; }//追加到哪几个Transform下。
    }

    /// <summary>
    /// This script is used to play idle animation.
    /// </summary>
    [AddComponentMenu("RenreRia/Global Common/Common/Role Idle Animation Player")]
    public class TallenorRoleIdleAnimationPlayer : MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Player data waiting to take over after the current one stops yielding clips.
        /// </summary>
        private Queue<TallenorRoleIdleAnimPlayerData> mAnimPlayerDatas = null;
        private TallenorRoleIdleAnimPlayerData mCurrAnimPlayerData = null;

        private TallenorRoleIdleAnimData mCurrAnimData = null;
        /// <summary>
        /// Keyed by the name of the Animation component's GameObject. Each entry also maps
        /// transform names to every transform carrying that name, since names can repeat.
        /// </summary>
        private Dictionary<string, TallenorRoleIdleAnimTarget> mAnimTargets = null;

        /// <summary>
        /// Instances created for the current clip. Each add replaces the list, and
        /// CleanAppendObjectFromTargets drops it.
        /// </summary>
        private List<GameObject> mAppendedObjects = null;

        /// <summary>
        /// When false, AnimationIsPlaying reports true, which keeps Update from switching.
        /// </summary>
        private bool mAutoSwitch = true;
        private bool mPlaySoundEnable = true;
        #endregion

        #region MonoBehaviour
        // Use this for initialization.
        void Start()
        {
            // Skips indexing if targets were already built before Start.
            if (mAnimTargets == null)
            {
                UpdateAnimationTargets();
            }
        }

        // Use this for destroy.
        void OnDestroy()
        {
            // Destroys appended objects without waiting for particles, because coroutines started
            // by this component stop when it is destroyed.
            CleanAppendObjectFromTargets(true);
        }

        // Frame update method.
        void Update()
        {
            if (!CanPlayAnimation)
            {
                return;
            }

            // The non-immediate cleanup lets active particle effects finish before they are
            // destroyed.
            if (!AnimationIsPlaying)
            {
                CleanAppendObjectFromTargets();
                // Passing false lets the current data follow its status instead of forcing a
                // special clip.
                SwitchAnimation(false);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// With pUpdateImmediately set, or when no data is current, the running clip is stopped,
        /// the queue is discarded and the new data starts at once. Otherwise the new data waits in
        /// the queue until the current data yields no clip. Null data is ignored.
        /// </summary>
        public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pAnimPlayerData,
                                         bool pUpdateImmediately = true,
                                         bool pIsSpecial = true)
        {
            if (pAnimPlayerData == null)
            {
                return;
            }

            if (mAnimPlayerDatas == null)
            {
                mAnimPlayerDatas = new Queue<TallenorRoleIdleAnimPlayerData>();
            }

            if (pUpdateImmediately || mCurrAnimPlayerData == null)
            {
                StopAnimation();
                mAnimPlayerDatas.Clear();
                mCurrAnimPlayerData = pAnimPlayerData;
                SwitchAnimation(pIsSpecial);
            }
            else
            {
                mAnimPlayerDatas.Enqueue(pAnimPlayerData);
            }
        }
        public bool IsStand
        {
            get
            {
                // Reads the pose from the current player data, so that data must be set.
                return mCurrAnimPlayerData.IsStand;
            }
        }
        #endregion

        #region Animations
        // Called from the Start method.
        public void UpdateAnimationTargets()
        {
            // Passing true includes inactive children, so hidden targets are still indexed and
            // PlayTargetAnimations can activate them.
            Animation[] animations = gameObject.GetComponentsInChildren<Animation>(true);
            mAnimTargets = new Dictionary<string, TallenorRoleIdleAnimTarget>(animations.Length);
            foreach (Animation animation in animations)
            {
                // Animations without clips are skipped. Each kept animation maps every transform
                // name in its subtree, itself included, to a list; two children named "Hand" share
                // one list, so append content attaches to both. Two animated objects with the same
                // name make Dictionary.Add throw an ArgumentException.
                if (animation.GetClipCount() > 0)
                {
                    Transform[] transforms = animation.GetComponentsInChildren<Transform>(true);
                    Dictionary<string, List<Transform>> transDic = new Dictionary<string, List<Transform>>(transforms.Length);
                    foreach (Transform childTrans in transforms)
                    {
                        List<Transform> transList = null;
                        if (transDic.ContainsKey(childTrans.name))
                        {
                            transList = transDic[childTrans.name];
                        }
                        else
                        {
                            transList = new List<Transform>();
                            transDic.Add(childTrans.name, transList);
                        }
                        transList.Add(childTrans);
                    }
                    mAnimTargets.Add(animation.name, new TallenorRoleIdleAnimTarget(animation, transDic));
                }
            }
        }

        /// <summary>
        /// When the current data returns null, the next queued data is dequeued and asked in turn.
        /// This repeats until a clip is found or the queue is empty, at which point no data is
        /// current and nothing more plays.
        /// </summary>
        public void SwitchAnimation(bool pIsSpecial = true)
        {
            if (mCurrAnimPlayerData == null)
            {
                return;
            }

            mCurrAnimData = mCurrAnimPlayerData.NextAnimData(pIsSpecial);

            if (mCurrAnimData != null)
            {
                Debug.Log("ani name = " + mCurrAnimData.AnimName);
                SwitchTargetAnimations(mCurrAnimData,mCurrAnimPlayerData.IsEnableSound);
            }
            else
            {
                if (mAnimPlayerDatas == null || mAnimPlayerDatas.Count <= 0)
                {
                    mCurrAnimPlayerData = null;
                    return;
                }

                mCurrAnimPlayerData = mAnimPlayerDatas.Dequeue();
                SwitchAnimation(pIsSpecial);
            }
        }

        /// <summary>
        /// Does nothing until targets are indexed and a clip has been chosen.
        /// </summary>
        public void StopAnimation()
        {
            if (!CanPlayAnimation)
            {
                return;
            }
            StopTargetAnimations(mCurrAnimData.AnimName);
            StopAnimAudio(mCurrAnimData.AnimAudioData);
            CleanAppendObjectFromTargets(true);
        }

        public bool CanPlayAnimation
        {
            get
            {
                // Update and StopAnimation do nothing unless both of these are set.
                return ((mAnimTargets != null) && (mCurrAnimData != null));
            }
        }

        public bool AutoSwitch
        {
            get
            {
                return mAutoSwitch;
            }
            set
            {
                mAutoSwitch = value;
            }
        }

        /// <summary>
        /// While auto switching is off this reports true, so Update keeps the current clip.
        /// Otherwise it is true if any target reports the current clip as playing, and a looping
        /// clip keeps reporting that until it is stopped or replaced.
        /// </summary>
        public bool AnimationIsPlaying
        {
            get
            {
                if (!AutoSwitch) 
                {
                    return true;
                }
                if (!CanPlayAnimation) 
                {
                    return false;
                }

                foreach (var target in mAnimTargets.Values)
                {
                    if (target.TargetAnim.IsPlaying(mCurrAnimData.AnimName))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Coroutine for a one-off clip. It returns at once if that clip is already current.
        /// Otherwise it plays the clip once on every target that has it, waits for the clip length
        /// of the last matching target, and turns auto switching back on so Update moves to the
        /// next idle clip. Needs non-null pAnimData and indexed targets.
        /// </summary>
        public IEnumerator InsertTargetAnimations(TallenorRoleIdleAnimData pAnimData)
        {
            if (mCurrAnimData != null && mCurrAnimData.AnimName == pAnimData.AnimName)
            {
                yield break;
            }

            //暂停动画
            mCurrAnimData = pAnimData;
            AutoSwitch = false;

            mCurrAnimData = pAnimData;
            float delayTime = 0;
            foreach (TallenorRoleIdleAnimTarget target in mAnimTargets.Values)
            {
                AnimationClip clip = target.TargetAnim.GetClip(pAnimData.AnimName);
                if (clip != null)
                {
                    //switch target animation immediately.
                    clip.wrapMode = WrapMode.Once;
                    target.TargetAnim.CrossFade(pAnimData.AnimName, 0.1f);

                    StopAnimAudio(mCurrAnimData.AnimAudioData);

                    PlayAnimAudio(pAnimData.AnimAudioData);

                    delayTime = clip.length;
                }
            }
            // If no target has the clip, delayTime stays 0 and auto switching resumes on the next
            // frame.
            yield return new WaitForSeconds(delayTime);

            AutoSwitch = true;
        }

        private void SwitchTargetAnimations(TallenorRoleIdleAnimData pAnimData, bool pEnableSound = true)
        {
            if (mAnimTargets == null)
            {
                return;
            }
            if (mCurrAnimData == null)
            {
                return;
            }

            // Plays the clip, then its sound only when the data allows sound, then attaches append
            // content.
            PlayTargetAnimations(pAnimData.AnimName);
            if (pEnableSound) PlayAnimAudio(pAnimData.AnimAudioData);
            AddAppendObjectToTargets(pAnimData.AppendContents);
        }

        private void PlayTargetAnimations(string pAnimName)
        {
            if (string.IsNullOrEmpty(pAnimName))
            {
                return;
            }
            foreach (TallenorRoleIdleAnimTarget target in mAnimTargets.Values)
            {
                AnimationClip clip = target.TargetAnim.GetClip(pAnimName);
                if (clip != null)
                {
                    // Idle clips loop. Activating the target lets hidden parts appear, and
                    // CrossFade blends over 0.1 seconds.
                    clip.wrapMode = WrapMode.Loop;
                    target.TargetAnim.gameObject.SetActive(true);
                    target.TargetAnim.CrossFade(pAnimName, 0.1f);
                }
                else break;
            }
        }

        private void StopTargetAnimations(string pAnimName)
        {
            if (string.IsNullOrEmpty(pAnimName))
            {
                return;
            }
            foreach (var target in mAnimTargets.Values)
            {
                AnimationClip clip = target.TargetAnim.GetClip(pAnimName);
                if (clip != null)
                {
                    // Stops the clip only on targets that have it.
                    target.TargetAnim.Stop(pAnimName);
                }
            }
        }
        #endregion

        #region Audio
        private void PlayAnimAudio(TallenorRoleIdleAnimAudioData pAudioData)
        {
            // Does nothing while music is off in settings. On first use it adds an AudioSource
            // with playOnAwake off.
            if (!TallenorGlobalDefs.Settings_MusicIsOn) return;
            if (GetComponent<AudioSource>() == null) { gameObject.AddComponent<AudioSource>(); GetComponent<AudioSource>().playOnAwake = false; }
            if ((GetComponent<AudioSource>() == null) || (pAudioData == null) || (!GetComponent<AudioSource>().enabled)) 
            {
                return;
            }
            if (string.IsNullOrEmpty(pAudioData.AudioResourceName)) 
            {
                return;
            }
            //已经播放指定声音，不做处理。
            if(GetComponent<AudioSource>().clip != null && GetComponent<AudioSource>().clip.name == pAudioData.AudioResourceName)
            {
                // When the same clip is already assigned and both it and the request loop,
                // playback continues untouched. In the other cases execution goes on, so the clip
                // is unloaded, loaded again and restarted with the requested loop flag.
                if (GetComponent<AudioSource>().loop && pAudioData.AudioIsLoop)
                {
                    return;
                }
                else if(GetComponent<AudioSource>().loop)
                {
                    GetComponent<AudioSource>().loop =false;
                }
                else if (!GetComponent<AudioSource>().loop)
                {
                    GetComponent<AudioSource>().loop = true;
                    if(!GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Play();
                    }
                }
            }

            if (GetComponent<AudioSource>().clip != null)
            {
                // The previous clip is unloaded before the new one loads from Resources, so one
                // sound clip at a time is held by this component.
                Resources.UnloadAsset(GetComponent<AudioSource>().clip);
                GetComponent<AudioSource>().clip = null;
            }
            AudioClip ac = Resources.Load(pAudioData.AudioResourceName, typeof(AudioClip)) as AudioClip;
            if(ac == null)
            {
                return;
            }
          
            GetComponent<AudioSource>().clip = ac;
            GetComponent<AudioSource>().loop = pAudioData.AudioIsLoop;
            GetComponent<AudioSource>().Play();
        }

        private void StopAnimAudio(TallenorRoleIdleAnimAudioData pAudioData)
        {
            if (GetComponent<AudioSource>() == null || pAudioData == null)
            {
                return;
            }
            if(!GetComponent<AudioSource>().isPlaying)
            {
                return;
            }
            if(string.IsNullOrEmpty(pAudioData.AudioResourceName))
            {
                return;
            }
            // Acts only if the playing clip's name matches the data's resource name, so a
            // different sound started since is left alone.
            if (GetComponent<AudioSource>().clip.name == pAudioData.AudioResourceName)
            {
                GetComponent<AudioSource>().Stop();
                Resources.UnloadAsset(GetComponent<AudioSource>().clip);
                GetComponent<AudioSource>().clip = null;
            }
        }
        #endregion

        #region Append
        private void AddAppendObjectToTargets(List<TallenorRoleIdleAnimAppendContentData> pAppendContentDatas)
        {
            if (pAppendContentDatas == null)
            {
                return;
            }

            // Update and StopAnimation clean the previous list before a new clip adds objects
            // here.
            mAppendedObjects = new List<GameObject>();
            foreach (TallenorRoleIdleAnimAppendContentData contentData in pAppendContentDatas)
            {
                GameObject prefabGo = Resources.Load(contentData.ResourceName, typeof(GameObject)) as GameObject;
                if (prefabGo == null)
                {
                    break;
                }

                // Keys missing from the indexed targets and names not found are skipped. One
                // instance is made for each matching transform.
                foreach (KeyValuePair<string, string[]> targetObjData in contentData.AppendTargets)
                {
                    if (mAnimTargets.ContainsKey(targetObjData.Key))
                    {
                        Dictionary<string, List<Transform>> targetTrans = mAnimTargets[targetObjData.Key].TargetTransforms;
                        foreach (string targetChildNode in targetObjData.Value)
                        {
                            if (targetTrans.ContainsKey(targetChildNode))
                            {
                                foreach (Transform itemTrans in targetTrans[targetChildNode])
                                {
                                    GameObject go = GameObject.Instantiate(prefabGo);
                                    if (go != null)
                                    {
                                        // Setting parent keeps the world pose, so the prefab's
                                        // local position, rotation and scale are applied again
                                        // afterwards.
                                        go.transform.parent = itemTrans;
                                        go.transform.localPosition = prefabGo.transform.localPosition;
                                        go.transform.localRotation = prefabGo.transform.localRotation;
                                        go.transform.localScale = prefabGo.transform.localScale;
                                        mAppendedObjects.Add(go);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In immediate mode, and for objects already inactive in the hierarchy, destruction
        /// happens at once. Active objects get a coroutine that waits for their particles. The list
        /// is dropped in both cases.
        /// </summary>
        private void CleanAppendObjectFromTargets(bool pImmediately = false)
        {
            if (mAppendedObjects == null) return;
            foreach (var appendedObj in mAppendedObjects)
            {
                if ((pImmediately) || !appendedObj.activeInHierarchy)
                {
                    GameObject.Destroy(appendedObj);
                }
                else
                {
                    StartCoroutine(CleanAppendObjectWhenNotAlive(appendedObj));
                }
            }
            mAppendedObjects = null;
        }

        private IEnumerator CleanAppendObjectWhenNotAlive(GameObject pGo)
        {
            if (pGo == null)
            {
                yield break;
            }

            ParticleSystem[] goParticleSystems = pGo.GetComponentsInChildren<ParticleSystem>();
            if (goParticleSystems != null)
            {
                // Detaching keeps the effect from following the role or being destroyed along with
                // it.
                pGo.transform.parent = null;
                foreach (var goParticleSystem in goParticleSystems)
                {
                    // Turning off looping lets each system stop emitting. The object is then
                    // checked at each end of frame and destroyed once no system is alive.
                    goParticleSystem.loop = false;
                }
                bool parSysIsAlive = true;
                while (parSysIsAlive)
                {
                    yield return new WaitForEndOfFrame();

                    parSysIsAlive = false;
                    foreach (var goParticleSystem in goParticleSystems)
                    {
                        if (goParticleSystem.IsAlive())
                        {
                            parSysIsAlive = true;
                            break;
                        }
                    }
                }
            }
            GameObject.Destroy(pGo);
        }

        // Animation Player Test Method
        IEnumerator PrintTransPosition(Transform pTrans)
        {
            while (pTrans.GetComponentInChildren<ParticleSystem>() != null)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        #endregion
    }
}
