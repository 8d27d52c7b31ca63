using UnityEngine;

/// <summary>
/// Keeps track of what the guide panels follow: the UI root the current scene manager built
/// (TallenorSceneManagerBase.InitUI) and the content scene that announced itself with its
/// manager (GameRaceSceneManager). One shared instance, created on first use.
/// </summary>
public class AlbeZoPanelGuideManager
{
    #region Singleton
    private static AlbeZoPanelGuideManager mInstance;

    public static AlbeZoPanelGuideManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AlbeZoPanelGuideManager();
            }
            return mInstance;
        }
    }
    #endregion

    #region Data
    private string mUIRootName;
    private ContentSceneEnum mContentScene;
    private MonoBehaviour mContentOwner;
    #endregion

    private AlbeZoPanelGuideManager()
    {
        mUIRootName = null;
        mContentScene = ContentSceneEnum.BigMap;
        mContentOwner = null;
    }

    #region Methods
    /// <summary>
    /// A new UI root means a new scene: the content announced for the previous one is dropped
    /// until the new scene announces its own.
    /// </summary>
    public void SetUIRootName(string pUIRootName)
    {
        if (mUIRootName == pUIRootName)
        {
            return;
        }
        mUIRootName = pUIRootName;
        mContentOwner = null;
        Debug.Log("PanelGuide: ui root [" + mUIRootName + "]");
    }

    /// <summary>
    /// The owner is the scene manager that plays this content; the guide follows it while it
    /// lives.
    /// </summary>
    public void SetContentEnum(ContentSceneEnum pContentScene, MonoBehaviour pOwner)
    {
        mContentScene = pContentScene;
        mContentOwner = pOwner;
        Debug.Log("PanelGuide: content [" + mContentScene + "] in ui root [" + mUIRootName + "]");
    }
    #endregion
}
