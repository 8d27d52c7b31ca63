/*
 * Holds the toy objects of the park scene, maps item ids to them, and spawns or removes one
 * balloon effect at a time. Start parks every toy 10 units below its parent, so none is visible
 * until something else moves it. Only the latest balloon made by CreatNewBalloon is tracked, so
 * DestroyBornedBalloon removes just that one.
 */
using UnityEngine;

/// <summary>
/// 玩具场景的父级控制器。
/// </summary>
public class GameToysParentController : MonoBehaviour {

    /// <summary>
    /// The Toy Special Subparent Object.
    /// </summary>
    public GameObject balloonToyObj;
    public GameObject waterGunObj;
    public GameObject paperBoxObj;
    public GameObject kissObj;
    public GameObject dropBoneObj;
    public GameObject bigBallObj;
    
    /// <summary>
    /// 气球出现特效。
    /// </summary>
    public GameObject balloonExpPrefab;
    public GameObject balloonExpBornParent;
    private GameObject mTempBalloonExpObj;

    /// <summary>
    /// 飞盘投掷的特别的物体。
    /// </summary>
    public GameObject[] targetFlyPlateObjs;
    /// <summary>
    /// 飞盘投掷相机轨迹.
    /// </summary>
    public GameObject cameraFlyPlatePath;
    /// <summary>
    /// 飞盘投掷相机焦点
    /// </summary>
    public GameObject cameraFlyPlateFocus;
    /// <summary>
    /// 网球投掷的特殊物体.
    /// </summary>
    public GameObject[] targetTenissObjs;
    /// <summary>
    /// 网球投掷相机轨迹.
    /// </summary>
    public GameObject cameraTenissPath;
    /// <summary>
    /// 网球投掷相机焦点
    /// </summary>
    public GameObject cameraTenissFocus;
    

    // Use this for initialization
    void Start () {
        // Vector3.down * 10 puts each toy at local (0, -10, 0), out of view.
        balloonToyObj.transform.localPosition = Vector3.down *10;
        waterGunObj.transform.localPosition = Vector3.down * 10;
        paperBoxObj.transform.localPosition = Vector3.down * 10;
        kissObj.transform.localPosition = Vector3.down * 10;
        dropBoneObj.transform.localPosition = Vector3.down * 10;
        bigBallObj.transform.localPosition = Vector3.down * 10;
    }
    /// <summary>
    /// 根据编号获取玩具场景中对应的玩具物体。
    /// </summary>
    public GameObject GetTargetToyObj(GameItemId pId) {
        GameObject pToyObj = null;
        // Any id other than the six park toys falls through to default and returns null, so
        // callers must check the result.
        switch (pId)
        {
            case GameItemId.Park_Balloon:
                pToyObj = balloonToyObj;
                break;
            case GameItemId.Park_WaterGun:
                pToyObj = waterGunObj;
                break;
            case GameItemId.Park_PaperBox:
                pToyObj = paperBoxObj;
                break;
            case GameItemId.Park_Kiss:
                pToyObj = kissObj;
                break;
            case GameItemId.Park_DropBone:
                pToyObj = dropBoneObj;
                break;
            case GameItemId.Park_BigBall:
                pToyObj = bigBallObj;
                break;
            default:
                break;
        }
        return pToyObj;
    }

    /// <summary>
    /// 在特殊物体总生成气球表现效果.
    /// </summary>
    public void CreatNewBalloon()
    {
        // This overwrites the reference: a balloon created earlier and still in the scene is no
        // longer tracked and DestroyBornedBalloon will not remove it.
        mTempBalloonExpObj = Instantiate(balloonExpPrefab);
        // The parent is set before the local angles and position, so those values are relative to
        // balloonExpBornParent.
        mTempBalloonExpObj.transform.parent = balloonExpBornParent.transform;
        mTempBalloonExpObj.transform.localEulerAngles = new Vector3(90, 13.74f, 0);
        mTempBalloonExpObj.transform.localPosition = new Vector3(-0.106f, 0, -0.434f);
    }

    /// <summary>
    /// 销毁刚生成的气球特效.
    /// </summary>
    public void DestroyBornedBalloon()
    {
        // The field is not cleared here, so it keeps referring to the destroyed object until the
        // next CreatNewBalloon.
        Destroy(mTempBalloonExpObj);
    }
}
