using UnityEngine;

/// <summary>
/// Turns this object about its Y axis by where it stands on screen: at the left edge it yaws by
/// -yawAmount, at the centre 0, at the right edge +yawAmount, so the puppy keeps facing the
/// viewer. Scenes that pose the puppy themselves (Dress, Photo) disable it and use uiCamera and
/// yawAmount for their own pose.
/// </summary>
[AddComponentMenu("Game/Global/Window Auto Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
    public Camera uiCamera;
    public float yawAmount = 20f;

    #region UNITY_MB_METHODS
    void Awake()
    {
        // Looked up in Awake, because the scenes disable this component before Start and still
        // read uiCamera.
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (uiCamera == null)
        {
            uiCamera = Camera.main;
        }
    }

    void Update()
    {
        if (uiCamera == null)
        {
            return;
        }

        Vector3 viewportPos = uiCamera.WorldToViewportPoint(transform.position);
        transform.localRotation = Quaternion.Euler(0.0f, (viewportPos.x * 2.0f - 1.0f) * yawAmount, 0.0f);
    }
    #endregion
}
