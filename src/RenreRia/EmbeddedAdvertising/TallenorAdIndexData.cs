using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// The ad index: the apps to promote, the one to show alone (MainAppId), how long each icon
	/// stays (LoopDelay, seconds) and when the list was last changed (UpdateTime).
	/// </summary>
	public class TallenorAdIndexData
	{
		private const string mDataVersionKey = "version";
		private const string mMainAppIdKey = "mainAppId";
		private const string mUpdateTimeKey = "updateTime";
		private const string mLoopDelayKey = "loopDelay";
		private const string mAppDatasKey = "apps";

		private TallenorAdIndexData()
		{
		}

		#region Implementation

		public static TallenorAdIndexData PhaseData(JSONObject pJo)
		{
			if (pJo == null)
			{
				Debug.LogWarning("TallenorAdIndexData->PhaseData: json object is NULL !");
				return null;
			}

			string version = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mDataVersionKey);
			// Only version "0.1" is accepted, as for the dance index.
			if (version != "0.1")
			{
				Debug.LogWarning("TallenorAdIndexData->PhaseData: data version [" + version + "] NOT matched !");
				return null;
			}

			TallenorAdIndexData result = new TallenorAdIndexData()
			{
				MainAppId = (long)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mMainAppIdKey),
				UpdateTime = TallenorAdHelper.PhaseStringFromJSONObject(pJo, mUpdateTimeKey),
				LoopDelay = TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mLoopDelayKey),
			};

			// Invalid apps are left out, so the list holds only apps that can be shown.
			JSONArray ja = TallenorAdHelper.PhaseArrayFromJSONObject(pJo, mAppDatasKey);
			if (ja != null)
			{
				result.AppDatas = new List<TallenorAdIndexAppData>(ja.Length);
				foreach (JSONValue jv in ja)
				{
					if (jv == null || jv.Type != JSONValueType.Object)
						continue;

					TallenorAdIndexAppData appData = TallenorAdIndexAppData.PhaseData(jv.Obj);
					if (appData != null)
						result.AppDatas.Add(appData);
				}
			}

			return result;
		}

		#endregion Implementation

		#region Properties

		/// <summary>
		/// 主推应用ID，与某应用ID相同时只显示该应用
		/// </summary>
		public long MainAppId
		{
			get;
			private set;
		}

		public string UpdateTime
		{
			get;
			private set;
		}

		public double LoopDelay
		{
			get;
			private set;
		}

		public List<TallenorAdIndexAppData> AppDatas
		{
			get;
			private set;
		}

		#endregion Properties
	}
}
