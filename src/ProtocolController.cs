/*
 * Shows a consent dialog with refuse and accept buttons, a link button that opens a content panel,
 * and a return button that closes the panel. Awake wires the link and return buttons and keeps the
 * first instance in the static Instance. Each public Show call first attaches new handlers to the
 * refuse and accept buttons, then activates the dialog and the optional backdrop. A handler hides
 * the dialog, runs any supplied callback, and clears the listeners on both buttons. Accepting
 * stores 1 under the YinSi preference key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 隐私协议控制器
/// </summary>
public class ProtocolController : MonoBehaviour
{
    public static ProtocolController Instance;

    [Header("Others")]
    public GameObject bg;

	[Header("Dialog")]
	public GameObject Dialog;
	public Button TextButton;
	public Button RefuseButton;
	public Button AcceptButton;

    [Header("Content")]
    public GameObject Content;
	public Button ReturnButton;

	private void Awake()
	{
		TextButton.onClick.AddListener(ShowContent);
		ReturnButton.onClick.AddListener(OnReturn);
		// Later instances still wire their own buttons, but Instance keeps pointing at the first
		// one.
		if (Instance == null)
		{
			Instance =this;
		}
	}

	/// <summary>
	/// 开启对话框
	/// </summary>
	private void Show()
	{
		Dialog.SetActive(true);
        if (bg!=null)
        {
			bg.SetActive(true);
        }
	}

    /// <summary>
    /// With no callbacks, refusing hides the dialog and schedules a quit, and accepting only
    /// records consent.
    /// </summary>
    public void ShowDialog()
    {
        SetBottomButtonsLisener();
        Show();
    }

    /// <summary>
    /// 开启对话框（指定接受后执行的方法，拒绝后将关闭游戏）
    /// </summary>
    /// <param name="OnAccept">接受后执行的方法</param>
    public void ShowDialg(UnityAction OnAccept)
    {
        // Refusal here routes to OnCustomRefuse, which quits the application after a one-second
        // delay.
        SetBottomButtonsLisener(OnCustomRefuse, OnAccept);
        Show();
    }

    /// <summary>
    /// 是示对话框（指定接受和拒绝后执行的方法）
    /// </summary>
    /// <param name="OnRefuse">拒绝后执行的方法</param>
    /// <param name="OnAccept">接受后执行的方法</param>
    public void ShowDialog(UnityAction OnRefuse, UnityAction OnAccept)
    {
        SetBottomButtonsLisener(OnRefuse, OnAccept);
        Show();
    }

    /// <summary>
    /// 拒绝后的行为（拒绝后将关闭游戏）
    /// </summary>
    private void OnCustomRefuse()
    {
        Debug.Log("游戏将在1秒后关闭...");
        CytarenSdk.showToast("游戏将在1秒后关闭...");
        // The quit runs in a coroutine on this component, so deactivating or destroying this
        // GameObject within that second cancels it.
        StartCoroutine(DoLater(() => { 
            Debug.Log("Quit !!!!!!");
            Application.Quit();
        }, 1));
    }

    /// <summary>
    /// 延迟执行的动作
    /// </summary>
    /// <param name="action">要执行的动作</param>
    /// <param name="secends">延迟秒数</param>
    /// <returns></returns>
    private IEnumerator DoLater(UnityAction action, float secends)
    {
        yield return new WaitForSeconds(secends);
        action();
    }

    /// <summary>
    /// 设置下方按钮的监听
    /// </summary>
    /// <param name="OnRefuse">拒绝后执行的方法</param>
    /// <param name="OnAccept">接受后执行的方法</param>
    private void SetBottomButtonsLisener(UnityAction OnRefuse = null, UnityAction OnAccept = null)
    {
        // New handlers are added on top of any still attached; they are cleared only when one of
        // the two buttons is clicked.
        if (OnRefuse == null)
        {
            RefuseButton.onClick.AddListener(
            () => {
                HideDialog();
                OnCustomRefuse();
                // Clearing both buttons makes each pair one-shot and drops the other button's
                // pending handler too.
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }
        else
        {
            RefuseButton.onClick.AddListener(
            () => {
                HideDialog();
                OnRefuse();
                RefuseButton.onClick.RemoveAllListeners();
                AcceptButton.onClick.RemoveAllListeners();
            });
        }

        if (OnAccept == null)
        {
            AcceptButton.onClick.AddListener(
                () =>
                {
                    //将接受隐私的回调开关设置为 1
                    PlayerPrefs.SetInt("YinSi", 1);
                    HideDialog();
                    RefuseButton.onClick.RemoveAllListeners();
                    AcceptButton.onClick.RemoveAllListeners();
                }
            );
        }
        else
        {
            AcceptButton.onClick.AddListener(
                () =>
                {
                    HideDialog();
                    // The callback runs before the consent flag is written, so if OnAccept throws,
                    // the flag is not stored and the listeners stay attached.
                    OnAccept();
                    //将接受隐私的回调开关设置为 1
                    PlayerPrefs.SetInt("YinSi", 1);
                    RefuseButton.onClick.RemoveAllListeners();
                    AcceptButton.onClick.RemoveAllListeners();
                }
            );
        }
    }

	/// <summary>
	/// 关闭对话框
	/// </summary>
	private void HideDialog()
	{
		Dialog.SetActive(false);
        if (bg != null)
        {
			bg.SetActive(false);
        }
	}

	/// <summary>
	/// 显示协议内容
	/// </summary>
	private void ShowContent()
	{
		Content.SetActive(true);
	}

	/// <summary>
	/// 返回到对话
	/// </summary>
	private void OnReturn()
	{
		// Only the panel closes; the dialog keeps whatever state it had.
		Content.SetActive(false);
	}

    /// <summary>
    /// Opens the panel on its own, hiding the dialog and backdrop without touching the refuse or
    /// accept listeners.
    /// </summary>
    public void ShowContentInGame()
    {
        if (bg != null)
        {
            bg.SetActive(false);
        }
        Dialog.SetActive(false);
        Content.SetActive(true);
    }


}
