using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// One promoted app of the ad index: its store ids, the icon shown and where a touch goes.
	/// </summary>
	public class TallenorAdIndexAppData
	{
		private const string mIdKey = "id";
		private const string mBundleIdKey = "bundleId";
		private const string mUrlSchemeKey = "urlScheme";
		private const string mIconKey = "icon";
		private const string mPromotionUrlKey = "promotionUrl";
		private const string mPromotionUrlDeepKey = "promotionUrlDeep";

		private TallenorAdIndexAppData()
		{
		}

		#region Implementation

		/// <summary>
		/// An app without an icon has nothing to show and is rejected.
		/// </summary>
		public static TallenorAdIndexAppData PhaseData(JSONObject pJo)
		{
			if (pJo == null)
			{
				Debug.LogWarning("TallenorAdIndexAppData->PhaseData: json object is NULL !");
				return null;
			}

			TallenorAdIndexAppData result = new TallenorAdIndexAppData()
			{
				Id = (long)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mIdKey),
				BundleId = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mBundleIdKey),
				UrlScheme = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mUrlSchemeKey),
				Icon = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mIconKey),
				PromotionUrl = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mPromotionUrlKey),
				PromotionUrlDeep = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mPromotionUrlDeepKey),
			};

			if (string.IsNullOrEmpty(result.Icon))
			{
				Debug.LogWarning("TallenorAdIndexAppData->PhaseData: app [" + result.Id + "] has NO icon.");
				return null;
			}

			return result;
		}

		#endregion Implementation

		#region Properties

		/// <summary>
		/// 应用商店中的应用ID
		/// </summary>
		public long Id
		{
			get;
			private set;
		}

		public string BundleId
		{
			get;
			private set;
		}

		public string UrlScheme
		{
			get;
			private set;
		}

		/// <summary>
		/// 图标地址
		/// </summary>
		public string Icon
		{
			get;
			private set;
		}

		public string PromotionUrl
		{
			get;
			private set;
		}

		public string PromotionUrlDeep
		{
			get;
			private set;
		}

		#endregion Properties
	}
}
