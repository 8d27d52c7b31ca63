/*
 * Holds a store product's configuration and price strings and records its purchase in PlayerPrefs
 * as a hash-derived key and value. Contents are granted on purchase and again when a matching
 * record loads. Purchase and LoadPurchaseStatus derive the key and value the same way, so a change
 * to one must be made in both.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	public class TallenorStoreProductItemData
	{
        /// <summary>
        /// Mixed into the stored value, so a record matches only for the same prefix and bundle id.
        /// </summary>
        private string mEncryptPrefix = null;

		//
		//	Config Properties
		//
		private string mBundleId = null;
		private string mTitle = null;
		private string mPrice = null;
		private string mCurrencySymbol = null;

	    private TallenorUIWidgetData mUiData = null;
	    private string mUIPreviewTexture = null;
        
        //
        //	Content Data
        //
	    private bool mPurchased = false;
		private TallenorStoreProductItemContentBaseData[] mContents = null;
        
        //
        //  Constructor
        //
		public TallenorStoreProductItemData(string pPrefix, string pBundleId, string pTitle, TallenorUIWidgetData pUiData, string pUiPreviewTexture, TallenorStoreProductItemContentBaseData[] pContents)
		{
		    mEncryptPrefix = pPrefix;
            mBundleId = pBundleId;
			mTitle = pTitle;
			mUiData = pUiData;
		    mUIPreviewTexture = pUiPreviewTexture;
            mContents = pContents;

            // Price and symbol stay empty until they are set through their properties.
            mPrice = string.Empty;
			mCurrencySymbol = string.Empty;

		    mPurchased = false;
		}
        
        //
        //  Config Property
        //
		private string mName = null;
		public string Name
		{
			get { return mName; }
            set { mName = value; }
        }
        public string BundleId
		{
			get { return mBundleId; }
		}
        public string Title
		{
			get { return mTitle; }
		}

        public TallenorUIWidgetData UIData
        {
            get { return mUiData; }
        }
	    public string UIPreviewTexture
	    {
	        get { return mUIPreviewTexture; }
	    }

        public string Price
        {
            get { return mPrice; }
            set { mPrice = value; }
        }
        public string CurrencySymbol
        {
            get { return mCurrencySymbol; }
            set { mCurrencySymbol = value; }
        }

		//
		//	Purchase
		//
		public void Purchase()
		{
		    // A repeated purchase does nothing, so each instance grants its contents at most once
		    // here.
		    if (mPurchased)
		    {
		        return;
		    }

			mPurchased = true;
		    ObtainProductContents(true);
            
            // The key is the bundle id's hash as text, and the value is the hash of prefix plus
            // bundle id; LoadPurchaseStatus recomputes both to compare them.
            var bundleIdEncyptName = mBundleId.GetHashCode().ToString();
		    var bundleIdEncyptValue = (mEncryptPrefix + mBundleId).GetHashCode();
            PlayerPrefs.SetInt(bundleIdEncyptName, bundleIdEncyptValue);
		}
		public void LoadPurchaseStatus()
		{
            var bundleIdEncyptName = mBundleId.GetHashCode().ToString();
		    if (PlayerPrefs.HasKey(bundleIdEncyptName))
		    {
                var encryptedHashValue = PlayerPrefs.GetInt(bundleIdEncyptName);
                var hashValue = (mEncryptPrefix + mBundleId).GetHashCode();
		        // Any other stored number leaves the product unpurchased and its contents
		        // untouched.
		        if (encryptedHashValue == hashValue)
		        {//	Purchased
		            mPurchased = true;
		            // A value of false tells each content that this is a restore of an earlier
		            // purchase rather than a new one.
		            ObtainProductContents(false);
		        }
		    }
        }

		//
		//	Contents Access
		//
        public virtual bool IsContentsObtained
        {
            get
            {
                // A null or empty content array counts as obtained; otherwise the result is false
                // as soon as one content is not obtained.
                if (mContents != null)
                {
                    foreach (var content in mContents)
                    {
                        if(!content.IsObtained())
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
		protected void ObtainProductContents(bool pIsPurchasedNew)
		{
		    if (mContents != null)
		    {
		        foreach (var content in mContents)
		        {
		            content.Obtain(pIsPurchasedNew);
		        }
		    }
		}
	}
}
