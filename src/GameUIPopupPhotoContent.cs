/*
 * Shows a photo in a popup, widening its texture widget to match the photo's aspect ratio and
 * resizing a background frame around it. Setting TextureContent fetches the UITexture on first
 * use, applies the image, then calls StretchBorders with the ratio between the photo's aspect and
 * the widget's.
 */
using UnityEngine;

/// <summary>
/// Used to display a Photo in popup content.
/// </summary>
[AddComponentMenu("Game/UI/Popup Photo - Content")]
public class GameUIPopupPhotoContent : MonoBehaviour {

    // 照片背景.
    public GameObject photoBackground;

    private UITexture mUITexture;

    /// <summary>
    /// 显示的背景照片.
    /// </summary>
	public Texture TextureContent
	{
		set
		{
            if (null == this.mUITexture){
                mUITexture = this.GetComponent<UITexture>();
            }
            // A null texture falls back to the screen size for the aspect ratio.
            mUITexture.mainTexture = value;

            // 照片的原始尺寸，没有照片时使用屏幕尺寸.
            float tPhotoWidth;
            float tPhotoHeight;
            if (value != null)
            {
                tPhotoWidth = value.width;
                tPhotoHeight = value.height;
            }
            else
            {
                tPhotoWidth = Screen.width;
                tPhotoHeight = Screen.height;
            }
            mUITexture.uvRect = new Rect(0f, 0f, 1f, 1f);
            // The ratio is (widget height × photo width) / (widget width × photo height). A
            // 400×300 widget with a 1600×900 photo gives 300·1600/(400·900) ≈ 1.333, so the width
            // becomes 533.
            this.StretchBorders(mUITexture.height * tPhotoWidth / (mUITexture.width * tPhotoHeight));   // 根据接收的照片的缩放比例来伸展边框的大小.
            
        }
	}

    /// <summary>
    /// 进行边框的伸展变化.
    /// </summary>
    /// <param name="pStretchRatio">P stretch ratio.</param>
    private void StretchBorders(float pStretchRatio)
    {
        // A ratio of exactly 1 means the aspects already match, so nothing is resized, including
        // the frame.
        if (pStretchRatio == 1f)
        {
            return;
        }

        // Only the width changes; the height stays the same, and the int cast truncates.
        mUITexture.width = (int)(pStretchRatio * mUITexture.width);

        UIWidget mUIWidget = photoBackground.transform.GetComponent<UIWidget>();
        // The frame is 65 larger than the photo in each dimension.
        mUIWidget.width = mUITexture.width + 65;
        mUIWidget.height = mUITexture.height + 65;
    }

}
