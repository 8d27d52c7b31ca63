/*
 * Holds the positions of both buttons in a two-button click entry, read from four numeric JSON
 * keys.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	public class TallenorDanceTwoButtonClickData
	{
		private const string mButton1PosXKey = "button1PosX";
		private const string mButton1PosYKey = "button1PosY";
		private const string mButton2PosXKey = "button2PosX";
		private const string mButton2PosYKey = "button2PosY";

		private TallenorDanceTwoButtonClickData()
		{
		}

		#region Implementation

		/// <summary>
		/// Only a null object yields null. Each coordinate is read on its own, so a missing key
		/// affects only its own value and the entry is still returned. Values are cast to float the
		/// same way as in the one-button version.
		/// </summary>
		public static TallenorDanceTwoButtonClickData PhaseData(JSONObject pJo)
		{
			if (pJo == null)
			{
				Debug.LogWarning("TallenorDanceTwoButtonClickData->PhaseData: json object is NULL !");
				return null;
			}
			
			return new TallenorDanceTwoButtonClickData()
			{
				Button1PosX = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mButton1PosXKey),
				Button1PosY = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mButton1PosYKey),
				Button2PosX = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mButton2PosXKey),
				Button2PosY = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mButton2PosYKey),
			};
		}

		#endregion Implementation

		#region Properties

		/// <summary>
		/// 按钮1的ＸＹ坐标值，可判断点击位置是包含在按钮1的矩形尺寸内
		/// </summary>
		public float Button1PosX
		{
			get;
			private set;
		}
		
		public float Button1PosY
		{
			get;
			private set;
		}

		/// <summary>
		/// 按钮2的ＸＹ坐标值，可判断点击位置是包含在按钮2的矩形尺寸内
		/// </summary>
		public float Button2PosX
		{
			get;
			private set;
		}
		
		public float Button2PosY
		{
			get;
			private set;
		}

		#endregion Properties
	}
}
