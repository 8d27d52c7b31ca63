/*
 * Parses one showButtonData entry into a show time and optional lists of one-button and two-button
 * click positions, each list item built by its own PhaseData.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// 种类数据，每种种类下放置
	/// </summary>
	public class TallenorDanceButtonData
	{
		private const string mShowTimeKey = "showtime";
        private const string mOneButtonClickKey = "oneButtonClick";
        private const string mTwoButtonClickKey = "twoButtonClick";

		/// <summary>
		/// Private, so instances come only from PhaseData.
		/// </summary>
		private TallenorDanceButtonData()
		{
		}

		#region Implementation

		/// <summary>
		/// Returns null only for a null object; any other object yields a result, even when every
		/// key is missing.
		/// </summary>
		public static TallenorDanceButtonData PhaseData(JSONObject pJo)
		{
			if (pJo == null)
			{
				Debug.LogWarning("TallenorDanceButtonType->PhaseData: json object is NULL !");
				return null;
			}

			TallenorDanceButtonData result = new TallenorDanceButtonData();
            // The key names and whether absent numbers default are decided by TallenorAdHelper.
            result.ShowTime = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mShowTimeKey);
            JSONArray oneButtonClickDatasJa = TallenorAdHelper.PhaseArrayFromJSONObject (pJo, mOneButtonClickKey);
			// A missing array leaves the list null, while an array with no usable objects gives an
			// empty list, so callers must handle both cases.
			if (oneButtonClickDatasJa != null)
			{
				result.oneButtonClickDatas = new List<TallenorDanceOneButtonClickData> (oneButtonClickDatasJa.Length);
				foreach (JSONValue jv in oneButtonClickDatasJa)
				{
					// Non-object elements, and entries whose PhaseData returns null, are dropped,
					// so the list can be shorter than the array. For example, three elements with
					// one number among them give two entries.
					if (jv == null || jv.Type != JSONValueType.Object)
						continue;

					TallenorDanceOneButtonClickData oneButtonClickData = TallenorDanceOneButtonClickData.PhaseData (jv.Obj);
					if (oneButtonClickData != null)
						result.oneButtonClickDatas.Add (oneButtonClickData);
				}
			}
			
			// Built under the same rules as the one-button list.
			JSONArray twoButtonClickDatasJa = TallenorAdHelper.PhaseArrayFromJSONObject (pJo, mTwoButtonClickKey);
			if (twoButtonClickDatasJa != null)
			{
				result.twoButtonClickDatas = new List<TallenorDanceTwoButtonClickData> (twoButtonClickDatasJa.Length);
				foreach (JSONValue jv in twoButtonClickDatasJa)
				{
					if (jv == null || jv.Type != JSONValueType.Object)
						continue;

					TallenorDanceTwoButtonClickData twoButtonClickData = TallenorDanceTwoButtonClickData.PhaseData(jv.Obj);
					if (twoButtonClickData != null)
						result.twoButtonClickDatas.Add(twoButtonClickData);
				}
			}

			return result;
		}

		#endregion Implementation

		#region Properties

		public List<TallenorDanceOneButtonClickData> oneButtonClickDatas
		{
			get;
			private set;
		}

		public List<TallenorDanceTwoButtonClickData> twoButtonClickDatas
		{
			get;
			private set;
		}

        public float ShowTime
        {
            get;
            private set;
        }

		#endregion Properties
	}
}
