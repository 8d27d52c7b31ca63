// Stand-in for ADManager (ad plumbing): only the members this game calls.
using System;
using UnityEngine;

/// <summary>
/// A reward may be claimed once a day: clameReward records the claim's day in PlayerPrefs
/// (key "ADManager_LastClaimDay", "yyyy-MM-dd") and isNextDay tells whether that claim fell on a
/// new day. changeSceneADIndex is the scene-change counter the scene managers keep.
/// </summary>
public class ADManager
{
    public const string LastClaimDayKey = "ADManager_LastClaimDay";

    static ADManager sInstance;

    public static ADManager Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new ADManager();
            return sInstance;
        }
    }

    public int changeSceneADIndex;

    public bool isNextDay { get; private set; }

    public void clameReward()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        isNextDay = PlayerPrefs.GetString(LastClaimDayKey, "") != today;
        if (isNextDay)
        {
            PlayerPrefs.SetString(LastClaimDayKey, today);
            PlayerPrefs.Save();
        }
    }

    /// <summary>Host side: a new Instance (counter 0, isNextDay false). The saved day stays in
    /// PlayerPrefs.</summary>
    public static void Reset()
    {
        sInstance = null;
    }
}
