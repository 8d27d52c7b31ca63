/// <summary>
/// One entry of the scene table built by GameMainController.InitSceneDatas: which scene, the
/// Resources name of its manager prefab, and whether the manager is kept (additive) when the
/// player moves on to another scene.
/// </summary>
public class GameSceneData
{
    #region Data
    private GameSceneId mSceneId;
    private string mManagerNameInResources;
    private bool mIsAdditive;
    #endregion

    public GameSceneData(GameSceneId pSceneId, string pManagerNameInResources, bool pIsAdditive)
    {
        mSceneId = pSceneId;
        mManagerNameInResources = pManagerNameInResources;
        mIsAdditive = pIsAdditive;
    }

    #region Getters
    public GameSceneId sceneId
    {
        get { return mSceneId; }
    }

    /// <summary>
    /// Resources path of the manager prefab, e.g. "scene_manager_map".
    /// </summary>
    public string managerNameInResources
    {
        get { return mManagerNameInResources; }
    }

    /// <summary>
    /// An additive scene's manager is retained while later scenes play on top of it.
    /// </summary>
    public bool isAdditive
    {
        get { return mIsAdditive; }
    }
    #endregion
}
