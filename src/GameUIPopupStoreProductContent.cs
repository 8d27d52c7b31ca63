/*
 * Fills in a popup's store product preview image and title. Each setter looks up the first child
 * UITexture or UILabel if none was assigned.
 */
using UnityEngine;

/// <summary>
/// Used to display a store product in popup content.
/// </summary>
[AddComponentMenu("Game/UI/Popup StoreProduct - Content")]
public class GameUIPopupStoreProductContent : MonoBehaviour {

    public UITexture previewTexture;
    public UILabel titleLabel;

	public Texture ContentTexture
	{
		set
		{
            if(previewTexture == null)
            {
                previewTexture = GetComponentInChildren<UITexture>();
            }
            previewTexture.mainTexture = value;
            // Resizes the preview to the texture's native pixel size.
            previewTexture.MakePixelPerfect();
        }
	}

    public string ContentTitle
    {
        set
        {
            if (titleLabel == null)
            {
                titleLabel = GetComponentInChildren<UILabel>();
            }
            // The lookup happens only once; later sets reuse the label found.
            titleLabel.text = value;
        }
    }
}
