/*
 * Runs dress-up for one character at a time. A persistent singleton component stages which style
 * items and skin should be added, removed or switched, then applies those staged changes to the
 * character's skinned meshes and materials. Update drives a preparation state machine (data, then
 * models) whose weighted step callbacks feed a 0 to 1 progress value, and later reapplies position
 * offsets when the character's scale changes. Callers set the character with SetDressCharacter,
 * queue changes through the Prepare methods, then commit them with UpdateStyleItems or
 * UpdateDressSkin, which resolve slot conflicts, tear down removed items before building added
 * ones, and release bundle resources. Per-character collections live in a cached record keyed by
 * transform, while "additional" items borrow a main item's renderer and material through a
 * one-to-many map keyed by shader name and asset name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// Only the first instance survives: Awake removes the component of any later copy and marks
	/// the first with DontDestroyOnLoad, exposing it through SharedController. Nearly every public
	/// member reads the per-character fields that SetDressCharacter loads, so a character must be
	/// set before changes are staged or applied.
	/// </summary>
	[AddComponentMenu("RenreRia/Dress Organization/Dress Controller")]
    public class TallenorDressController : MonoBehaviour
	{
        // 静态数据
        private static TallenorDressController mSharedController;

        // 准备数据
        private DressPrepareStatus mCurrPrepareStatus;
        /// <summary>
        /// Index into the step list of the current preparation stage;
        /// AllStepsPrepareIsReadyForStatus advances it by one per completed step and sets it back
        /// to 0 once the stage's last step completes.
        /// </summary>
        private int mCurrPrepareStep;
        /// <summary>
        /// Value reported by BasicDressPrepareTotalProgress: the completed step proportions plus
        /// the running step's fraction of its own proportion. It is pinned to exactly 1 on reaching
        /// AllReady.
        /// </summary>
        private float mPrepareTotalProgress;
        /// <summary>
        /// Sum of the proportions of every step already completed. PrepareDressDatas zeroes it but
        /// PrepareBasicDress does not, so the model stage starts from the 0.5 that the five data
        /// steps left behind.
        /// </summary>
        private float mReadyStepProgress;
        /// <summary>
        /// Per stage, an ordered list of weighted steps whose callbacks report that step's own 0 to
        /// 1 progress; filled once in Awake by InitStatusStepPrograssDatas.
        /// </summary>
        private Dictionary<DressPrepareStatus, List<DressStepProgressData>> mStatusStepProgressDatas;

        // 公用数据
        private TallenorDressAssetManager mAssetManager;
        /// <summary>
        /// Transform of the character being dressed; it is the key into mDressCharacterDatas and
        /// the parent of every instantiated item model. Null until SetDressCharacter runs, and null
        /// again after CleanDressCharacter removes the character that was current.
        /// </summary>
        private Transform mCharacterTrans;
        private TallenorRoleIdleAnimationPlayer mCharacterAnimPlayer;
        /// <summary>
        /// Effect prefab cloned under an item's renderer by DressShowDressedEffect; when it is
        /// unassigned that method only logs a warning.
        /// </summary>
        public GameObject DressLightEffectObjectPrefab;
        /// <summary>
        /// Passed to the DressCharacterData constructor the first time a given character transform
        /// is set.
        /// </summary>
        public GameObject CharacterShadowObjectPrefab;
        private TallenorSceneObjectShadow mCharacterShadow;
        /// <summary>
        /// Suit particle effect set through MainCharacterSuitEffect; held by the controller itself,
        /// not stored in a character record.
        /// </summary>
        private ParticleSystem mCharacterSuitEffect;
        /// <summary>
        /// Counter for timed suit-effect plays: each play increments it, and its coroutine stops
        /// the effect only if the counter still holds the value it saw. Stops and the
        /// MainCharacterSuitEffect setter put it back to -1.
        /// </summary>
        private int mCharacterSuitEffectId;

        // 初始化数据（记录整个关卡中不变的搭配物件）
        private Dictionary<string, TallenorDressStyleCategoryItemData> mInitStyleItemDatas;

        // 状态数据（记录当前状态下的搭配物件）
        private Dictionary<string, TallenorDressStyleCategoryItemData> mCurrStyleItemDatas;
        // 关卡缓冲数据（记录需要添加、删除的搭配物件）
        private Dictionary<string, TallenorDressStyleCategoryItemData> mWillAddedStyleItemDatas;
        /// <summary>
        /// Keys queued here must name items already in mCurrStyleItemDatas, because
        /// RemoveStyleItems reads each one back through that dictionary's indexer.
        /// </summary>
        private Dictionary<string, TallenorDressStyleCategoryItemData> mWillRemovedStyleItemDatas;
        // 换肤数据（记录当前状态下的肤色物件、需要切换的肤色物件、需要切换的搭配物件）
        private TallenorDressSkinCategoryItemData mCurrSkinItemData;
        /// <summary>
        /// Skin chosen by PrepareSwitchSkin; UpdateDressSkin needs it non-null and sets it back to
        /// null after making it current.
        /// </summary>
        private TallenorDressSkinCategoryItemData mWillSwitchedSkinItemData;
        /// <summary>
        /// Worn items that offer the pending skin, filled by PrepareSwitchSkin; only these get
        /// their materials rebuilt by UpdateDressSkin.
        /// </summary>
        private Dictionary<string, TallenorDressStyleCategoryItemData> mWillSwitchedSkinStyleItemDatas;
        // 渲染数据
        public Dictionary<string, SkinnedMeshRenderer> mDressedSytleItemLinkedRenderers;
        // 渲染管理数据
        private Dictionary<string, TallenorOneToNObjectHolder<string>> mCurrMainAdditionalItemMaps;
        // 状态数据（全局状态记录数据：主要用于角色切换后快速完成切换过程）
        private Dictionary<Transform, DressCharacterData> mDressCharacterDatas;
        // 奖励解锁服饰部件记录
        private List<string> mRewardUnlockedDressItems;

        // 缩放一致性检测数据
        private Vector3 mCurrentScale;

        /// <summary>
        /// 初始化最小静态数据集
        /// </summary>
        void Awake()
        {
            // Any later instance removes itself, leaving the first one as the shared controller
            // with its per-character cache intact.
            if (mSharedController != null)
            {
                // Destroy(this) removes only this component, not its GameObject; returning early
                // keeps the later instance from touching any shared field.
                Destroy(this);
                return;
            }
            // Marked so that the shared controller and its per-character records outlive scene
            // changes.
            DontDestroyOnLoad(this);
            mSharedController = this;

            // Common data
            mAssetManager = TallenorDressAssetManager.SharedManager;

            // Prepare data
            InitStatusStepPrograssDatas();
        }

        /// <summary>
        /// 每帧执行
        /// </summary>
        void Update()
        {
            // Status Non (the default) and DataReady fall through to the default branch, so
            // nothing happens per frame until PrepareDressDatas or PrepareBasicDress starts a
            // stage.
            switch (mCurrPrepareStatus)
            {
                case DressPrepareStatus.DataPrepare:
                    {
                        // 数据必须都初始化
                        if (!mAssetManager.AllAssetDataInited)
                        {
                            // Leaving the switch here retries the whole check next frame; the step
                            // callbacks are not consulted until the asset manager reports all
                            // asset data initialised.
                            break;
                        }
                        // 基本准备数据不能少
                        if (!AllStepsPrepareIsReadyForStatus(mCurrPrepareStatus))
                        {
                            break;
                        }
                        // 都完成啦，就可以建立关系啦
                        mAssetManager.CreatePackDataRelationships();
                        // 提取初始化基本服饰数据
                        mInitStyleItemDatas = mAssetManager.DressRandomInitStyleItemDatas;
                        // 角色数据记录
                        mDressCharacterDatas = new Dictionary<Transform, DressCharacterData>();
                        Debug.Log(Time.frameCount + "- TallenorDressMainController: Basic Data is Ready.");
                        // Relationships, init items and the character map are set up once per data
                        // run. mDressCharacterDatas exists only from here on, so SetDressCharacter
                        // has to wait for AllsDressDataPrepareIsReady; a later PrepareDressDatas
                        // run replaces the map with an empty one.
                        mCurrPrepareStatus = DressPrepareStatus.DataReady;
                    }
                    break;
                // Model stage, entered by PrepareBasicDress: it waits until the single model step
                // reports that every init item and pending add is loaded for the current skin.
                case DressPrepareStatus.ModelPrepare:
                    {
                        // 基本准备数据不能少
                        if (!AllStepsPrepareIsReadyForStatus(mCurrPrepareStatus))
                        {
                            break;
                        }
                        // 基本进度准备状态
                        Debug.Log(Time.frameCount + "- TallenorDressMainController: Basic Model is Ready.");
                        // Both values are pinned to 1 so the reported progress ends exactly at 1
                        // even if the float sum of step proportions falls a little short.
                        mReadyStepProgress = 1.0f;
                        mPrepareTotalProgress = 1.0f;
                        // 都完成啦
                        mCurrPrepareStatus = DressPrepareStatus.AllReady;
                        mCurrPrepareStep = 0;
                    }
                    break;
                case DressPrepareStatus.AllReady:
                    {
                        // 处理动态角色缩放变化
                        if ( mCurrentScale != mCharacterTrans.lossyScale)
                        {
                            // Only a change in lossyScale triggers work; every worn item's
                            // _PosOffset is then recomputed from its configured offset times the x
                            // component of the scale, for example an offset component of 0.1 on a
                            // character scaled to 2 becomes 0.2.
                            mCurrentScale = mCharacterTrans.lossyScale;
                            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
                            {
                                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                                DressUpdateItemPositionOffset(itemData, mCurrentScale.x);
                            }
                        }
                    }
                    break;
                default:
                    // do nothing
                    break;
            }

        }

        // 可换搭配资源重置
        public void ResetStyleItemDatas()
        {
            // Makes the pending adds the new init set, then finds worn items whose category no new
            // init item covers; a new init item that clashes with one of those is dropped from the
            // pending adds but kept in the init set. Example: pending adds {hat}, worn {hat2 in
            // the hat category, scarf}; only scarf lands in removedDatas, and if hat clashes with
            // scarf, hat leaves the pending adds.
            mInitStyleItemDatas.Clear();
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillAddedStyleItemDatas)
            {
                mInitStyleItemDatas.Add(pairData.Key, pairData.Value);
            }
            // Local list only: these worn items serve as the comparison set below and are not
            // queued for removal here.
            Dictionary<string, TallenorDressStyleCategoryItemData> removedDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
            // 先清楚现有相同元素项
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
            {
                bool isSame = false;
                foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> initPairData in mInitStyleItemDatas)
                {
                    // Coverage is by category string: one init item in a category is enough to
                    // keep every worn item of that category out of removedDatas.
                    if (initPairData.Value.StyleItemInfo.category == pairData.Value.StyleItemInfo.category)
                    {
                        isSame = true;
                        break;
                    }
                }
                if (!isSame)
                {
                    removedDatas.Add(pairData.Key, pairData.Value);
                }
            }
            // 排除不兼容元素
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> initPairData in mInitStyleItemDatas)
            {
                foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in removedDatas)
                {
                    // Only the pending adds are pruned; the item stays in mInitStyleItemDatas, so
                    // the basic-item pass in CheckCompatibilityForWillAddedStyleItems still
                    // considers it.
                    if (!StyleItemIsCompatible(initPairData.Value, pairData.Value))
                    {
                        mWillAddedStyleItemDatas.Remove(initPairData.Key);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 共享控制
        /// </summary>
        public static TallenorDressController SharedController { get { return mSharedController;} }

        /// <summary>
        /// 设置当前搭配角色
        /// </summary>
        /// <param name="pCharacterTrans"></param>
        public void SetDressCharacter(Transform pCharacterTrans, string pRootBoneName)
        {
            // A null transform is ignored and the current character stays in place.
            if (pCharacterTrans == null)
            {
                return;
            }

            // 清除旧指针数据
            if (mCharacterTrans != null)
            {
                // 保存原角色记录
                DressCharacterData currCharacterData = mDressCharacterDatas[mCharacterTrans];
                // Only these two skin references are written back to the outgoing record; the
                // collection fields are not written back here. The indexer relies on every
                // character set so far having been added to the map below.
                currCharacterData.currSkinItemData = mCurrSkinItemData;
                currCharacterData.willSwitchedSkinItemData = mWillSwitchedSkinItemData;
                // 清除引用
                mCharacterAnimPlayer = null;
                mCharacterShadow = null;
                mCurrStyleItemDatas = null;
                mCurrMainAdditionalItemMaps = null;
                mCurrSkinItemData = null;
                mWillAddedStyleItemDatas = null;
                mWillRemovedStyleItemDatas = null;
                mWillSwitchedSkinItemData = null;
                mWillSwitchedSkinStyleItemDatas = null;
                mDressedSytleItemLinkedRenderers = null;
            }

            // 设置新指针数据
            mCharacterTrans = pCharacterTrans;
            DressCharacterData characterData;
            // A character seen before reuses its record, so its worn items, renderer links and
            // skin come back without rebuilding; pRootBoneName is only used when the record is
            // first created.
            if (mDressCharacterDatas.ContainsKey(mCharacterTrans))
            {
                // 如果是已初始化角色数据，从缓存中获取
                characterData = mDressCharacterDatas[mCharacterTrans];
            }
            else
            {
                // 如果是未初始化角色数据，从生成记录
                characterData = new DressCharacterData(mCharacterTrans, pRootBoneName, CharacterShadowObjectPrefab);
                mDressCharacterDatas.Add(mCharacterTrans, characterData);
            }
            // 读取新角色记录
            mCharacterAnimPlayer = characterData.characterAnimPlayer;
            mCharacterShadow = characterData.characterShadow;
            mCurrStyleItemDatas = characterData.currStyleItemDatas;
            mCurrMainAdditionalItemMaps = characterData.currMainAdditionalItemMaps;
            mCurrSkinItemData = characterData.currSkinItemData;
            mWillAddedStyleItemDatas = characterData.willAddedStyleItemDatas;
            mWillRemovedStyleItemDatas = characterData.willRemovedStyleItemDatas;
            mWillSwitchedSkinItemData = characterData.willSwitchedSkinItemData;
            mWillSwitchedSkinStyleItemDatas = characterData.willSwitchedSkinStyleItemDatas;
            mDressedSytleItemLinkedRenderers = characterData.dressedSytleItemLinkedRenderers;
            // 便利手段
            mCurrentScale = mCharacterTrans.lossyScale;
        }

        /// <summary>
        /// 清除角色的搭配数据
        /// </summary>
        /// <param name="pCharacterTrans"></param>
        public void CleanDressCharacter(Transform pCharacterTrans)
        {
            if (pCharacterTrans == null)
            {
                return;
            }
            // Characters without a record have nothing to undress, so the current character is
            // left untouched.
            if (!mDressCharacterDatas.ContainsKey(pCharacterTrans))
            {
                // 没有搭配记录，什么都不做
                return;
            }
            // 记录当前角色
            Transform residentCharacterTrans = mCharacterTrans;

            // 清除角色记录，以便下次搭配
            SetDressCharacter(pCharacterTrans, null);
            // The target is now current; every worn item is queued for removal and applied with
            // all flags false: no effects, no animation update and no basic items added back, so
            // the character ends up bare.
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
            {
                mWillRemovedStyleItemDatas.Add(pairData.Key, pairData.Value);
            }
            UpdateStyleItems(false, false, false);
            // 清除角色管理器
            mDressCharacterDatas.Remove(pCharacterTrans);
            mCurrStyleItemDatas = null;
            mCurrMainAdditionalItemMaps = null;
            mCurrSkinItemData = null;
            // 清除角色对象
            if (mCharacterShadow != null)
            {
                // The shadow's whole GameObject is destroyed, while for the animation player only
                // the component is destroyed.
                Destroy(mCharacterShadow.gameObject);
                mCharacterShadow = null;
            }
            if (mCharacterAnimPlayer != null)
            {
                Destroy(mCharacterAnimPlayer);
                mCharacterAnimPlayer = null;
            }
            // Nulling the transform before the restore below keeps SetDressCharacter from writing
            // skin data into the record that was just removed from the map.
            mCharacterTrans = null;

            // 重新设置原角色
            if (residentCharacterTrans != pCharacterTrans)
            {
                // Restores whichever character was current before. When that was the cleaned
                // character itself, no character is current afterwards; when none was set,
                // SetDressCharacter returns on the null transform.
                SetDressCharacter(residentCharacterTrans, null);
            }
        }

        /// <summary>
        /// 设置主角色特效
        /// </summary>
        public ParticleSystem MainCharacterSuitEffect
        {
            set {
                mCharacterSuitEffect = value;
                // Setting a new effect puts the counter at -1, the same value a stop leaves
                // behind.
                mCharacterSuitEffectId = -1;
            }
        }

        /// <summary>
        /// 是否禁止服饰音效
        /// </summary>
        public bool DressSoundEffectDisabled { get; set; }

        /// <summary>
        /// 事先准备好所有基本搭配数据
        /// 基本数据，针对所有关卡必定需要的数据
        /// 比如小守护基本搭配数据等
        /// </summary>
        public void PrepareDressDatas()
        {
            // Re-reads the shared asset manager; the step callbacks read the mAssetManager field
            // each time they run, so they use this instance too. The stage is refused while asset
            // data is uninitialised.
            mAssetManager= TallenorDressAssetManager.SharedManager;
            if (!mAssetManager.AllAssetDataInited)
            {
                Debug.LogError("TallenorDressMainController->PrepareBasicDress: asset data not inited !!!");
                return;
            }
            // Starts the data stage from zero progress; Update then walks the five data steps one
            // at a time.
            mPrepareTotalProgress = 0f;
            mReadyStepProgress = 0.0f;
            mCurrPrepareStatus = DressPrepareStatus.DataPrepare;
            mCurrPrepareStep = 0;
        }

        /// <summary>
        /// 事先准备好所有基本搭配
        /// 基本资源，针对各个关卡的不同而改变
        /// 比如关卡配置下，基本的搭配资源
        /// </summary>
        public void PrepareBasicDress() {
            // The model step measures load progress with the current character's skin, so a
            // character must already be set.
            if (mCharacterTrans == null)
            {
                Debug.LogError("TallenorDressMainController->PrepareBasicDress: main character not be set !");
                return;
            }
            // mReadyStepProgress is kept, so total progress continues from where the data stage
            // finished.
            mCurrPrepareStatus = DressPrepareStatus.ModelPrepare;
            mCurrPrepareStep = 0;
        }

        // 搭配进度数据初始化
        // 数据以搭配资源为主
        // 简单分为
        // 数据：
        //      ---关卡服饰配置数据，其中包括资源列表
        //      ---基本（资源）数据，其中包括全部注册服饰资源
        // 模型：
        //      ---基本由 UI 资面板需要的数据作为条件
        //      ---其中包括皮肤1/8（基本拼图），服饰（基本拼图）
        private void InitStatusStepPrograssDatas()
        {
            // Data stage: five steps of 0.1 each, together 0.5; model stage: one step of 0.5, so a
            // full run of both stages sums to 1.0.
            mStatusStepProgressDatas = new Dictionary<DressPrepareStatus, List<DressStepProgressData>>();

            List<DressStepProgressData> dataStepProgressDatas = new List<DressStepProgressData>();
            dataStepProgressDatas.Add(new DressStepProgressData(0.1f, delegate() { 
                return mAssetManager.GlobalDataProgress;
            }));
            dataStepProgressDatas.Add(new DressStepProgressData(0.1f, delegate()
            {
                return mAssetManager.StylePackDatasProgress;
            }));
            dataStepProgressDatas.Add(new DressStepProgressData(0.1f, delegate()
            {
                return mAssetManager.SkinPackDatasProgress;
            }));
            dataStepProgressDatas.Add(new DressStepProgressData(0.1f, delegate()
            {
                return mAssetManager.SlotPackDatasProgress;
            }));
            dataStepProgressDatas.Add(new DressStepProgressData(0.1f, delegate()
            {
                return mAssetManager.ModelPackDatasProgress;
            }));
            mStatusStepProgressDatas.Add(DressPrepareStatus.DataPrepare, dataStepProgressDatas);

            List<DressStepProgressData> modelStepProgressDatas = new List<DressStepProgressData>();
            modelStepProgressDatas.Add(new DressStepProgressData(0.5f, delegate()
            {
                return AllWillAddedStyleItemsProgress;
            }));
            mStatusStepProgressDatas.Add(DressPrepareStatus.ModelPrepare, modelStepProgressDatas);
        }

        /// <summary>
        /// 准备阶段进度检测
        /// 注：一次只能检测一个阶段
        /// </summary>
        /// <param name="pStatus"></param>
        /// <returns></returns>
        private bool AllStepsPrepareIsReadyForStatus(DressPrepareStatus pStatus)
        {
            // A status with no registered steps, or an empty list, counts as ready at once.
            if (!mStatusStepProgressDatas.ContainsKey(pStatus))
            {
                return true;
            }
            List<DressStepProgressData> stepPrepareDatas = mStatusStepProgressDatas[pStatus];
            if (stepPrepareDatas.Count <= 0)
            {
                return true;
            }
            // Only the step at mCurrPrepareStep is evaluated per call, so each completed step
            // costs at least one Update frame before the next one is looked at.
            DressStepProgressData currStepData = stepPrepareDatas[mCurrPrepareStep];
            float currStepProgress = currStepData.StepProgress;
            // Example: in the model stage after all data steps, ready is 0.5; with the step at 40
            // percent the total is 0.5 + 0.4 * 0.5 = 0.7.
            mPrepareTotalProgress = mReadyStepProgress + currStepProgress * currStepData.StepProportion;
            if (currStepProgress < 1)
            {
                return false;
            }
            // A finished step adds its whole proportion; the index then moves on, or wraps to 0
            // and reports the stage complete after the last step.
            mReadyStepProgress += currStepData.StepProportion;
            if (mCurrPrepareStep < stepPrepareDatas.Count - 1)
            {
                ++mCurrPrepareStep;
                return false;
            }
            else
            {
                mCurrPrepareStep = 0;
                return true;
            }
        }

        /// <summary>
        /// 基本资源准备是否完成
        /// </summary>
        public float BasicDressPrepareTotalProgress
        {
            get { return mPrepareTotalProgress; }
        }

        /// <summary>
        /// 资源数据是否准备好
        /// </summary>
        public bool AllsDressDataPrepareIsReady
        {
            // True only between the end of the data stage and the start of the model stage;
            // PrepareBasicDress makes it false again.
            get { return mCurrPrepareStatus == DressPrepareStatus.DataReady; }
        }

        /// <summary>
        /// 基本资源是否准备好
        /// </summary>
        public bool AllBasicDressPrepareIsReady
        {
            // True once the model stage has finished, until another Prepare call changes the
            // status.
            get { return mCurrPrepareStatus == DressPrepareStatus.AllReady; }
        }

        /// <summary>
        /// 某搭配项是否已经搭上
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        public bool StyleItemIsDressed(string pName) {
            // Looks up by the key the item was staged under in PrepareAddStyleItem.
            return mCurrStyleItemDatas.ContainsKey(pName);
        }

        /// <summary>
        /// 准备一个新搭配项目
        /// 设置一个搭配项目在装扮时使用
        /// </summary>
        /// <param name="pName">搭配项名称</param>
        /// <param name="pData">搭配项数据</param>
        public void PrepareAddStyleItem(string pName, TallenorDressStyleCategoryItemData pData)
        {
            // The first staging of a name wins; a later call with the same name does not replace
            // the data.
            if (!mWillAddedStyleItemDatas.ContainsKey(pName))
            {
                mWillAddedStyleItemDatas.Add(pName, pData);
            }
        }

        /// <summary>
        /// 清除准备添加的搭配项
        /// </summary>
        /// <param name="pName"></param>
        public void removePrepareAddStyleItem(string pName)
        {
            if (mWillAddedStyleItemDatas.ContainsKey(pName))
            {
                mWillAddedStyleItemDatas.Remove(pName);
            }
        }

        /// <summary>
        /// 准备要去除的搭配项目
        /// </summary>
        /// <param name="pName"></param>
        public void PrepareRemoveStyleItem(string pName, TallenorDressStyleCategoryItemData pData)
        {
            // Same first-wins rule as PrepareAddStyleItem.
            if (!mWillRemovedStyleItemDatas.ContainsKey(pName))
            {
                mWillRemovedStyleItemDatas.Add(pName, pData);
            }
	    }

        // 准备去除当前搭配中所有属于指定类目项的搭配部件
        // pUICategoryData：需要被去除的指定类目项
        public void PrepareRemoveStyleItemsByUICategory(TallenorUIDressCategoryData pUICategoryData)
        {
            if (pUICategoryData == null)
            {
                return;
            }
            if (pUICategoryData.Categories == null || pUICategoryData.Categories.Length <= 0)
            {
                return;
            }

            // Category names go into a set so each worn item costs one lookup; only worn items are
            // queued, and pending adds in these categories are left alone.
            HashSet<string> styleCategories = new HashSet<string>(pUICategoryData.Categories);
            // 搞出符合去除条件的搭配部件
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
            {
                if (styleCategories.Contains(pairData.Value.StyleItemInfo.category))
                {
                    PrepareRemoveStyleItem(pairData.Key, pairData.Value);
                }
            }
        }

        /// <summary>
        /// 某皮肤是否已经搭上
        /// </summary>
        /// <param name="pSkinName"></param>
        /// <returns></returns>
        public bool StyleItemIsSkinned(string pSkinName)
        {
            // Compares names only; needs a current skin, which comes from the record loaded by
            // SetDressCharacter.
            return mCurrSkinItemData.SkinItemInfo.name == pSkinName;
        }

        /// <summary>
        /// 准备变换的皮肤
        /// </summary>
        /// <param name="pData"></param>
        public void PrepareSwitchSkin(TallenorDressSkinCategoryItemData pData)
        {
            // Replaces any earlier pending switch. Null clears the pending skin and its item list;
            // otherwise every worn item that offers the new skin is listed for UpdateDressSkin,
            // and AllWillSwitchSkinItemsIsReady reports when their assets are loaded.
            mWillSwitchedSkinItemData = pData;
            mWillSwitchedSkinStyleItemDatas.Clear();
            if (mWillSwitchedSkinItemData != null)
            {
                string willSwitchedSkinName = mWillSwitchedSkinItemData.SkinItemInfo.name;
                // 搭配部件是否需要换肤，延时检测
                foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
                {
                    if (pairData.Value.ContainSkin(willSwitchedSkinName))
                    {
                        mWillSwitchedSkinStyleItemDatas.Add(pairData.Key, pairData.Value);
                    }
                }
            }

        }

        /// <summary>
        /// 准备随机搭配服饰
        /// </summary>
        /// <param name="pRandAll">是否随机未解锁项</param>
        public void PrepareRandomStyleItems(bool pRandAll)
        {
            // 获取类目数据
            Dictionary<string, TallenorUIDressCategoryData> uiCategoryDatas = mAssetManager.DressUICategoryDatas;
            // Builds a random outfit: one random item per style category of each UI category shown
            // in the panel, then reconciles with what is worn so that worn items not picked are
            // queued for removal before UpdateStyleItems commits.
            foreach (TallenorUIDressCategoryData uiCategoryData in uiCategoryDatas.Values)
            {
                if (!(uiCategoryData is TallenorUIDressStyleCategoryData))
                {
                    continue;
                }
                if (!uiCategoryData.ShouldShowInPanel)
                {
                    continue;
		        }
                string[] styleCategories = uiCategoryData.Categories;
                if (styleCategories == null || styleCategories.Length <= 0)
                {
                    continue;
		        }
                // 对于服饰类目项所属的每一个搭配类目项，都进行随机搭配
		        foreach (string styleCategory in styleCategories)
                {
                    TallenorDressStyleCategoryItemPackData styleCategoryData = mAssetManager.StyleCategoryData(styleCategory);
                    if (styleCategoryData == null)
                    {
                        continue;
                    }
                    // 可选概率：随机值未超过时不搭配此类目
                    if (styleCategoryData.Info.optionalProbability > 0
                        && styleCategoryData.Info.optionalProbability >= UnityEngine.Random.value)
                    {
                        // Example: optionalProbability 0.3 leaves the category empty whenever
                        // Random.value is at most 0.3, about three times in ten; a value of 0 or
                        // less never skips the category.
                        continue;
                    }
                    Dictionary<string, TallenorDressIconCategoryItemData> styleCategoryItemDatas = styleCategoryData.ItemDatas;
                    if (styleCategoryItemDatas == null || styleCategoryItemDatas.Count <= 0)
                    {
                        continue;
                    }
                    List<string> availableItems = new List<string>(styleCategoryItemDatas.Count);
                    foreach (KeyValuePair<string, TallenorDressIconCategoryItemData> pairData in styleCategoryItemDatas)
                    {
                        TallenorDressStyleCategoryItemData styleItemData = (TallenorDressStyleCategoryItemData)pairData.Value;
                        // Without pRandAll only items whose model pack is unlocked are candidates;
                        // with it every item of the category can be picked.
                        if (pRandAll || !mAssetManager.DressModelPackIsLocked(styleItemData.StyleItemInfo.modelPack))
                        {
                            availableItems.Add(pairData.Key);
                        }
                    }
                    if (availableItems.Count > 0)
                    {
                        // 随机选择一个搭配项进行搭配，并去除 New 标志
                        string itemName = availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
                        TallenorDressStyleCategoryItemData itemData = (TallenorDressStyleCategoryItemData)styleCategoryItemDatas[itemName];
                        // Picking an item clears its new-unlock flag in the manager and on its
                        // linked UI icon.
                        mAssetManager.DressStylePackCancelNewUnlockFlag((TallenorDressStylePackInfo)itemData.linkedIconPackBundleData.IconPackInfo, itemData.StyleItemInfo.id);
                        if (itemData.linkedUiIconItem != null)
                        {
                            itemData.linkedUiIconItem.IsNew = false;
                        }
			            PrepareAddStyleItem(itemName, itemData);
			        }
		        }
		    }

            // 去除服饰，以达到最终准备的服饰状态
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
            {
                // A worn item that was picked again is dropped from the adds since it is already
                // on; every other worn item is queued for removal, including items in categories
                // skipped by the roll or not shown in the panel.
                if (mWillAddedStyleItemDatas.ContainsKey(pairData.Key))
                {
                    mWillAddedStyleItemDatas.Remove(pairData.Key);
                }
                else if (!mWillRemovedStyleItemDatas.ContainsKey(pairData.Key))
                {
                    mWillRemovedStyleItemDatas.Add(pairData.Key, pairData.Value);
                }
            }
        }

        // 准备设计搭配项
        // 参数: pStyleNames: 格式说明
        //      key: 对应搭配类目
        //      value: 对应搭配图标名称
        public void PrepareDesignStyleItems(Dictionary<string, string> pStyleNames)
        {
            // An empty request does nothing. Only the copy is consumed as categories are handled,
            // so the caller's dictionary is left unchanged.
            if (pStyleNames.Count <= 0)
            {
                return;
            }

            // 复制副本，保证原数据不动
            Dictionary<string, string> styleNames = new Dictionary<string, string>(pStyleNames);

            // 获取类目数据
            Dictionary<string, TallenorUIDressCategoryData> uiCategoryDatas = mAssetManager.DressUICategoryDatas;
            foreach (TallenorUIDressCategoryData uiCategoryData in uiCategoryDatas.Values)
            {
                if (!(uiCategoryData is TallenorUIDressStyleCategoryData))
                {
                    continue;
                }
                string[] styleCategories = uiCategoryData.Categories;
                if (styleCategories == null || styleCategories.Length <= 0)
                {
                    continue;
                }
                // 对于类目项所属的每一个搭配类目项，都进行搭配
                foreach (string styleCategory in styleCategories)
                {
                    // Each requested category is handled at most once, even when several UI
                    // categories list it, because it is removed from the copy after the first
                    // attempt, found or not.
                    if (!styleNames.ContainsKey(styleCategory))
                    {
                        continue;
                    }
                    string itemIconNameString = styleNames[styleCategory];
                    TallenorDressStyleCategoryItemPackData styleCategoryData = mAssetManager.StyleCategoryData(styleCategory);
                    if (styleCategoryData == null)
                    {
                        continue;
                    }
                    Dictionary<string, TallenorDressIconCategoryItemData> styleCategoryItemDatas = styleCategoryData.ItemDatas;
                    if (styleCategoryItemDatas == null || styleCategoryItemDatas.Count <= 0)
                    {
                        continue;
                    }
                    // 按照图标名称在项目中查找，找到后即搭配
                    foreach (KeyValuePair<string, TallenorDressIconCategoryItemData> pairData in styleCategoryItemDatas)
                    {
                        TallenorDressIconCategoryItemData itemData = pairData.Value;
                        // Matches on icon name and stages the item under itemInfo.name rather than
                        // under the dictionary key; only the first match in a category is used.
                        // Nothing is queued for removal here, so clashing worn items are only
                        // dropped later by the compatibility pass.
                        if (itemData.itemInfo.icon == itemIconNameString)
                        {
                            PrepareAddStyleItem(itemData.itemInfo.name, (TallenorDressStyleCategoryItemData)itemData);
                            // 确保一个类项目中，只有唯一一个图标设计项
                            break;
                        }
                    }
                    // 一个设计处理总结
                    styleNames.Remove(styleCategory);
                }
                // 清零，保证处理已经结束
                if (styleNames.Count == 0)
                {
                    // Once every requested category has been handled, the remaining UI categories
                    // are skipped.
                    break;
                }
            }
        }

        // 所有增加项是否已经准备好
        public bool AllWillAddedStyleItemsIsReady
        {
            get
            {
                // True when the averaged progress has reached 1; reads the current skin, so a
                // character must be set.
                return AllWillAddedStyleItemsProgress >= 1.0f;
            }
        }

        // 所有增加项当前进度
        private float AllWillAddedStyleItemsProgress
        {
            get
            {
                // Averages StyleItemProgress over init items and pending adds, both measured for
                // the current skin; init items count even when already worn. Example: three init
                // items at 1.0 and one pending add at 0.2 give (3 + 0.2) / 4 = 0.8.
                float progressTotal = 0.0f;
                string currSkinName = mCurrSkinItemData.SkinItemInfo.name;
                // 全部初始化数据进度
                foreach (TallenorDressStyleCategoryItemData itemData in mInitStyleItemDatas.Values)
                {
                    progressTotal += mAssetManager.StyleItemProgress(itemData, currSkinName);
                }
                // 全部增加数据进度
                foreach (TallenorDressStyleCategoryItemData itemData in mWillAddedStyleItemDatas.Values)
                {
                    progressTotal += mAssetManager.StyleItemProgress(itemData, currSkinName);
                }
                return progressTotal / (mInitStyleItemDatas.Count + mWillAddedStyleItemDatas.Count);
            }
        }

        // 所有需要切换的皮肤项是否已经准备好
        public bool AllWillSwitchSkinItemsIsReady
        {
            get
            {
                // Starts true, so an empty item list reports ready; readiness is checked for the
                // pending skin, which must be non-null.
                bool isReady = true;
                string willSwitchedSkinName = mWillSwitchedSkinItemData.SkinItemInfo.name;
                foreach (TallenorDressStyleCategoryItemData itemData in mWillSwitchedSkinStyleItemDatas.Values)
                {
                    // The &= operator does not short-circuit, so StyleItemIsReady is called for
                    // every item even after one reports false.
                    isReady &= mAssetManager.StyleItemIsReady(itemData, willSwitchedSkinName);
                }
                return isReady;
            }
        }

        // 指定类目项对应类目中的所有服饰图标图集是否已经准备好
        // pUICategoryData：指定类目
        public bool UiCategoryIconUiAtlasesIsReady(TallenorUIDressCategoryData pUICategoryData)
        {
            // 确保指定项连带数据完备
            List<TallenorDressCategoryItemPackData> categoryItemPackDatas = pUICategoryData.CategoryItemPackDatas;
            // A UI category without item packs is ready. Items lacking an icon or an atlas name
            // are skipped, and &= keeps querying every remaining atlas after a false.
            if (categoryItemPackDatas == null || categoryItemPackDatas.Count <= 0)
            {
                return true;
            }
            bool isReady = true;
            foreach (TallenorDressCategoryItemPackData categoryItemPackData in categoryItemPackDatas)
            {
                Dictionary<string, TallenorDressIconCategoryItemData> currItemDatas = categoryItemPackData.ItemDatas;
                foreach (TallenorDressIconCategoryItemData itemData in currItemDatas.Values)
                {
                    if (!string.IsNullOrEmpty(itemData.itemInfo.icon)
                        && !string.IsNullOrEmpty(itemData.itemInfo.iconInUiAtlas))
                    {
                        isReady &= itemData.linkedIconPackBundleData.IsUiAtlasLoaded(itemData.itemInfo.iconInUiAtlas);
                    }
                }
            }
            return isReady;
        }

        /// <summary>
        /// add/remove characters' items
        /// </summary>
        /// <param name="pShowDressEffect"></param>
        /// <param name="pUpdateAnimation"></param>
        /// <param name="pAddBasicIfNeeded">是否自动添加不兼容基础项目</param>
        public void UpdateStyleItems(bool pShowDressEffect = false, bool pUpdateAnimation = false, bool pAddBasicIfNeeded = true)
        {
            // 首先，检查增加项目的兼容性，剔除不兼容项目
            CheckCompatibilityForWillAddedStyleItems(pAddBasicIfNeeded);

            // 担保兼容的服饰需要卸下并释放内存
            List<TallenorDressModelPackBundleRefData> willCleanedBundleDatas = new List<TallenorDressModelPackBundleRefData>();
            // 需要重新实例化材质球的附属材质球对应的关键字
            HashSet<string> needReAddedAdditionalItemMapKeys = new HashSet<string>();
            // Order matters: the compatibility pass first fixes the final add and remove sets;
            // removal tears down old renderers and records which holders lost their main item;
            // AddStyleItems builds mains and reclaims holders whose key a new main shares; only
            // holders still unclaimed then lose their additional items.
            RemoveStyleItems(needReAddedAdditionalItemMapKeys, willCleanedBundleDatas);

            // update materials
            // 添加搭配项
            AddStyleItems(needReAddedAdditionalItemMapKeys);

            // clear unused additional shader-related material
            // 清除无用的附属材质球（服饰附属项目）
            RemoveUnusedAdditionalStyleItems(needReAddedAdditionalItemMapKeys, willCleanedBundleDatas);

            // 角色完成穿戴，设置影子
            if (mCharacterShadow != null && mCharacterShadow.GetComponent<Renderer>() != null)
            {
                // The shadow renderer is enabled on every commit whose character has a shadow with
                // a Renderer.
                mCharacterShadow.GetComponent<Renderer>().enabled = true;
            }

            // 绑定项目
            TallenorDressSuitData linkedSuitDressed = null;
            // 添加绑定套装项
            foreach (TallenorDressStyleCategoryItemData itemData in mCurrStyleItemDatas.Values)
            {
                // Looks for a suit whose items are all worn; a later item can overwrite an earlier
                // find, but only whether one was found is used below.
                if (itemData.linkedSuitDatas != null)
                {
                    foreach (TallenorDressSuitData data in itemData.linkedSuitDatas)
                    {
                        if (data.AllItemIsDressed)
                        {
                            linkedSuitDressed = data;
                            break;
                        }
                    }
                }
            }

            // 卖萌效果显示
            if (pShowDressEffect)
            {
                // 处理搭配的变化完成后启用卖萌效果
                StartCoroutine(DressShowSuitEffect(linkedSuitDressed != null, 10.0f));
                // A false flag stops a running suit effect. When a suit is complete, per-item
                // sounds start muted; otherwise only the first item that shows an effect plays a
                // sound. Repeated categories loop at emission factor 4, first-time ones play once
                // at factor 1.
                bool isSoundEnabled = linkedSuitDressed == null;
                foreach (TallenorDressStyleCategoryItemData itemData in mWillAddedStyleItemDatas.Values)
                {
                    bool isRepeated = false;
                    if (mAssetManager.ShouldShowDressedEffect(itemData.StyleItemInfo.category, out isRepeated))
                    {
                        DressShowDressedEffect(itemData, !isRepeated ? 1.0f : 4.0f, isRepeated, isSoundEnabled);
                        isSoundEnabled = false;
                    }
                }
            }

            // empty above datas
            // 清空需要处理的目标数据，以避免下次操作受到干扰
            mWillAddedStyleItemDatas.Clear();
            // Cleared only after the effects above, which read the pending adds; left filled, the
            // same changes would be applied again on the next commit.
            mWillRemovedStyleItemDatas.Clear();

            // clean memory
            // 清除需要处理的文件服饰项目数据
            foreach (TallenorDressModelPackBundleRefData bundleData in willCleanedBundleDatas)
            {
                // Bundles touched by removals clean their unused data first, then the manager's
                // global model cleanup runs.
                bundleData.CleanAllUnusedDatas();
            }
            // 清除模型资源数据 (这里很消耗）
            mAssetManager.CleanAllUnusedModelDatas();

            // 是否更新声音与动画
            if (pUpdateAnimation)
            {
                // Idle animations are only re-filtered on request, since the allowed special
                // animations depend on every worn item.
                UpdateCharacterIdleAnimations();
            }
        }

        // 当触摸卖萌物体时增加搭配卖萌效果
        // pItemData: 触摸卖萌物体信息
        public void ShowTappedDressEffect(TallenorDressStyleCategoryItemData pItemData)
        {
            if (pItemData == null)
            {
                Debug.LogWarning("No Item to Show Dress Effect.");
                return;
            }
            // 绑定项目
            TallenorDressSuitData linkedSuitDressed = null;
            // 特效套装项：添加绑定套装项
            if (pItemData.linkedSuitDatas != null)
            {
                foreach (TallenorDressSuitData data in pItemData.linkedSuitDatas)
                {
                    if (data.AllItemIsDressed)
                    {
                        linkedSuitDressed = data;
                        break;
                    }
                }
            }
            // 单体特效
            // 处理搭配的变化完成后启用卖萌效果
            StartCoroutine(DressShowSuitEffect(linkedSuitDressed != null, 10.0f));
            // Same rules as a commit, for one tapped item: a complete suit restarts the ten-second
            // suit effect and mutes the item's sound.
            bool isSoundEnabled = linkedSuitDressed == null;
            bool isRepeated = false;
            if (mAssetManager.ShouldShowDressedEffect(pItemData.StyleItemInfo.category, out isRepeated))
            {
                DressShowDressedEffect(pItemData, !isRepeated ? 1.0f : 4.0f, isRepeated, isSoundEnabled);
            }
        }

        // 检查想要增加的项目与现有的装备项目的兼容性，进行装扮调整
        // pAddBasicIfNeeded: 是否自动添加不兼容项目的基础项
        private void CheckCompatibilityForWillAddedStyleItems(bool pAddBasicIfNeeded)
        {
            // 增加装扮物件必须进行一次兼容性校验
            if (mWillAddedStyleItemDatas.Count > 1)
            {
                // 记录影响对象
                Dictionary<string, HashSet<string>> influenceIdsMap = new Dictionary<string, HashSet<string>>(mWillAddedStyleItemDatas.Count);
                // With two or more pending adds, builds a symmetric conflict graph: each id maps
                // to the set of pending ids it clashes with, and ids without conflicts never enter
                // the map. A pair already recorded from the other side is skipped.
                foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillAddedStyleItemDatas)
                {
                    string currId = pairData.Key;
                    HashSet<string> willRemovedIds = null;
                    if (influenceIdsMap.ContainsKey(currId))
                    {
                        willRemovedIds = influenceIdsMap[currId];
                    }
                    foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData2 in mWillAddedStyleItemDatas)
                    {
                        string otherId = pairData2.Key;
                        if (currId == otherId)
                        {
                            continue;
                        }
                        // 已经记录冲突项
                        if (willRemovedIds != null && willRemovedIds.Contains(otherId))
                        {
                            continue;
                        }
                        // 添加冲突对
                        if (!StyleItemIsCompatible(pairData.Value, pairData2.Value))
                        {
	                        // The set is created lazily and registered at once, so the reverse
	                        // step and later iterations find it through influenceIdsMap.
	                        if (willRemovedIds == null)
	                        {
		                        willRemovedIds = new HashSet<string>();
                                influenceIdsMap.Add(currId, willRemovedIds);
                            }
                            willRemovedIds.Add(otherId);
							// 相反方向记录映射
                            HashSet<string> oppositeIds;
                            if (influenceIdsMap.ContainsKey(otherId))
                            {
                                oppositeIds = influenceIdsMap[otherId];
                            }
                            else
                            {
                                oppositeIds = new HashSet<string>();
                                influenceIdsMap.Add(otherId, oppositeIds);
                            }
                            oppositeIds.Add(currId);
                        }
                    }
                }
                // Resolves conflicts one base id per round: from the first entry the enumeration
                // yields, it draws among that id and its opponents weighted by each one's conflict
                // count, keeps the drawn id and removes all its opponents. Example: A clashes with
                // B and C, which are compatible; weights 2, 1, 1 keep A with chance 2 in 4 (B and
                // C dropped), otherwise B or C is kept, A is dropped and the other of the two
                // stays too.
                while (influenceIdsMap.Count > 0)
                {
                    foreach (KeyValuePair<string, HashSet<string>> pairData in influenceIdsMap)
                    {
                        HashSet<string> influencedIds = pairData.Value;
                        // Total weight is the entry's own conflict count plus the conflict count
                        // of each of its opponents.
                        int totalCount = influencedIds.Count;
                        foreach (string influencedId in influencedIds)
                        {
                            totalCount += influenceIdsMap[influencedId].Count;
                        }
                        // Random.Range with ints excludes the upper bound, so the draw lands in 0
                        // to totalCount - 1.
                        int randomNumber = UnityEngine.Random.Range(0, totalCount);
                        string finalBaseId = string.Empty;
                        // 基于记录出现次数，随机一个最终的基础id
                        randomNumber -= influencedIds.Count;
                        // The entry's own band comes first; subtracting each opponent's weight in
                        // turn picks the id whose band contains the draw.
                        if (randomNumber < 0)
                        {
                            finalBaseId = pairData.Key;
                        }
                        else
                        {
                            foreach (string influencedId in influencedIds)
                            {
                                randomNumber -= influenceIdsMap[influencedId].Count;
                                if (randomNumber < 0)
                                {
                                    finalBaseId = influencedId;
                                    break;
                                }
                            }
                        }
                        // 处理移除项
                        influencedIds = influenceIdsMap[finalBaseId];
                        // Every opponent of the base is removed: its other links are unhooked, any
                        // neighbour left without conflicts leaves the map, and the opponent leaves
                        // both the map and the pending adds.
                        foreach (string currId in influencedIds)
                        {
                            // 消除联系
                            HashSet<string> currConnectedIds = influenceIdsMap[currId];
                            foreach (string connectedId in currConnectedIds)
                            {
                                if (connectedId == finalBaseId)
                                {
                                    continue;
                                }
                                HashSet<string> otherConnectedIds = influenceIdsMap[connectedId];
                                otherConnectedIds.Remove(currId);
                                if (otherConnectedIds.Count <= 0)
                                {
                                    influenceIdsMap.Remove(connectedId);
                                }
                            }
                            influenceIdsMap.Remove(currId);
                            mWillAddedStyleItemDatas.Remove(currId);
                        }
                        // The base leaves the map too; the break restarts enumeration because the
                        // map has been modified.
                        influenceIdsMap.Remove(finalBaseId);
                        // 处理完一个基准id一轮
                        break;
                    }
                }
            }

            // 与当前装扮逐个检查，剔除不兼容项目
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillAddedStyleItemDatas)
            {
                // Worn items that clash with a surviving pending add are queued for removal; the
                // pending add itself is never dropped here.
                foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData2 in mCurrStyleItemDatas)
                {
                    if (StyleItemIsCompatible(pairData.Value, pairData2.Value))
                    {
                        continue;
                    }
                    if (!mWillRemovedStyleItemDatas.ContainsKey(pairData2.Key))
                    {
                        mWillRemovedStyleItemDatas.Add(pairData2.Key, pairData2.Value);
                    }
                }
            }

            // 检查去除项目是否需要补充常规资源
            if (pAddBasicIfNeeded)
            {
                // 扫描每一个全部数据
                foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mInitStyleItemDatas)
                {
                    // 如果当前项目正处于增添准备期，那么这个项（标准项）不考虑添加
                    if (mWillAddedStyleItemDatas.ContainsKey(pairData.Key))
                    {
                        continue;
                    }
                    // 这里需要对非标准项或者准备取消的标准项进行兼容性检查
                    if (!mCurrStyleItemDatas.ContainsKey(pairData.Key) || mWillRemovedStyleItemDatas.ContainsKey(pairData.Key))
                    {
                        // 与现有装扮是否兼容，决定添加标准项目
                        bool isCompatible = true;
                        // Basic items: an init item not already pending, and either not worn or
                        // about to be removed, is checked against all pending adds, including
                        // basic items restored earlier in this loop, and then against the worn
                        // items that stay.
                        foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData2 in mWillAddedStyleItemDatas)
                        {
                            if (!StyleItemIsCompatible(pairData.Value, pairData2.Value))
                            {
                                isCompatible = false;
                                break;
                            }
                        }
                        if (isCompatible)
                        {
                            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData2 in mCurrStyleItemDatas)
                            {
                                if (mWillRemovedStyleItemDatas.ContainsKey(pairData2.Key))
                                {
                                    continue;
                                }
                                if (!StyleItemIsCompatible(pairData.Value, pairData2.Value))
                                {
                                    isCompatible = false;
                                    break;
                                }
                            }
                            if (isCompatible)
                            {
                                // 反转去除标志
                                if (mWillRemovedStyleItemDatas.ContainsKey(pairData.Key))
                                {
                                    // A worn basic item that was about to be removed is kept
                                    // instead, with its UI icon reselected; an unworn one is
                                    // staged as a new add.
                                    mWillRemovedStyleItemDatas.Remove(pairData.Key);
                                    // 重置 UI 项目
                                    if (pairData.Value.linkedUiIconItem != null)
                                    {
                                        pairData.Value.linkedUiIconItem.Selected = true;
                                    }
                                }
                                else
                                {
                                    mWillAddedStyleItemDatas.Add(pairData.Key, pairData.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        // 去除指定搭配项
        // pNeedReAddedAdditionalItemMapKeys：需要重加的附加映射项：先存储
        // pWillCleanedBundleDatas：需要被资源内存清理的服饰项目数据
        private void RemoveStyleItems(HashSet<string> pNeedReAddedAdditionalItemMapKeys, List<TallenorDressModelPackBundleRefData> pWillCleanedBundleDatas)
        {
            // Needs a current skin, and every queued key must be worn. Additional items are
            // handled first because their material lives on a main item's renderer that the second
            // pass destroys; the last pass does bookkeeping for both kinds.
            string currSkinName = mCurrSkinItemData.SkinItemInfo.name;
            // 清除无用附属项目材质球
            // 第一阶段去除：去除待去除搭配的附属项目（若其需要材质球的存在）
            foreach (string key in mWillRemovedStyleItemDatas.Keys)
            {
                // recover and switch material info
                // 第一阶段去除
                // 去除附属项目
                TallenorDressStyleCategoryItemData itemData = mCurrStyleItemDatas[key];
                // Additional items are keyed by shader name plus the asset they attach to; they
                // leave the holder's item set, but the holder stays, since only its main item's
                // removal may drop it.
                if (itemData.linkedAssetItemInfo.isAdditional)
                {
                    TallenorDressModelPackBundleRefData currBundleData = itemData.linkedModelPackBundleData;
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        // 清除与附属物件的关联，一个附属物件会有多个主体搭配项贡献其材质（使用比例关系）
                        string attrackedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedAssetItemInfo.linkedAsset;
                        // 附属物件无法解除对应关系，由主体搭配去做
                        if (mCurrMainAdditionalItemMaps.ContainsKey(attrackedKeyItemMapName))
                        {
                            mCurrMainAdditionalItemMaps[attrackedKeyItemMapName].RemoveNContent(key);
                        }
                        // 附属搭配项材质还原
                        if (mDressedSytleItemLinkedRenderers.ContainsKey(key))
                        {
                            // Undoes this item's properties on the main renderer's material,
                            // releasing its textures, and drops the shared renderer link.
                            StyleItemResumeMaterialInfo(mDressedSytleItemLinkedRenderers[key].material, mtlInfo, currSkinName, currBundleData);
                            mDressedSytleItemLinkedRenderers.Remove(key);
                        }
                    }
                    // 清除不必要对类目包对象
                    pWillCleanedBundleDatas.Add(currBundleData);
                    Debug.Log("[Style Update] remove dress item (additional):[" + key + "] " + itemData.linkedModelItemInfo.name);
                }
            }
            // 清除无用主体项目和材质球
            // 第二阶段去除：去除待去除主体搭配的附属项目（若其需要材质球的存在）
            // 结合第一阶段后，第二阶段去除附属项目情况会大大较少
            foreach (string key in mWillRemovedStyleItemDatas.Keys)
            {
                // recover and switch material info
                // 第二阶段去除
                // 去除主体项目
                TallenorDressStyleCategoryItemData itemData = mCurrStyleItemDatas[key];
                if (!itemData.linkedAssetItemInfo.isAdditional)
                {
                    TallenorDressModelPackBundleRefData currBundleData = itemData.linkedModelPackBundleData;
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        // 去除材质球相关附属项目（附属物件与主体物件关联，且附属物件无法独立存在）
                        string attrackedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedModelItemInfo.assetName;
                        // A main item's key is shader name plus its own asset name, which is the
                        // key its additional items use. The key is recorded so AddStyleItems can
                        // hand the holder to a new main with the same key, or
                        // RemoveUnusedAdditionalStyleItems can drop it.
                        if (mCurrMainAdditionalItemMaps.ContainsKey(attrackedKeyItemMapName))
                        {
                            // 记录需要重建的附属项映射信息
                            pNeedReAddedAdditionalItemMapKeys.Add(attrackedKeyItemMapName);
                            // 处理关联的附属项目
                            HashSet<string> influencedKeyItemNames = mCurrMainAdditionalItemMaps[attrackedKeyItemMapName].NContents;
                            // Additional items on this main lose their renderer link and property
                            // changes but stay worn and in the holder, waiting for a new main or
                            // for removal.
                            foreach (string influencedKeyItemName in influencedKeyItemNames)
                            {
                                TallenorDressStyleCategoryItemData influencedItemData = mCurrStyleItemDatas[influencedKeyItemName];
                                // 附属搭配项材质还原
                                if (mDressedSytleItemLinkedRenderers.ContainsKey(influencedKeyItemName))
                                {
                                    StyleItemResumeMaterialInfo(
                                        mDressedSytleItemLinkedRenderers[influencedKeyItemName].material
                                        , mtlInfo
                                        , currSkinName
                                        , influencedItemData.linkedModelPackBundleData);
                                    mDressedSytleItemLinkedRenderers.Remove(influencedKeyItemName);
                                }
                            }
                        }
						// 主体搭配项目：主体项目添加前必须去除，避免快速连续搭配，这里存在上次搭配的项目残留
                        if (mDressedSytleItemLinkedRenderers.ContainsKey(key))
                        {
                            // Detaching before Destroy takes the model out of the character
                            // hierarchy at once, since Destroy only takes effect after the current
                            // Update loop.
                            SkinnedMeshRenderer mtlRenderer = mDressedSytleItemLinkedRenderers[key];
                            // 复原材质信息
                            StyleItemResumeMaterialInfo(mtlRenderer.material, mtlInfo, currSkinName, currBundleData);
                            // 去除主体搭配绑定的Render对象
                            mtlRenderer.transform.parent = null;
                            Destroy(mtlRenderer.gameObject);
                            mDressedSytleItemLinkedRenderers.Remove(key);
                        }
                        // 清除不必要材质球对象；注意：附属物件的模型无法独立存在，也必须随着主体物件的模型同时消除
                        currBundleData.UnuseMaterial(mtlInfo.shaderName);
                    }
                    // References taken in AddStyleItems through UseMaterial and UseModel are
                    // released here: one UnuseMaterial per material info and one UnuseModel per
                    // item.
                    currBundleData.UnuseModel(itemData.linkedAssetItemInfo.name);
                    // 清除不必要对类目包对象
                    pWillCleanedBundleDatas.Add(currBundleData);
                    Debug.Log("[Style Update] remove dress item (main): [" + key + "] " + itemData.linkedModelItemInfo.name);
                }
            }
            // 统一去除搭配项
            foreach (string key in mWillRemovedStyleItemDatas.Keys)
            {
                // Final pass for both kinds: deselect the UI icon, detach from the skin, unmark
                // suits and drop the item from the worn set; deferring this removal keeps the
                // earlier passes able to read every queued item.
                TallenorDressStyleCategoryItemData itemData = mCurrStyleItemDatas[key];
                // 重置 UI 项目
                if (itemData.linkedUiIconItem != null)
                {
                    itemData.linkedUiIconItem.Selected = false;
                }

                // 卸载皮肤搭配项
                mCurrSkinItemData.UnuseByStyleItem(key);

                // 取消绑定项目
                itemData.LinkedSuitsDressed(false);

                mCurrStyleItemDatas.Remove(key);
            }
        }

        // 按照优先级顺序添加服饰项
        // pNeedReAddedAdditionalItemMapKeys: 附属项目中关系映射材质球增加的残留处理（用于检查附属项目需要新建材质球）
        private void AddStyleItems(HashSet<string> pNeedReAddedAdditionalItemMapKeys)
        {
            // Mains are built first so that additional items in the second pass find their holder
            // and renderer; a pending additional whose main is neither worn nor pending finds no
            // holder and is left unworn.
            string currSkinName = mCurrSkinItemData.SkinItemInfo.name;
            // 第一阶段提前主体搭配数据准备
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillAddedStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                // add main item first
                if (!itemData.linkedAssetItemInfo.isAdditional)
                {
                    // 提前准备包（确保引用技术增加）
                    TallenorDressModelPackBundleRefData currBundleData = itemData.linkedModelPackBundleData;
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    // mtlHolder maps each generated material back to its material info for the
                    // holder rebuilding below; one material is made per material info, in order.
                    Dictionary<Material, TallenorDressMaterialInfo> mtlHolder = new Dictionary<Material, TallenorDressMaterialInfo>();
                    List<Material> mtls = new List<Material>();
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        // 对应材质球生成
                        Material aMtl = StyleItemGenerateMaterial(mtlInfo, currSkinName, currBundleData);
                        // 添加材质球列表
                        mtls.Add(aMtl);
                        mtlHolder.Add(aMtl, mtlInfo);
                    }
                    // 确保引用计数增加
                    TallenorDressModelHolder currBundleModelData = currBundleData.UseModel(itemData.linkedAssetItemInfo.name);
                    // generate item model
                    // 克隆模型对象，以便不影响模板对象
                    GameObject styleItemModelObject = Instantiate(currBundleModelData.model);
                    // 模型组织（关系连接）
                    styleItemModelObject.name = itemData.linkedAssetItemInfo.name;
                    // 模型材质球组织
                    // 以后只需要处理材质球即可，材质球绑定对象已经组织好啦
                    SkinnedMeshRenderer skinnedMeshRenderer = styleItemModelObject.GetComponent<SkinnedMeshRenderer>();
                    // 绑定项目：子项目的 bone 必须查找新绑定对象中对应的子对象
                    List<Transform> bones = new List<Transform>();
                    // Bones are matched by name against the character's transforms; the first
                    // transform with each name is used and names with no match are skipped, so the
                    // bone array can be shorter than boneNames.
                    Transform[] matchedBones = mCharacterTrans.GetComponentsInChildren<Transform>();
                    foreach (string rawBoneName in currBundleModelData.boneNames)
                    {
                        foreach (Transform matchedBone in matchedBones)
                        {
                            if (matchedBone.name == rawBoneName)
                            {
                                bones.Add(matchedBone);
                                break;
                            }
                        }
                    }
                    skinnedMeshRenderer.bones = bones.ToArray();
                    // 绑定处理完毕
                    skinnedMeshRenderer.materials = mtls.ToArray();
                    // 统一着色器模版更新
                    // 统一使用 _Color，默认值
                    foreach (Material mtl in skinnedMeshRenderer.materials)
                    {
                        mtl.shader = Shader.Find("CUSTOM/Toon/Transparent_Cutout/HSVDiscolor");
                        mtl.color = Color.white;
                    }
                    // 角色未进入画面时，设置刷新时间
                    skinnedMeshRenderer.updateWhenOffscreen = true;
                    // reappend model--------
                    // bind models
                    // 模型场景组织（创建表观对象）
                    // 绑定基点时注意对齐状态
                    styleItemModelObject.transform.parent = mCharacterTrans.transform;
                    // The clone is parented to the character and given the template's local
                    // position, rotation and scale, so it sits relative to the character as the
                    // template sat relative to its own parent.
                    styleItemModelObject.transform.localPosition = currBundleModelData.model.transform.localPosition;
                    styleItemModelObject.transform.localRotation = currBundleModelData.model.transform.localRotation;
                    styleItemModelObject.transform.localScale = currBundleModelData.model.transform.localScale;
                    // appearance relationship persistence
                    mDressedSytleItemLinkedRenderers[pairData.Key] = skinnedMeshRenderer;

                    // reconstruct the remained model relationships
                    // 恢复材质与附属项的依赖产生的材质使用关系映射
                    foreach (Material material in mtls)
                    {
                        // When a removed main left a holder under the same key, this main takes it
                        // over: it becomes the holder's One entry, every additional item in it has
                        // its properties reapplied to the new material and its renderer link
                        // restored. Taking the key out of the set keeps
                        // RemoveUnusedAdditionalStyleItems from dropping those items.
                        TallenorDressMaterialInfo mtlInfo = mtlHolder[material];
                        string attrakedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedModelItemInfo.assetName;
                        // 重建关系
                        if (pNeedReAddedAdditionalItemMapKeys.Contains(attrakedKeyItemMapName))
                        {
                            pNeedReAddedAdditionalItemMapKeys.Remove(attrakedKeyItemMapName);
                            TallenorOneToNObjectHolder<string> currMainAdditionalItemMap = mCurrMainAdditionalItemMaps[attrakedKeyItemMapName];
                            currMainAdditionalItemMap.OneContent = pairData.Key;
                            // 宣布全员修改材质球
                            foreach (string currKey in currMainAdditionalItemMap.NContents)
                            {
                                TallenorDressStyleCategoryItemData currItemData = mCurrStyleItemDatas[currKey];
                                StyleItemUpdateMaterialInfo(material, mtlInfo, currSkinName, currItemData.linkedModelPackBundleData);

                                // Add rather than the indexer: RemoveStyleItems dropped these
                                // links when the old main went, so each key is absent here.
                                mDressedSytleItemLinkedRenderers.Add(currKey, skinnedMeshRenderer);
                            }
                        }
                        // 记录附属映射关系
                        else if (!mCurrMainAdditionalItemMaps.ContainsKey(attrakedKeyItemMapName))
                        {
                            // A key already held by another worn main is left with that main.
                            mCurrMainAdditionalItemMaps.Add(attrakedKeyItemMapName, new TallenorOneToNObjectHolder<string>(pairData.Key));
                        }
                    }
                    // record and add style item data
                    mCurrStyleItemDatas[pairData.Key] = itemData;
                    Debug.Log("[Style Update] add dress item (main): [" + pairData.Key + "] " + itemData.linkedModelItemInfo.name);
                }
            }
            // 第二阶段附属搭配数据处理
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillAddedStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                // 重置附属项目材质
                // add additional item material
                if (itemData.linkedAssetItemInfo.isAdditional)
                {
                    // referring targeted model info
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        // 跳过无需添加材质球的情况：确保其对应目标材质球已经添加
                        string attrakedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedAssetItemInfo.linkedAsset;
                        // The additional item joins only if a worn main registered this key: its
                        // properties go onto the main renderer's material, it shares that
                        // renderer, and it enters the holder and the worn set.
                        if (mCurrMainAdditionalItemMaps.ContainsKey(attrakedKeyItemMapName))
                        {
                            // 更新附属映射关系
                            TallenorOneToNObjectHolder<string> currMainAdditionalItemMap = mCurrMainAdditionalItemMaps[attrakedKeyItemMapName];
                            SkinnedMeshRenderer targetedRenderer = mDressedSytleItemLinkedRenderers[currMainAdditionalItemMap.OneContent];
                            StyleItemUpdateMaterialInfo(targetedRenderer.material, mtlInfo, currSkinName, itemData.linkedModelPackBundleData);
                            // 处理演员表（添加附属项目绑定对象）
                            mDressedSytleItemLinkedRenderers[pairData.Key] = targetedRenderer;
                            // 更新关系映射
                            currMainAdditionalItemMap.AddNContent(pairData.Key);
                            mCurrStyleItemDatas[pairData.Key] = itemData;
                            Debug.Log("[Style Update] add dress item (additional): [" + pairData.Key + "] " + itemData.linkedModelItemInfo.name);
                        }
                    }
                }
            }

            // 应用给出的坐标变换参数，以便根据搭配情况调整搭配效果
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillAddedStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                // Items that did not end up worn, such as additionals without a main, are skipped;
                // the rest get offsets, suit marks, UI selection and skin registration.
                if (!mCurrStyleItemDatas.ContainsKey(pairData.Key))
                {
                    continue;
                }
                // 可变整个角色变换范围
                // 角色只会处于单一缩放状态，可以简单获取
                DressUpdateItemPositionOffset(itemData, mCharacterTrans.lossyScale.x);

                // 绑定项目
                itemData.LinkedSuitsDressed(true);

                // 重置 UI 项目
                if (itemData.linkedUiIconItem != null)
                {
                    itemData.linkedUiIconItem.Selected = true;
                }

                // 处理皮肤映射
                mCurrSkinItemData.UseByStyleItem(pairData.Key, itemData);
            }
        }

        // 处理无用的附属搭配项
        private void RemoveUnusedAdditionalStyleItems(HashSet<string> pUnusedAdditionalItemMapKeys, List<TallenorDressModelPackBundleRefData> pWillCleanedBundleDatas)
        {
            // For each holder whose main went away without replacement, every additional item it
            // holds is undone like a removed item and the holder is deleted. In UpdateStyleItems
            // their renderer links were already dropped when the main was removed.
            foreach (string attrakedKeyItemMapName in pUnusedAdditionalItemMapKeys)
            {
                TallenorOneToNObjectHolder<string> currMainAdditionalItemMap = mCurrMainAdditionalItemMaps[attrakedKeyItemMapName];
                foreach (string additionalKeyItemName in currMainAdditionalItemMap.NContents)
                {
                    TallenorDressStyleCategoryItemData itemData = mCurrStyleItemDatas[additionalKeyItemName];
                    // 清除不必要对类目包对象
                    pWillCleanedBundleDatas.Add(itemData.linkedModelPackBundleData);

                    // 重置 UI 项目
                    if (itemData.linkedUiIconItem != null)
                    {
                        itemData.linkedUiIconItem.Selected = false;
                    }

                    // 卸载皮肤搭配项
                    mCurrSkinItemData.UnuseByStyleItem(additionalKeyItemName);

                    // 取消绑定项目
                    itemData.LinkedSuitsDressed(false);

                    mCurrStyleItemDatas.Remove(additionalKeyItemName);
                    Debug.Log("[Style Update] remove unused additional dress item: [" + additionalKeyItemName + "] " + itemData.linkedModelItemInfo.name);
                }

                // 去除映射关系
                mCurrMainAdditionalItemMaps.Remove(attrakedKeyItemMapName);
            }
        }

        // 调整搭配内容位置变换
        // pItemData: 待处理搭配项
        // pCharacterScale: 角色当前缩放
        private void DressUpdateItemPositionOffset(TallenorDressStyleCategoryItemData pItemData, float pCharacterScale = 1.0f)
        {
            // Null items are ignored, and an item without an OffsetLinkAsset list does nothing,
            // not even the reverse search below.
            if (pItemData == null)
            {
                return;
            }
            if (pItemData.linkedAssetItemInfo.OffsetLinkAsset != null)
            {
                bool currStyleMatched = false;
                for (int i = 0; i < pItemData.linkedAssetItemInfo.OffsetLinkAsset.Length; i++)
                {
                    string linkAsset = pItemData.linkedAssetItemInfo.OffsetLinkAsset[i];
                    // 检查目标匹配项
                    foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
                    {
                        // Forward search: the first entry of this item's OffsetLinkAsset whose
                        // asset is worn sets this item's _PosOffset to the matching Offsets entry
                        // times the scale. Example: OffsetLinkAsset {a, b} with only b worn uses
                        // Offsets[1].
                        if (linkAsset == pairData.Value.linkedAssetItemInfo.name)
                        {
                            // 调整匹配项
                            mDressedSytleItemLinkedRenderers[pItemData.itemInfo.name].material.SetVector("_PosOffset",
                                pItemData.linkedAssetItemInfo.Offsets[i] * pCharacterScale);
                            currStyleMatched = true;
                            break;
                        }
                    }
                    // 一轮处理结束
                    if (currStyleMatched)
                    {
                        break;
                    }
                }
	            // 想要涉及当前项目的其它项目
                if (!currStyleMatched)
                {
                    // Reverse search, only without a forward match: the first worn item that lists
                    // this item's asset gets its own offset written on its own renderer. Renderers
                    // are looked up by itemInfo.name, which must be the key the item is worn
                    // under.
                    foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
                    {
                        TallenorDressStyleCategoryItemData currData = pairData.Value;
                        if (currData.linkedAssetItemInfo.OffsetLinkAsset != null)
                        {
                            for (int i = 0; i < currData.linkedAssetItemInfo.OffsetLinkAsset.Length; i++)
                            {
                                string linkAsset = currData.linkedAssetItemInfo.OffsetLinkAsset[i];
                                if (linkAsset == pItemData.linkedAssetItemInfo.name)
                                {
                                    mDressedSytleItemLinkedRenderers[currData.itemInfo.name].material.SetVector("_PosOffset",
                                        currData.linkedAssetItemInfo.Offsets[i] * pCharacterScale);
                                    currStyleMatched = true;
                                    break;
                                }
                            }
                        }
                        // 一轮处理结束
                        if (currStyleMatched)
                        {
                            break;
                        }
                    }
                }
            }
        }

		// 进行皮肤切换
		public void UpdateDressSkin()
        {
            // 需要去除的附属项目但又保证两次相同附属项恰好又保证（肤色切换对应项目可以共享同一套服饰）
            HashSet<string> unusedAdditionalItemMapKeys = new HashSet<string>();
	        // 需要清除的类目包
            List<TallenorDressModelPackBundleRefData> willCleanedBundleDatas = new List<TallenorDressModelPackBundleRefData>();

            // 先去处附属服饰-附属的材质球
	        string currSkinName = mCurrSkinItemData.SkinItemInfo.name;
            // Four passes over the items listed by PrepareSwitchSkin, each limited to items with a
            // renderer link: undo old-skin properties on additional items, strip and release main
            // materials, build new main materials, reapply additional items. Additionals are
            // undone before their mains lose the material they live on, and mains are rebuilt
            // before additionals are reapplied.
            string willSwitchedSkinName = mWillSwitchedSkinItemData.SkinItemInfo.name;
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillSwitchedSkinStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                if (mDressedSytleItemLinkedRenderers.ContainsKey(pairData.Key) && itemData.linkedAssetItemInfo.isAdditional)
                {
                    TallenorDressModelPackBundleRefData currBundleData = itemData.linkedModelPackBundleData;
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        StyleItemResumeMaterialInfo(mDressedSytleItemLinkedRenderers[pairData.Key].material, mtlInfo, currSkinName, currBundleData);
                    }
                    // 清除不必要对类目包对象
                    willCleanedBundleDatas.Add(currBundleData);
                    Debug.Log("[Skin Switch] remove old skin material (additional): [" + pairData.Key + "] " + itemData.linkedModelItemInfo.name + " -> " + currSkinName);
                }
            }
            // 去处主体服饰
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillSwitchedSkinStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                if (mDressedSytleItemLinkedRenderers.ContainsKey(pairData.Key) && !itemData.linkedAssetItemInfo.isAdditional)
                {
                    TallenorDressModelPackBundleRefData currBundleData = itemData.linkedModelPackBundleData;
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        string attakedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedModelItemInfo.assetName;
                        // Each main's holder key is first noted as unused; the rebuild pass takes
                        // it back when the same main gets its new material, and any key left over
                        // is handled by RemoveUnusedAdditionalStyleItems.
                        if (mCurrMainAdditionalItemMaps.ContainsKey(attakedKeyItemMapName))
                        {
                            // 记录需要重建的附属项映射信息
                            unusedAdditionalItemMapKeys.Add(attakedKeyItemMapName);
                            // 处理关联的附属项目
                            HashSet<string> influencedKeyItemNames = mCurrMainAdditionalItemMaps[attakedKeyItemMapName].NContents;
                            foreach (string influencedKeyItemName in influencedKeyItemNames)
                            {
                                TallenorDressStyleCategoryItemData influencedItemData = mCurrStyleItemDatas[influencedKeyItemName];
                                // 附属搭配项材质还原
                                if (mDressedSytleItemLinkedRenderers.ContainsKey(influencedKeyItemName))
                                {
                                    StyleItemResumeMaterialInfo(
                                        mDressedSytleItemLinkedRenderers[influencedKeyItemName].material
                                        , mtlInfo
                                        , currSkinName
                                        , influencedItemData.linkedModelPackBundleData);
                                }
                            }
                        }
                        // 主体搭配项目：会重绑 Rnderer，所以需要释放不必要单一材质球
                        SkinnedMeshRenderer mtlRenderer = mDressedSytleItemLinkedRenderers[pairData.Key];
                        StyleItemResumeMaterialInfo(mtlRenderer.material, mtlInfo, currSkinName, currBundleData);
                        // 留下空
                        currBundleData.UnuseMaterial(mtlInfo.shaderName);
                        // The material is released and cleared from the renderer so the next pass
                        // can assign the new-skin material.
                        mtlRenderer.material = null;
                        // 清除不必要对类目包对象
                        willCleanedBundleDatas.Add(currBundleData);
                        Debug.Log("[Skin Switch] remove old skin material (main): [" + pairData.Key + "] " + itemData.linkedModelItemInfo.name + " -> " + currSkinName);
                    }
                }
            }
            // 按照皮肤变换添加相应材质球
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillSwitchedSkinStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                if (mDressedSytleItemLinkedRenderers.ContainsKey(pairData.Key) && !itemData.linkedAssetItemInfo.isAdditional)
                {
                    TallenorDressModelPackBundleRefData currBundleData = itemData.linkedModelPackBundleData;
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        // StyleItemGenerateMaterial takes a new material reference from the bundle
                        // with the new skin's properties, pairing with the UnuseMaterial of the
                        // previous pass.
                        Material mt1 = StyleItemGenerateMaterial(mtlInfo, willSwitchedSkinName, currBundleData);
                        mDressedSytleItemLinkedRenderers[pairData.Key].material = mt1;
                        // 处理附属项
                        string attakedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedModelItemInfo.assetName;
                        // All additional items in the holder, including ones not listed for the
                        // switch, get their properties reapplied to the new material under the new
                        // skin.
                        if (unusedAdditionalItemMapKeys.Contains(attakedKeyItemMapName))
                        {
                            unusedAdditionalItemMapKeys.Remove(attakedKeyItemMapName);
                            // 处理关联的附属项目
                            TallenorOneToNObjectHolder<string> holder = mCurrMainAdditionalItemMaps[attakedKeyItemMapName];
                            foreach (string currKey in holder.NContents)
                            {
                                TallenorDressStyleCategoryItemData currItemData = mCurrStyleItemDatas[currKey];
                                StyleItemUpdateMaterialInfo(mt1, mtlInfo, willSwitchedSkinName, currItemData.linkedModelPackBundleData);
                            }
                        }
                        Debug.Log("[Skin Switch] add new skin material (main): [" + pairData.Key + "] " + itemData.linkedModelItemInfo.name + " -> " + willSwitchedSkinName);
                    }
                }
            }
            // 应用附属服饰-材质球
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mWillSwitchedSkinStyleItemDatas)
            {
                TallenorDressStyleCategoryItemData itemData = pairData.Value;
                if (mDressedSytleItemLinkedRenderers.ContainsKey(pairData.Key) && itemData.linkedAssetItemInfo.isAdditional)
                {
                    List<TallenorDressMaterialInfo> mtlInfos = itemData.linkedModelItemInfo.materialInfos;
                    foreach (TallenorDressMaterialInfo mtlInfo in mtlInfos)
                    {
                        // 跳过无需添加材质球的情况：确保其对应目标材质球已经添加
                        string attrakedKeyItemMapName = mtlInfo.shaderName + "_" + itemData.linkedAssetItemInfo.linkedAsset;
                        // Listed additional items reapply new-skin properties on the material of
                        // the renderer they share with their main.
                        if (mCurrMainAdditionalItemMaps.ContainsKey(attrakedKeyItemMapName))
                        {
                            // 应用主体服饰绑定的材质球
                            StyleItemUpdateMaterialInfo(mDressedSytleItemLinkedRenderers[pairData.Key].material, mtlInfo, willSwitchedSkinName, itemData.linkedModelPackBundleData);
                            Debug.Log("[Skin Switch] add new skin material (additional): [" + pairData.Key + "] " + itemData.linkedModelItemInfo.name + " -> " + willSwitchedSkinName);
                        }
                    }
                }
            }
            
            // 清除无用的附属项目
            RemoveUnusedAdditionalStyleItems(unusedAdditionalItemMapKeys, willCleanedBundleDatas);

            // 更新到当前皮肤项目
            if (mCurrSkinItemData.linkedUiIconItem != null)
            {
                mCurrSkinItemData.linkedUiIconItem.Selected = false;
            }
            // The UI selection moves from the old skin to the new one, and the pending skin is
            // cleared.
            mCurrSkinItemData = mWillSwitchedSkinItemData;
            mWillSwitchedSkinItemData = null;
            if (mCurrSkinItemData.linkedUiIconItem != null)
            {
                mCurrSkinItemData.linkedUiIconItem.Selected = true;
            }
            // clean memory
            // 清除需要处理的文件服饰项目数据
            foreach (TallenorDressModelPackBundleRefData bundleData in willCleanedBundleDatas)
            {
                bundleData.CleanAllUnusedDatas();
            }
            // 清除模型资源数据 (这里很消耗）
            mAssetManager.CleanAllUnusedModelDatas();
        }

        // 项目兼容性检查
        // [注意] 传入对象要谨慎
        private bool StyleItemIsCompatible(TallenorDressStyleCategoryItemData pItemData, TallenorDressStyleCategoryItemData pOtherItemData)
        {
            // 没有槽评级数据，认为是兼容项目
            return (pItemData.linkedSlotItemInfo == null || pOtherItemData.linkedSlotItemInfo == null)
                // 附属项兼容独立项
                || (pItemData.linkedAssetItemInfo.isAdditional && !pOtherItemData.linkedAssetItemInfo.isAdditional)
                || (!pItemData.linkedAssetItemInfo.isAdditional && pOtherItemData.linkedAssetItemInfo.isAdditional)
                // 用搭配记录检查兼容性
                || pItemData.linkedSlotItemInfo.IsCompatible(pOtherItemData.linkedSlotItemInfo);
        }

		// 统计指定类目中所有已搭上部件的槽孔信息
		// pUICategoryData: 指定类目数据
		public TallenorDressSlotItemInfo CollectDressedUICategorySlotInfo(TallenorUIDressCategoryData pUICategoryData)
        {
            // One layer mask byte per TallenorDressSlot name; the mask is sized from the enum so
            // adding a slot needs no change here.
            int slotLayerCount = System.Enum.GetNames(typeof(TallenorDressSlot)).GetLength(0);
            // The result starts empty, mask code 0 and a zero byte per layer, which is exactly
            // what a null or empty category returns.
            TallenorDressSlotItemInfo slotItemInfo = new TallenorDressSlotItemInfo();
            slotItemInfo.slotMaskCode = 0;
            slotItemInfo.slotLayerMaskCodes = new byte[slotLayerCount];
            if (pUICategoryData == null)
			{
				return slotItemInfo;
			}
			string[] styleCategories = pUICategoryData.Categories;
			if (styleCategories == null || styleCategories.Length <= 0)
			{
				return slotItemInfo;
			}
			// Only worn items that are not init items count, matched by category; each contributes
			// its slot info through AddSlotItemInfo once.
			foreach (TallenorDressStyleCategoryItemData itemData in mCurrStyleItemDatas.Values)
			{
				TallenorDressStyleItemInfo styleItemInfo = itemData.StyleItemInfo;
				// 屏蔽掉初始化部件信息项
				if (!mInitStyleItemDatas.ContainsKey(styleItemInfo.name))
				{
					foreach (string category in styleCategories)
					{
						if (styleItemInfo.category == category)
						{
							// 记录槽孔数据
							slotItemInfo.AddSlotItemInfo(itemData.linkedSlotItemInfo);
							break;
                        }
					}
				}
			}
			return slotItemInfo;
		}

		// 搭配物内容更新与生成
		// 考虑到角色的多样性、衣物的可重用、服饰的动态性，保证角色（衣物、皮肤）对应着装材质的动态机理
		// 针对同一个角色，衣服与皮肤材质对应的映射关系几乎是线性可逆
		// 服饰材质动态记录相应的皮肤着色器
		// 皮肤能够切换（统一读取，统一切换，统一回收）
		// 服饰映射皮肤着色器更新，颜色映射不更新（材质修改）

		// new a material to hold the prefab
		private Material StyleItemGenerateMaterial(TallenorDressMaterialInfo pMaterialInfo, string pSkinName, TallenorDressModelPackBundleRefData pBundleData)
		{
			// using a supported shader, or setting a texture, thats ok.
			Material aMtl = new Material(pBundleData.UseMaterial(pMaterialInfo.shaderName));
			// The bundle's material is copied with new Material, so property changes affect only
			// this item's instance; the copy then gets common and current-skin properties.
			StyleItemUpdateMaterialInfo(aMtl, pMaterialInfo, pSkinName, pBundleData);
			return aMtl;
		}

		// set the material info
		private void StyleItemUpdateMaterialInfo(Material pMaterial, TallenorDressMaterialInfo pMaterialInfo, string pSkinName, TallenorDressModelPackBundleRefData pBundleData)
		{
			// set common properties
			if (pMaterialInfo.commonPropertyInfo != null)
			{
				StyleItemSetMaterialPropertyInfo(pMaterial, pMaterialInfo.commonPropertyInfo, pBundleData);
			}

			// skinNames and skinPropertyInfos are parallel arrays; the first entry matching
			// pSkinName is applied, and an unknown skin leaves only the common properties.
			if (pMaterialInfo.skinNames != null)
			{
				// set skin properties
				for (int i = 0; i < pMaterialInfo.skinNames.Length; i++)
				{
					if (pMaterialInfo.skinNames[i] == pSkinName)
					{
						StyleItemSetMaterialPropertyInfo(pMaterial, pMaterialInfo.skinPropertyInfos[i], pBundleData);
						break;
					}
				}
			}
		}

		// reset the shader and realted properties
		private void StyleItemResumeMaterialInfo(Material pMaterial, TallenorDressMaterialInfo pMaterialInfo, string pSkinName, TallenorDressModelPackBundleRefData pBundleData)
		{
			// resume common properties
			if (pMaterialInfo.commonPropertyInfo != null)
			{
				// Mirror of StyleItemUpdateMaterialInfo: it must get the skin name used when the
				// properties were set, so the same texture entries are released.
				StyleItemUnsetMaterialPropertyInfo(pMaterial, pMaterialInfo.commonPropertyInfo, pBundleData);
			}

            if (pMaterialInfo.skinNames != null)
            {
                // resume skin properties
                for (int i = 0; i < pMaterialInfo.skinNames.Length; i++)
                {
                    if (pMaterialInfo.skinNames[i] == pSkinName)
                    {
                        StyleItemUnsetMaterialPropertyInfo(pMaterial, pMaterialInfo.skinPropertyInfos[i], pBundleData);
                        break;
                    }
                }
            }
		}

		/// <summary>
		/// Properties come as parallel arrays: texturePropertys[i] pairs with textures[i] and
		/// textureAnisoLevels[i], colorePropertys with coloreValues, floatPropertys with
		/// floatValues. Each texture is taken from the bundle with UseTexture.
		/// </summary>
		private void StyleItemSetMaterialPropertyInfo(Material pMaterial, TallenorDressMaterialPropertyInfo pPropertyInfo, TallenorDressModelPackBundleRefData pBundleData)
		{
            if (pPropertyInfo.texturePropertys != null)
            {
                for (int i = 0; i < pPropertyInfo.texturePropertys.Length; i++)
                {
                    Texture aTexture = pBundleData.UseTexture(pPropertyInfo.textures[i]);
                    // The anisotropy level is set on the Texture object the bundle hands out, so
                    // it applies wherever that texture object is used.
                    aTexture.anisoLevel = pPropertyInfo.textureAnisoLevels[i];
                    pMaterial.SetTexture(pPropertyInfo.texturePropertys[i], aTexture);
                }
            }
            if (pPropertyInfo.colorePropertys != null)
            {
                for (int i = 0; i < pPropertyInfo.colorePropertys.Length; i++)
                {
                    pMaterial.SetColor(pPropertyInfo.colorePropertys[i], pPropertyInfo.coloreValues[i]);
                }
            }
            if (pPropertyInfo.floatPropertys != null)
            {
                for (int i = 0; i < pPropertyInfo.floatPropertys.Length; i++)
                {
                    pMaterial.SetFloat(pPropertyInfo.floatPropertys[i], pPropertyInfo.floatValues[i]);
                }
            }
		}

		/// <summary>
		/// Only textures are undone: each is released with UnuseTexture and its slot cleared, while
		/// colors and floats keep the values last set.
		/// </summary>
		private void StyleItemUnsetMaterialPropertyInfo(Material pMaterial, TallenorDressMaterialPropertyInfo pPropertyInfo, TallenorDressModelPackBundleRefData pBundleData)
		{
            if (pPropertyInfo.texturePropertys != null)
            {
                for (int i = 0; i < pPropertyInfo.texturePropertys.Length; i++)
                {
                    pBundleData.UnuseTexture(pPropertyInfo.textures[i]);
                    pMaterial.SetTexture(pPropertyInfo.texturePropertys[i], null);
                }
            }
		}

		// 根据已经搭配的项目得到背景的优先级
		public string[] DressPriorityBackgroundNames
		{
			get
			{
				// Scores style packs by summing the category weight of each worn item; categories
				// without config only log a warning. The highest total wins, and the first pack
				// reached is kept on ties. Example: a top of weight 3 plus shoes of 2 in pack P
				// beat a dress of 4 in pack Q, 5 to 4.
				Dictionary<TallenorDressStylePackInfo, int> dressPackScores = new Dictionary<TallenorDressStylePackInfo, int>();
				foreach (TallenorDressStyleCategoryItemData itemData in mCurrStyleItemDatas.Values)
				{
					TallenorDressStylePackInfo currPackInfo = (TallenorDressStylePackInfo)itemData.linkedIconPackBundleData.IconPackInfo;
					TallenorDressStyleItemInfo styleItemInfo = itemData.StyleItemInfo;
					TallenorDressGlobalCatetoryInfo dressCategoryconfig = mAssetManager.GetDressCategoryInfo(styleItemInfo.category);
					if (dressCategoryconfig != null)
					{
						if (!dressPackScores.ContainsKey(currPackInfo))
						{
							dressPackScores.Add(currPackInfo, dressCategoryconfig.weight);
						}
						else
						{
							dressPackScores[currPackInfo] += dressCategoryconfig.weight;
						}
					}
					else
					{
						Debug.LogWarning("MainController->DressPriorityBackgroundNames: can NOT found weight for style pack [" + styleItemInfo.category + "].");
                    }
				}
				TallenorDressStylePackInfo topPackInfo = null;
				int topScore = -1;
				foreach (KeyValuePair<TallenorDressStylePackInfo, int> pairData in dressPackScores)
				{
					if (pairData.Value > topScore)
					{
						topPackInfo = pairData.Key;
						topScore = pairData.Value;
					}
				}
				if (topPackInfo == null)
				{
					// No worn items, or none in a weighted category, gives null.
					return null;
				}
				return topPackInfo.prioBgs;
			}
		}

		#region Dress Effect

		// 添加搭配特效
		// pItemData: 搭配信息
		// pFactor: 特效系数
		// pIsLooped: 循环特效
		// pSoundEnabled: 播放声音
		private void DressShowDressedEffect(TallenorDressStyleCategoryItemData pItemData, float pFactor, bool pIsLooped, bool pSoundEnabled)
		{
            // Without the prefab there is no effect at all, and no sound.
            if (DressLightEffectObjectPrefab == null)
            {
                Debug.LogWarning("TallenorDressMainController->DressShowDressedEffect: dress light effect prefab is null, will not show any effect.");
                return;
            }
            // 处理所有服饰受影响效果（清楚所有现有效果，保证只有一个效果）
            if (!mDressedSytleItemLinkedRenderers.ContainsKey(pItemData.itemInfo.name))
            {
                return;
            }
            SkinnedMeshRenderer targetRenderer = mDressedSytleItemLinkedRenderers[pItemData.itemInfo.name];
            // An additional item resolves to its main item's renderer, so the effects cleared here
            // may have been started for that main.
            TallenorSkinnedMeshParticleEffect[] effects = targetRenderer.GetComponentsInChildren<TallenorSkinnedMeshParticleEffect>();
            if (effects != null)
            {
                foreach (TallenorSkinnedMeshParticleEffect effect in effects)
                {
                    Destroy(effect.gameObject);
                }
            }
            // 新建资源
            GameObject lightEffectObject = Instantiate(DressLightEffectObjectPrefab);
            if (lightEffectObject != null)
            {
                // The clone is parented to the renderer with an identity local transform, then its
                // emission ratios are multiplied by pFactor; only the clone changes, not the
                // prefab.
                lightEffectObject.transform.parent = targetRenderer.transform;
                lightEffectObject.transform.localPosition = Vector3.zero;
                lightEffectObject.transform.localRotation = Quaternion.identity;
                lightEffectObject.transform.localScale = Vector3.one;
                // 绑定实例
                TallenorSkinnedMeshParticleEffect lightEffect = lightEffectObject.GetComponent<TallenorSkinnedMeshParticleEffect>();
                lightEffect.isLooped = pIsLooped;
                lightEffect.emitCountRatioMin *= pFactor;
                lightEffect.emitCountRatioMax *= pFactor;
                // 播放声音
                if (pSoundEnabled && !DressSoundEffectDisabled && lightEffect.GetComponent<AudioSource>() != null)
                {
                    // Sound needs the caller's permission, DressSoundEffectDisabled off, and an
                    // AudioSource on the clone.
                    lightEffect.GetComponent<AudioSource>().Play();
                }
            }
		}

        // 播放卖萌状态：相应出现特效
        private IEnumerator DressShowSuitEffect(bool pIsShowed, float pDuration)
        {
            // Runs as a coroutine; without a suit effect it ends at once.
            if (mCharacterSuitEffect == null)
            {
                Debug.LogWarning("TallenorDressMainController->DressShowSuitEffect: main character suit effect object not be set, will not show any effect.");
                yield break;
            }
            if (!pIsShowed)
            {
                // A false flag stops the effect and its sound immediately and resets the counter.
                mCharacterSuitEffect.Stop();
                mCharacterSuitEffectId = -1;
                if (mCharacterSuitEffect.GetComponent<AudioSource>() != null)
                {
                    mCharacterSuitEffect.GetComponent<AudioSource>().Stop();
                }
            }
            else
            {
                // 播放声音
                if (!DressSoundEffectDisabled && mCharacterSuitEffect.GetComponent<AudioSource>() != null)
                {
                    mCharacterSuitEffect.GetComponent<AudioSource>().Play();
                }
                // Example: a play at time 0 sets the counter to 0 and a second play at time 4 sets
                // it to 1; at time 10 the first coroutine sees 1, not 0, and leaves the effect
                // running, and the second stops it at time 14.
                ++mCharacterSuitEffectId;
                int effectId = mCharacterSuitEffectId;
                mCharacterSuitEffect.Play();
                yield return new WaitForSeconds(pDuration);
                if (mCharacterSuitEffectId == effectId)
                {
                    mCharacterSuitEffect.Stop();
                    mCharacterSuitEffectId = -1;
                }
            }
        }

		// 显示（拍照）角色绑定套装效果
		public void DressShowPhotoSuitEffect()
		{
			// Photo variant: always shows the suit effect, for five seconds.
			StartCoroutine(DressShowSuitEffect(true, 5.0f));
		}

		// 显示（拍照）角色绑定服饰视觉效果
		public void DressShowPhotoDressedEffect()
		{
			foreach (TallenorDressStyleCategoryItemData itemData in mCurrStyleItemDatas.Values)
			{
				if (mAssetManager.ShouldShowPhotoDressedEffect(itemData.StyleItemInfo.category))
				{
					// Each qualifying worn item gets a one-shot effect at factor 4 with sound
					// requested, still subject to DressSoundEffectDisabled.
					DressShowDressedEffect(itemData, 4.0f, false, true);
				}
			}
		}

		#endregion

		#region Dress Idle Animation

        // 当前主角色目标更新（动作表情共同都做）
        private void UpdateCharacterIdleAnimations()
        {
            // First, create a available specific animation names list according to two levels
            // From one to two: AND relationship
            // Next, get full available aniamtion datas list to update
            // Second, get animation datas
            List<string> fullAvailableSpecifcAnimNames = null;
            // Intersects the special-animation names allowed by every worn item that restricts
            // them; items without a list place no limit. Example: {wave, spin} and {spin, hop}
            // leave {spin}. The loop stops early once the intersection is empty.
            foreach (KeyValuePair<string, TallenorDressStyleCategoryItemData> pairData in mCurrStyleItemDatas)
            {
                string[] currAvailableSpecifcAnimNames = GetStyleItemSpecialAnimationNames(pairData.Value);
                if (currAvailableSpecifcAnimNames != null)
                {
                    if (fullAvailableSpecifcAnimNames == null)
                    {
                        fullAvailableSpecifcAnimNames = new List<string>(currAvailableSpecifcAnimNames);
                    }
                    else
                    {
                        List<string> animNamesToBeRemoved = new List<string>();
                        foreach (string oldAnimName in fullAvailableSpecifcAnimNames)
                        {
                            bool existed = false;
                            foreach (string newAnimName in currAvailableSpecifcAnimNames)
                            {
                                if (newAnimName == oldAnimName)
                                {
                                    existed = true;
                                    break;
                                }
                            }
                            if (!existed)
                            {
                                animNamesToBeRemoved.Add(oldAnimName);
                            }
                        }
                        foreach (string animNameToBeRemoved in animNamesToBeRemoved)
                        {
                            fullAvailableSpecifcAnimNames.Remove(animNameToBeRemoved);
                        }
                        if (fullAvailableSpecifcAnimNames.Count <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            TallenorRoleIdleAnimPlayerData dressedIdleAnimData = mAssetManager.RoleAvailableIdleAnimPlayerData;
            // 过滤特殊动作数据
            List<TallenorRoleIdleAnimData> currSpecialAnimDatas = null;
            // No restricting item keeps the manager's full special list; an empty intersection
            // leaves the list null; otherwise every special animation data whose name survived is
            // kept, several with the same name included.
            if (fullAvailableSpecifcAnimNames == null)
            {
                currSpecialAnimDatas = dressedIdleAnimData.SpecialAnimDatas;
            }
            else if (fullAvailableSpecifcAnimNames.Count > 0)
            {
                currSpecialAnimDatas = new List<TallenorRoleIdleAnimData>();
                List<TallenorRoleIdleAnimData> validAnimDatas = dressedIdleAnimData.SpecialAnimDatas;
                foreach (string availableSpecifcAnimName in fullAvailableSpecifcAnimNames)
                {
                    foreach (TallenorRoleIdleAnimData validAnimDataItem in validAnimDatas)
                    {
                        if (validAnimDataItem.AnimName == availableSpecifcAnimName)
                        {
                            currSpecialAnimDatas.Add(validAnimDataItem);
                        }
                    }
                }
            }
            // A new player data object is built from the manager's basic and transition data plus
            // the filtered special list and handed to the current character's player.
            mCharacterAnimPlayer.UpdateAnimationDatas(new TallenorRoleIdleAnimPlayerData(dressedIdleAnimData.SwitchMode, dressedIdleAnimData.SwitchProbability,
                dressedIdleAnimData.BasicAnimData, currSpecialAnimDatas,
                dressedIdleAnimData.BasicToSpecialAnimData, 
                dressedIdleAnimData.SpecialToBasicAnimData), true, true);
        }

        // 获取服饰项下动作数据
        // pItemData：需要获取的服饰项
        private string[] GetStyleItemSpecialAnimationNames(TallenorDressStyleCategoryItemData pItemData)
        {
            // Item-level names override the category's; an empty array counts as none, and null
            // means the item places no limit on special animations.
            TallenorDressStyleItemInfo styleItemInfo = pItemData.StyleItemInfo;
            // 优先选择 item 信息，覆盖 category 项
            if (styleItemInfo.specAnims != null && styleItemInfo.specAnims.Length > 0)
            {
                return styleItemInfo.specAnims;
            }

            TallenorDressGlobalCatetoryInfo categoryConfig = mAssetManager.GetDressCategoryInfo(styleItemInfo.category);
            if (categoryConfig != null && categoryConfig.specAnims != null && categoryConfig.specAnims.Length > 0)
            {
                return categoryConfig.specAnims;
            }
            return null;
        }

        // 切换目标角色的Idle动画
        public void SwitchCharacterIdleAnimation()
        {
            // No null check here: a character with an animation player must be set.
            mCharacterAnimPlayer.SwitchAnimation(true);
        }

        // 将目标角色的Idle动画状态设置
        // pIsStoped：是否终止idle动画
        public void StopCharacterIdleAnimation(bool pIsStoped = true)
        {
            if (mCharacterAnimPlayer == null)
            {
                return;
            }
            // When stopping, any Animation component on the character is stopped too; on resume it
            // plays again before the player switches animation.
            mCharacterAnimPlayer.enabled = !pIsStoped;
            if (pIsStoped)
            {
                mCharacterAnimPlayer.StopAnimation();
                // 确保静态动画停止播放：有的角色有多个动画组件
                if (mCharacterTrans.GetComponent<Animation>())
                {
                    mCharacterTrans.GetComponent<Animation>().Stop();
                }
                mCharacterAnimPlayer.enabled = false;
            }
            else
            {
                mCharacterAnimPlayer.enabled = true;
                if (mCharacterTrans.GetComponent<Animation>())
                {
                    mCharacterTrans.GetComponent<Animation>().Play();
                }
                mCharacterAnimPlayer.SwitchAnimation(true);
            }
        }

        #endregion

        /// <summary>
        /// 根据对象获取服饰项 Data
        /// </summary>
        /// <param name="pObj"></param>
        /// <returns></returns>
        public TallenorDressStyleCategoryItemData GetDressStyleCategoryItemData(GameObject pObj)
        {
            // Reverse lookup from a clicked object to the worn main item whose renderer is on it.
            // Additional items share their main's renderer, so they are skipped and the main item
            // is returned; objects without a SkinnedMeshRenderer give null.
            SkinnedMeshRenderer tSkinnedMeshRenderer = pObj.GetComponent<SkinnedMeshRenderer>();
            if (tSkinnedMeshRenderer)
            {
                foreach (KeyValuePair<string, SkinnedMeshRenderer> pairData in mDressedSytleItemLinkedRenderers)
                {
                    if (pairData.Value == tSkinnedMeshRenderer)
                    {
                        string itemKey = pairData.Key;
                        if (mCurrStyleItemDatas.ContainsKey(itemKey))
                        {
                            TallenorDressStyleCategoryItemData itemData = mCurrStyleItemDatas[itemKey];
                            // 依靠附属物件无法获知项目信息，这里屏蔽
                            if (!itemData.linkedAssetItemInfo.isAdditional)
                            {
                                return itemData;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 根据名称获取当前服饰项 Data
        /// </summary>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public TallenorDressStyleCategoryItemData CurrStyleItemData(string itemName)
        {
            // Returns null instead of throwing for names that are not worn.
            if (mCurrStyleItemDatas.ContainsKey(itemName))
            {
                return mCurrStyleItemDatas[itemName];
            }
            return null;
        }

        /// <summary>
        /// 添加一个已经奖励解锁的搭衣物件记录
        /// </summary>
        /// <param name="pItemName"></param>
        public void AddRewardUnlockDressItem(string pItemName)
        {
            // Null or empty names are ignored; the list is created on first use and holds each
            // name once. It belongs to the controller, not to a character record, so it survives
            // SetDressCharacter switches.
            if (string.IsNullOrEmpty(pItemName))
            {
                return;
            }
            if (mRewardUnlockedDressItems == null)
            {
                mRewardUnlockedDressItems = new List<string>();
            }
            if (!mRewardUnlockedDressItems.Contains(pItemName))
            {
                mRewardUnlockedDressItems.Add(pItemName);
            }
        }

        /// <summary>
        /// 某服饰项是否已经被奖励解锁
        /// </summary>
        /// <param name="pItemName"></param>
        /// <returns></returns>
        public bool DressItemIsRewardUnlocked(string pItemName)
        {
            // False for empty names or before any reward has been recorded.
            return !string.IsNullOrEmpty(pItemName) && mRewardUnlockedDressItems != null && mRewardUnlockedDressItems.Contains(pItemName);
        }

        // 角色搭配动态/静态状态
        private enum DressPrepareStatus
        {
            /// <summary>
            /// Non is the value of a fresh controller; Update only acts in DataPrepare,
            /// ModelPrepare and AllReady, so Non and DataReady are resting states.
            /// </summary>
            Non = 0,
            // 数据准备
            DataPrepare,
            DataReady,
            // 模型准备
            ModelPrepare,
            // 全部完成
            AllReady
        }
    }

}
