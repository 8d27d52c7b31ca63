/*
 * Feeds a magnifier view with snapshots of the main camera. Start sizes both UI textures to the
 * screen and fixes the capture size at half the screen. While the isMagnifierOpen field is true,
 * FixedUpdate refreshes the snapshot at most every 0.05 seconds. Each snapshot replaces and
 * destroys the previous texture.
 */
using UnityEngine;

public class GameClinicMaginifierData : MonoBehaviour
{
    public UITexture targetMagUiTex,targetMagDefaultTex;
    private UIPanel selfUIPanel;

    private Camera mMainCamera, mUICamera;
    public bool isMagnifierOpen;
    private RenderTexture mCaptureRenderTexture;
    public bool IsMagnifierOpen { get; set; }
    private int mTexWide, mTexHeigh;
    private Texture2D mMagTexture;
    private float mTime;

    private void Start()
    {
        selfUIPanel = GetComponent<UIPanel>();
        mMainCamera = Camera.main;
        mUICamera = GetComponentInParent<Camera>();

        targetMagUiTex.width = Screen.width;
        targetMagUiTex.height = Screen.height;
        targetMagDefaultTex.width = Screen.width;
        targetMagDefaultTex.height = Screen.height;
        // On a 1920 by 1080 screen this gives a 960 by 540 capture, shown stretched to full screen
        // size.
        mTexWide = (int)(Screen.width * 0.5f);
        mTexHeigh = (int)(Screen.height * 0.5f);
    }
    private void FixedUpdate()
    {
        // This checks the public field; the IsMagnifierOpen property is a separate value and has
        // no effect here.
        if (!isMagnifierOpen)
        {
            return;
        }
        if (mTime < Time.time)
        {
            mTime = Time.time + 0.05f;
            SetMagUITextures();
        }
    }

    private void SetMagUITextures()
    {
        Texture2D pTexture = new Texture2D(mTexWide, mTexHeigh, TextureFormat.RGB24, false);

        mCaptureRenderTexture = new RenderTexture(mTexWide, mTexHeigh, 24);
        mMainCamera.targetTexture = mCaptureRenderTexture;
        mMainCamera.Render();
        // ReadPixels copies from RenderTexture.active, so the render texture must be made active
        // after rendering and before the read.
        RenderTexture.active = mCaptureRenderTexture;
        pTexture.ReadPixels(new Rect(0, 0, mTexWide, mTexHeigh), 0, 0);
        mMainCamera.targetTexture = null;
        RenderTexture.active = null;
        mCaptureRenderTexture.Release();
        Destroy(mCaptureRenderTexture);
        pTexture.Apply();

        // Destroying the old texture before swapping in the new one keeps only one snapshot alive.
        if (mMagTexture != null)
        {
            Destroy(mMagTexture);
        }
        mMagTexture = pTexture;
        targetMagDefaultTex.mainTexture = pTexture;
    }
}
