using UnityEngine;

/// <summary>
/// Button targets for the prefab. The privacy and exit handlers need CytarenSdk.Instance to exist
/// when clicked.
/// </summary>
public class SdkManagerOnPrefab : MonoBehaviour
{
    public GameObject moreGamesButton;

    public void Start()
    {
    }

    /// <summary>
    /// 隐私按钮监听
    /// </summary>
    public void OnClickCytarenYinsiButton()
    {
        CytarenSdk.Instance.ShowYinSiContents();
    }

    /// <summary>
    /// 退出游戏按钮监听
    /// </summary>
    public void OnClickCytarenExitButton()
    {
        CytarenSdk.Instance.OnQuitGame();
    }

    /// <summary>
    /// 打开更多游戏按钮监听
    /// </summary>
    public void CytarenGetMoreGameButton()
    {
        CytarenSdk.JumpLeisureSubject();
    }
}
