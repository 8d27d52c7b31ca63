/*
 * Holds the clip set and playback state for one role's idle loop and chooses which clip plays
 * next. Two schemes share mStatus. NextAnimData alternates a basic clip with special clips using
 * SwitchProbability, optional transition clips and SwitchMode. GetNextAnimData, used whenever
 * NeedChangeStyle is set, cycles between stand and sit poses, their transitions and their special
 * clips. Callers ask for one clip each time the previous one ends. Reset copies SpecialAnimDatas
 * into a pool of clips not yet played that the Differently and OneByOne modes draw from, and
 * mRandomBool walks randList instead of calling the random generator each time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RenreRia.GlobalCommon
{
    public class TallenorRoleIdleAnimPlayerData
    {
        /// <summary>
        /// Current step of whichever state machine is in use; Non means the next call starts a new
        /// cycle.
        /// </summary>
        private PlayStatus mStatus;

        /// <summary>
        /// 总共10组随机数，每10次随机一次起始位置
        /// </summary>
        public List<bool> randList = new List<bool> { true, false, false, true, false, true, false, true, true, false };

        /// <summary>
        /// 特殊动画随机时，保证全部动画播放完成后下一轮不会出现重复动画
        /// </summary>
        private List<TallenorRoleIdleAnimData> mNotPlayedAnimDatas;

        /// <summary>
        /// Only the two Differently modes and the two OneByOne modes get their own branch in
        /// NextSpecialAnimData. SpecialRandom and SpecialStandWithSit both fall to a plain random
        /// pick there.
        /// </summary>
        public enum AnimSwitchMode
        {
            SpecialRandom,/*从 BasicAnimData <=> SpecialAnimDatas 随机切换，SpecialAnimDatas 中的动画随机从中选其一进行渲染*/
            SpecialRandomDifferently,/*从 BasicAnimData <=> SpecialAnimDatas 随机切换，SpecialAnimDatas 中的动画随机从中选其一进行渲染,当 SpecialAnimDatas 中所有动画都播放后再播放则保证与上一次不一样*/
            SpecialRandomDifferentlyOnce,/*从 BasicAnimData <=> SpecialAnimDatas 随机切换，SpecialAnimDatas 中的动画随机从中选其一进行渲染,当 SpecialAnimDatas 中所有动画都播放后不再播放*/
            SpecialOneByOne,/*从 BasicAnimData <=> SpecialAnimDatas 随机切换，SpecialAnimDatas 中的动画依次进行渲染*/
            SpecialOneByOneOnce,/*从 BasicAnimData <=> SpecialAnimDatas 随机切换，SpecialAnimDatas 中的动画依次进行渲染,当全部动画播放完毕后不再播放*/
            SpecialStandWithSit,/*站<=>坐 切换，每个 SpecialAnimDatas 有概率使用站姿动画或坐姿动画*/
        }
        /// <summary>
        /// The first group is used by NextAnimData and the Stand/Sit group by GetNextAnimData.
        /// </summary>
        private enum PlayStatus
        {
            Non,

            Basic,
            BasicToSpecial,
            Special,
            SpecialToBasic,

            Basic_Stand,
            Basic_StandToSit,
            Basic_Sit,
            Basic_SitToStand,
            Special_Stand,
            Special_Sit
        }

        /// <summary>
        /// Leaves every clip list null and does not build the pool, so Reset must run after
        /// SpecialAnimDatas is set before NextAnimData draws from it. NeedSwitch starts true, so
        /// the first stand/sit cycle may change pose.
        /// </summary>
        public TallenorRoleIdleAnimPlayerData()
        {
            mStatus = PlayStatus.Non;
            NeedSwitch = true;
            NeedChangeStyle = false;
            IsEnableSound = true;
        }

        public TallenorRoleIdleAnimPlayerData(AnimSwitchMode pSwitchMode, float pSwitchProbability, TallenorRoleIdleAnimData pBasicAnimData, List<TallenorRoleIdleAnimData> pSpecialAnimDatas = null, TallenorRoleIdleAnimData pBasicToSpecialAnimData = null, TallenorRoleIdleAnimData pSpecialToBasicAnimData = null)
        {

            SwitchMode = pSwitchMode;
            SwitchProbability = pSwitchProbability;
            BasicAnimData = pBasicAnimData;
            SpecialAnimDatas = pSpecialAnimDatas;
            BasicToSpecialAnimData = pBasicToSpecialAnimData;
            SpecialToBasicAnimData = pSpecialToBasicAnimData;

            IsEnableSound = true;
            // Reset builds the pool from pSpecialAnimDatas, so the lists must be assigned first.
            // NeedSwitch and NeedChangeStyle keep their default false here.
            Reset();
        }

        /// <summary>
        /// Copies the configuration only. The lists are shared by reference with the other
        /// instance, while the status, pool, sound flag and stand/sit data are not copied.
        /// </summary>
        public TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData pOtherAnimPlayerData)
        {
            SwitchMode = pOtherAnimPlayerData.SwitchMode;
            SwitchProbability = pOtherAnimPlayerData.SwitchProbability;
            BasicAnimData = pOtherAnimPlayerData.BasicAnimData;
            SpecialAnimDatas = pOtherAnimPlayerData.SpecialAnimDatas;
            BasicToSpecialAnimData = pOtherAnimPlayerData.BasicToSpecialAnimData;
            SpecialToBasicAnimData = pOtherAnimPlayerData.SpecialToBasicAnimData;
            Reset();
        }

        public AnimSwitchMode SwitchMode { get; set; }
        //切换概率
        public float SwitchProbability { get; set; }

        public bool NeedSwitch
        {
            get;
            set;
        }
        public bool NeedChangeStyle
        {
            get;
            set;
        }

        //基础动画索引
        public TallenorRoleIdleAnimData BasicAnimData { get; set; }
        //特殊动画索引
        public List<TallenorRoleIdleAnimData> SpecialAnimDatas { get; set; }

        //基础动画转特殊动画索引
        public TallenorRoleIdleAnimData BasicToSpecialAnimData { get; set; }
        //特殊动画转基础动画索引
        public TallenorRoleIdleAnimData SpecialToBasicAnimData { get; set; }

        //站立基础动画索引
        public TallenorRoleIdleAnimData BasicAnimData_Stand { get; set; }
        //坐基础动画索引
        public TallenorRoleIdleAnimData BasicAnimData_Sit { get; set; }
        //站坐切换动画索引
        public TallenorRoleIdleAnimData BasicAnimData_StandToSit { get; set; }
        //坐站切换动画索引
        public TallenorRoleIdleAnimData BasicAnimData_SitToStand { get; set; }

        //站立特殊动画索引
        public List<TallenorRoleIdleAnimData> SpecialAnimDatas_Stand { get; set; }
        //坐特殊动画索引
        public List<TallenorRoleIdleAnimData> SpecialAnimDatas_Sit { get; set; }

        //默认允许音效播放
        public bool IsEnableSound { get; set; }
        /// <summary>
        /// Transition states report the pose they lead to: StandToSit counts as sitting and
        /// SitToStand as standing. Non and the states used by NextAnimData count as standing.
        /// </summary>
        public bool IsStand
        {
            get
            {
                switch (mStatus)
                {
                    case PlayStatus.Basic_Stand:
                    case PlayStatus.Basic_SitToStand:
                    case PlayStatus.Special_Stand:
                        return true;
                    case PlayStatus.Basic_StandToSit:
                    case PlayStatus.Basic_Sit:
                    case PlayStatus.Special_Sit:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Each read advances curIndex and addTimes. Every tenth read, when addTimes wraps to 0,
        /// curIndex jumps to a random position, and running past the end wraps it to 0. For
        /// example, starting from zero the first reads return randList[1], [2] and [3], which are
        /// false, false and true.
        /// </summary>
        private bool mRandomBool
        {
            get
            {
                curIndex++;
                addTimes++;

                if (addTimes>=10)
                {
                    addTimes = 0;
                }
                if (addTimes==0)
                {
                    curIndex = Random.Range(0, randList.Count);
                }
                if (curIndex>=randList.Count)
                {
                    curIndex = 0;
                }
                return randList[curIndex];
            }
        }
        private int curIndex;
        private int addTimes;

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Copies the list so that removing played entries never changes SpecialAnimDatas
            // itself.
            mNotPlayedAnimDatas = SpecialAnimDatas == null
                ? new List<TallenorRoleIdleAnimData>()
                : new List<TallenorRoleIdleAnimData>(SpecialAnimDatas);
            mStatus = PlayStatus.Non;
        }

        public void SetStandData(TallenorRoleIdleAnimData pBasicAnimData_Stand, List<TallenorRoleIdleAnimData> pSpecialAnimDatas_Stand)
        {
            BasicAnimData_Stand = pBasicAnimData_Stand;
            SpecialAnimDatas_Stand = pSpecialAnimDatas_Stand;
        }
        public void SetSitData(TallenorRoleIdleAnimData pBasicAnimData_Sit, List<TallenorRoleIdleAnimData> pSpecialAnimDatas_Sit)
        {
            BasicAnimData_Sit = pBasicAnimData_Sit;
            SpecialAnimDatas_Sit = pSpecialAnimDatas_Sit;
        }
        public void setTurnData(TallenorRoleIdleAnimData pBasicAnimData_StandToSit=null, TallenorRoleIdleAnimData pBasicAnimData_SitToStand=null)
        {
            BasicAnimData_StandToSit = pBasicAnimData_StandToSit;
            BasicAnimData_SitToStand = pBasicAnimData_SitToStand;
        }

        /// <summary>
        /// When pIsSpecial is true and a special clip is available, it is returned at once;
        /// otherwise the status decides. From Non or Basic, a Random.value above SwitchProbability
        /// keeps the basic clip, so a SwitchProbability of 0.3 keeps basic about 70% of the time.
        /// Basic otherwise moves to the transition clip if one is set. Any case that does not
        /// return falls through to a new special clip, or to null with status Non when none is
        /// available.
        /// </summary>
        public TallenorRoleIdleAnimData NextAnimData(bool pIsSpecial)
        {
            // With NeedChangeStyle set, the stand/sit scheme takes the place of this method.
            if(NeedChangeStyle)
            {
                return GetNextAnimData();
            }
            if (pIsSpecial)
            {
                var nextSpecialAnimData = NextSpecialAnimData;
                if (nextSpecialAnimData != null)
                {
                    mStatus = PlayStatus.Special;
                    return nextSpecialAnimData;
                }
            }

            switch (mStatus)
            {
                case PlayStatus.Non:
                    if (Random.value > SwitchProbability)
                    {
                        if (BasicAnimData != null)
                        {
                            mStatus = PlayStatus.Basic;
                            return BasicAnimData;
                        }
                    }
                    break;
                case PlayStatus.Basic:
                    if (Random.value > SwitchProbability && BasicAnimData != null)
                    {
                        mStatus = PlayStatus.Basic;
                        return BasicAnimData;
                    }
                    if (BasicToSpecialAnimData != null)
                    {
                        mStatus = PlayStatus.BasicToSpecial;
                        return BasicToSpecialAnimData;
                    }
                    break;
                case PlayStatus.Special:
                    // With SwitchProbability at 1 or more, Special never returns to basic and
                    // keeps drawing special clips.
                    if (SwitchProbability < 1)
                    {
                        if (SpecialToBasicAnimData != null)
                        {
                            mStatus = PlayStatus.SpecialToBasic;
                            return SpecialToBasicAnimData;
                        }
                        if (BasicAnimData != null)
                        {
                            mStatus = PlayStatus.Basic;
                            return BasicAnimData;
                        }
                    }
                    break;
                case PlayStatus.SpecialToBasic:
                    if (BasicAnimData != null)
                    {
                        mStatus = PlayStatus.Basic;
                        return BasicAnimData;
                    }
                    break;
                default:
                    break;
            }
            var nextSpecialAnimData3 = NextSpecialAnimData;
            // Null here means no special clip could be drawn, for example from an emptied Once
            // pool. The player then moves on to its next queued data.
            mStatus = nextSpecialAnimData3 == null ? PlayStatus.Non : PlayStatus.Special;
            return nextSpecialAnimData3;
        }

        /// <summary>
        /// Returns null when there are no special clips. Differently and OneByOne refill the pool
        /// once it is empty, so each clip plays once per round, while the Once variants return null
        /// after the pool empties. OneByOne always takes the head; for example, A, B, C gives A, B,
        /// C, A, B, C.
        /// </summary>
        private TallenorRoleIdleAnimData NextSpecialAnimData
        {
            get
            {
                if (SpecialAnimDatas == null || SpecialAnimDatas.Count <= 0)
                {
                    //没有特殊动画
                    return null;
                }
                switch (SwitchMode)
                {
                    case AnimSwitchMode.SpecialRandomDifferently:
                        if (mNotPlayedAnimDatas.Count <= 0)
                        {
                            mNotPlayedAnimDatas.AddRange(SpecialAnimDatas);
                        }
                        return NextNotPlayedSpecialAnimData(true);
                    case AnimSwitchMode.SpecialRandomDifferentlyOnce:
                        if (mNotPlayedAnimDatas.Count <= 0)
                        {
                            //默认设定没有
                            return null;
                        }
                        return NextNotPlayedSpecialAnimData(true);
                    case AnimSwitchMode.SpecialOneByOne:
                        if (mNotPlayedAnimDatas.Count <= 0)
                        {
                            mNotPlayedAnimDatas.AddRange(SpecialAnimDatas);
                        }
                        return NextNotPlayedSpecialAnimData(false);
                    case AnimSwitchMode.SpecialOneByOneOnce:
                        if (mNotPlayedAnimDatas.Count <= 0)
                        {
                            //默认设定没有
                            return null;
                        }
                        return NextNotPlayedSpecialAnimData(false);
                    default:
                        return SpecialAnimDatas[Random.Range(0, SpecialAnimDatas.Count)];
                }
            }
        }
        /// <summary>
        /// Removes the chosen entry so it cannot repeat within the round. Callers check that the
        /// pool is non-empty before calling.
        /// </summary>
        private TallenorRoleIdleAnimData NextNotPlayedSpecialAnimData(bool pIsRandom)
        {
            var index = pIsRandom ? Random.Range(0, mNotPlayedAnimDatas.Count) : 0;
            var nextAnimData = mNotPlayedAnimDatas[index];
            mNotPlayedAnimDatas.RemoveAt(index);
            return nextAnimData;
        }

        /// <summary>
        /// 获取下一次动画
        /// 
        /// 1、页面播放动画时通过该接口获取索引后再播放；
        /// 2、每次播放完成一次动画后都需要再获取一次
        /// </summary>
        public TallenorRoleIdleAnimData GetNextAnimData()
        {
            // Sound is on unless the chosen case turns it off for the clip it returns. Transition
            // clips and special clips keep sound.
            IsEnableSound = true;
            // Typical cycle from Non: a silent basic pose clip, then a pose decision through
            // mRandomBool that either repeats the basic clip or plays a transition. A transition
            // leads to the other pose's basic clip, then one of that pose's special clips, then
            // its basic clip again with NeedSwitch set for the next decision.
            switch (mStatus)
            {
                case PlayStatus.Basic_Stand:
                    {
                        if (!NeedSwitch)
                        {
                            //当前站姿随机
                            mStatus = PlayStatus.Special_Stand;

                            // Requires SpecialAnimDatas_Stand to hold at least one clip.
                            return SpecialAnimDatas_Stand[Random.Range(0, SpecialAnimDatas_Stand.Count)];
                        }
                        else
                        {
                            NeedSwitch = false;
                            //站姿转坐姿随机
                            if (mRandomBool)
                            {
                                IsEnableSound = false;
                                //返回基础动画信息
                                return BasicAnimData_Stand;

                            }
                            else
                            {
                                // The next call finishes this transition by returning the sit
                                // basic clip.
                                mStatus = PlayStatus.Basic_StandToSit;
                                return BasicAnimData_StandToSit;
                            }
                        }
                    }
                // NeedSwitch stays false after the transition, so the call after the sit basic
                // clip plays a sit special clip.
                case PlayStatus.Basic_StandToSit:
                    {
                        //当前播放基础动画坐姿
                        IsEnableSound = false;
                        mStatus = PlayStatus.Basic_Sit;
                        return BasicAnimData_Sit;
                    }
                case PlayStatus.Basic_Sit:
                    {
                        if (!NeedSwitch)
                        {
                            // Requires SpecialAnimDatas_Sit to hold at least one clip.
                            mStatus = PlayStatus.Special_Sit;
                            //当前坐姿随机
                            return SpecialAnimDatas_Sit[Random.Range(0, SpecialAnimDatas_Sit.Count)];
                        }
                        else
                        {

                            NeedSwitch = false;
                            //坐姿转站姿随机
                            if (mRandomBool)
                            {
                                //返回基础动画信息
                                IsEnableSound = false;
                                return BasicAnimData_Sit;

                            }
                            else
                            {
                                mStatus = PlayStatus.Basic_SitToStand;
                                return BasicAnimData_SitToStand;
                            }
                        }
                    }
                case PlayStatus.Basic_SitToStand:
                    {
                        //当前播放基础动画成站姿
                        IsEnableSound = false;
                        mStatus = PlayStatus.Basic_Stand;
                        return BasicAnimData_Stand;
                    }
                // After a special clip the role returns to its basic pose with NeedSwitch set, so
                // the next call makes a pose decision again.
                case PlayStatus.Special_Stand:
                    {
                        NeedSwitch = true;
                        mStatus = PlayStatus.Basic_Stand;
                        return BasicAnimData_Stand;
                    }
                case PlayStatus.Special_Sit:
                    {
                        NeedSwitch = true;
                        //当前播放基础动画成坐姿
                        mStatus = PlayStatus.Basic_Sit;
                        return BasicAnimData_Sit;
                    }
                default:
                    // Non starts a fresh cycle in a random pose. Any other status, such as those
                    // set by NextAnimData, returns the standing basic clip without changing the
                    // status.
                    if (mStatus == PlayStatus.Non)
                    {
                        NeedSwitch = true;
                        IsEnableSound = false;
                        if (mRandomBool)
                        {
                            mStatus = PlayStatus.Basic_Stand;
                            return BasicAnimData_Stand;
                        }
                        else
                        {
                            mStatus = PlayStatus.Basic_Sit;
                            return BasicAnimData_Sit;
                        }
                    }
                    else
                    {
                        return BasicAnimData_Stand;
                    }
            }
        }
    }
}
