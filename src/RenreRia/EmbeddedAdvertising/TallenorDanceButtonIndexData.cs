/*
 * Parses the top-level dance button document: it checks the version string and builds one
 * TallenorDanceButtonData per showButtonData element.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	public class TallenorDanceButtonIndexData
	{
		private const string mDataVersionKey = "version";
		private const string mButtonTypeKey = "showButtonData";

		private TallenorDanceButtonIndexData()
		{
		}

		#region Implementation

		public static TallenorDanceButtonIndexData PhaseData(JSONObject pJo)
		{
			if (pJo == null)
			{
				Debug.LogWarning("TallenorDanceIndexData->PhaseData: json object is NULL !");
				return null;
			}

			string version = TallenorAdHelper.PhaseStringFromJSONObject (pJo, mDataVersionKey);
			// Only the exact string 0.1 is accepted; any other result from the helper makes the
			// whole parse return null.
			if (version != "0.1")
			{
				Debug.LogWarning("TallenorDanceIndexData->PhaseData: data version [" + version + "] NOT matched !");
				return null;
			}

			TallenorDanceButtonIndexData result = new TallenorDanceButtonIndexData();

			JSONArray ja = TallenorAdHelper.PhaseArrayFromJSONObject(pJo, mButtonTypeKey);
			if (ja != null)
			{
				// The array keeps the JSON length, and skipped elements leave null slots, so
				// positions match the source array and callers must null-check entries. Without
				// the key, AppDatas stays null.
				result.AppDatas = new TallenorDanceButtonData[ja.Length];
				for (int i = 0; i < ja.Length; i++)
				{
					JSONValue jv = ja[i];
					if (jv == null || jv.Type != JSONValueType.Object)
						continue;

					TallenorDanceButtonData appData = TallenorDanceButtonData.PhaseData(jv.Obj);
					if (appData != null)
						result.AppDatas[i] = appData;
				}
			}
			
			return result;
		}

		#endregion Implementation

		#region Properties

		/// <summary>
		/// 广告种类数据,目前支持两种按钮交互
		/// </summary>
		public TallenorDanceButtonData[] AppDatas
		{
			get;
			private set;
		}

		#endregion Properties
	}
}
