/*
 * Sizes and places a photo grid's shadow and line sprites once at startup, so that they span the
 * screen in NGUI virtual units and the lines split it into thirds.
 */
using UnityEngine;

public class GamePhotoGrid : MonoBehaviour
{
    public UISprite mShadowLeft;
    public UISprite mShadowRight;
    public UISprite mShadowTop;
    public UISprite mShadowBottom;

    public UISprite mLineLeft;
    public UISprite mLineRight;
    public UISprite mLineTop;
    public UISprite mLineBottom;

    private void Start()
    {
        UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
        // Screen width converted to UI units by scaling with manualHeight over Screen.height, e.g.
        // 1920x1080 with manualHeight 720 gives 1920*720/1080 = 1280; multiplying first keeps
        // integer precision.
        this.mShadowTop.width = Screen.width * uiRoot.manualHeight / Screen.height;
        this.mShadowBottom.width = Screen.width * uiRoot.manualHeight / Screen.height;
        // This expression reduces to manualHeight, so vertical sprites span the full UI height.
        this.mShadowLeft.height = Screen.height * uiRoot.manualHeight / Screen.height;
        this.mShadowRight.height = Screen.height * uiRoot.manualHeight / Screen.height;

        this.mLineTop.width = Screen.width * uiRoot.manualHeight / Screen.height;
        this.mLineBottom.width = Screen.width * uiRoot.manualHeight / Screen.height;
        this.mLineLeft.height = Screen.height * uiRoot.manualHeight / Screen.height;
        this.mLineRight.height = Screen.height * uiRoot.manualHeight / Screen.height;

        Vector3 linePosition = this.mLineLeft.transform.localPosition;
        // The left line sits at minus one sixth of the UI width, e.g. -1280/6 = -213.33.
        linePosition.x = -(float)(Screen.width * uiRoot.manualHeight / Screen.height) / 6f;
        this.mLineLeft.transform.localPosition = linePosition;
        linePosition = this.mLineRight.transform.localPosition;
        // Integer division here gives 213 for a 1280 width, the right-hand third boundary.
        linePosition.x = Screen.width * uiRoot.manualHeight / Screen.height / 6;
        this.mLineRight.transform.localPosition = linePosition;
        linePosition = this.mLineBottom.transform.localPosition;
        // The bottom line sits at minus one sixth of manualHeight, e.g. -120 for 720, and the top
        // line at +120.
        linePosition.y = -(float)(Screen.height * uiRoot.manualHeight / Screen.height) / 6f;
        this.mLineBottom.transform.localPosition = linePosition;
        linePosition = this.mLineTop.transform.localPosition;
        linePosition.y = Screen.height * uiRoot.manualHeight / Screen.height / 6;
        this.mLineTop.transform.localPosition = linePosition;
    }

    private void Update()
    {
    }
}
