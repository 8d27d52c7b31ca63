/*
 * Shows a store product as an NGUI sprite button. Assigning StoreProductData adopts the product's
 * button data, sets the normal sprite and calls UpdatePriceLabel. That method hides the price when
 * the contents are already obtained and maps the GameObject name to an ADStoreID. Depth keeps the
 * price and title labels drawn one above the button, and Init finds those labels among the
 * children when they are unassigned.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class GameUIStoreProductSpriteButton:TallenorUISpriteButton
{
	/// <summary>
	/// Chosen from the exact GameObject name in UpdatePriceLabel, and left unchanged when the name
	/// matches no case.
	/// </summary>
	ADStoreID adItemId;
	public UILabel priceLabel;
	public UILabel titleLabel;
	public UILabel contentLabel;

	[HideInInspector]
	public TallenorStoreProductItemData mProductData;

	/// <summary>
	/// The value must be non-null, and its UIData must be a TallenorUISpriteButtonData, or the cast
	/// throws.
	/// </summary>
	public TallenorStoreProductItemData StoreProductData {
		get {
			return mProductData;
		}

		set {
			mProductData = value;
			contentData = (TallenorUISpriteButtonData)mProductData.UIData;
			target.spriteName = contentData.normalSprite;
			UpdatePriceLabel();
		}
	}

	public void UpdatePriceLabel(){
		Debug.Log ("RefreshUI");
		
		// When the contents are already owned, the price label is disabled and the content label
		// is raised to depth 200 to draw above the rest.
		if(mProductData.IsContentsObtained){
			
			contentLabel.depth = 200;
			priceLabel.enabled = false;
			
			Debug.Log ("TOMO:: 1 UpdatePriceLabel() " + mProductData.BundleId + " = " + priceLabel.text);
			
		}
		
		switch(this.gameObject.name){
		case "002 StoreProduct - com.zenmenia.cocopuppy_doctor":
			adItemId = ADStoreID.doctor;
			break;
		case "003 StoreProduct - com.zenmenia.cocopuppy_park":
			adItemId = ADStoreID.park;
			break;
		case "004 StoreProduct - com.zenmenia.cocopuppy_spa":
			adItemId = ADStoreID.spa;
			break;
		case "000 StoreProduct - com.zenmenia.cocopuppy_fullversion":
			adItemId = ADStoreID.fullversion;
			break;
		case "005 StoreProduct - com.zenmenia.cocopuppy_photobooth":
			adItemId = ADStoreID.photobooth;
			break;
		case "006 StoreProduct - com.zenmenia.cocopuppy_food_clothes":
			adItemId = ADStoreID.food_clothes;
			break;
		case "007 StoreProduct - com.zenmenia.cocopuppy_allpuppies":
			adItemId = ADStoreID.allpuppies;
			break;
		}
		
		if(contentLabel == null){
			return;
		}
	}

	public override int Depth {
		get {
			return base.Depth;
		}
		set {
			base.Depth = value;
			if (priceLabel != null) {
				// Setting the labels to depth + 1 draws them over the button sprite, for example
				// depth 10 gives the labels 11.
				priceLabel.depth = value + 1;
			}
			
			if (titleLabel != null) {
				titleLabel.depth = value + 1;
			}
		}
	}
	
	/// <summary>
	/// Sets the UI atlas.
	/// </summary>
	/// <value>The UI atlas.</value>
	public UIAtlas UiAtlas {
		set {
			target.atlas = value;
		}
	}

	/// <summary>
	/// Init this UI Button.
	/// </summary>
	protected override void Init ()
	{
		// Find UILabel in children
		base.Init();
		// The search runs only when priceLabel is unassigned. Matching is case-insensitive, and a
		// name containing both words becomes the price label. The first match for each role wins.
		if (priceLabel == null) {
			UILabel[] labels = GetComponentsInChildren<UILabel>();
			foreach(UILabel label in labels) {
				string lowerCaseName = label.name.ToLower();
				if (priceLabel == null && lowerCaseName.Contains("price")) {
					priceLabel = label;
				} else if (titleLabel == null && lowerCaseName.Contains("title")) {
					titleLabel = label;
				}
			}
		}
	}
	
}
