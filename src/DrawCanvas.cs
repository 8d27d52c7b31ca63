/*
 * Keeps a single drawing canvas alive across scene loads and hands the current main camera to that
 * canvas when it has lost its camera.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// 游戏画布，用于加载游戏中绘画包含的UI.
/// </summary>
[DisallowMultipleComponent]
public class DrawCanvas : MonoBehaviour
{
    public static DrawCanvas instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A later duplicate gives the surviving canvas this scene's main camera, but only when
            // that canvas has no camera. In Unity a camera destroyed along with an unloaded scene
            // compares equal to null. The duplicate then destroys itself.
            var canvas = instance.GetComponent<Canvas>();
            if (canvas.worldCamera == null)
            {
                canvas.worldCamera = Camera.main;
            }
            Destroy(gameObject);
        }
    }
}
