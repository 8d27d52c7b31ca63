/*
 * Holds the position of the single button in a one-button click entry, read from two numeric JSON
 * keys.
 */
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	public class TallenorDanceOneButtonClickData
	{
		private const string mButtonPosXKey = "buttonPosX";
		private const string mButtonPosYKey = "buttonPosY";

		private TallenorDanceOneButtonClickData()
		{
		}

		#region Implementation

		/// <summary>
		/// Absent coordinate keys resolve to whatever TallenorAdHelper returns for them.
		/// </summary>
		public static TallenorDanceOneButtonClickData PhaseData(JSONObject pJo)
		{
			if (pJo == null)
			{
				Debug.LogWarning("TallenorDanceOneButtonClickData->PhaseData: json object is NULL !");
				return null;
			}
			
			// Any non-null object yields a result; nothing checks that the keys exist, and each
			// value is cast to float.
			return new TallenorDanceOneButtonClickData()
			{
				ButtonPosX = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mButtonPosXKey),
				ButtonPosY = (float)TallenorAdHelper.PhaseNumberFromJSONObject(pJo, mButtonPosYKey)
			};
		}

		#endregion Implementation

		#region Properties

		/// <summary>
		/// 按钮ＸＹ坐标值，可判断点击位置是包含在该按钮矩形尺寸内
		/// </summary>
		public float ButtonPosX
		{
			get;
			private set;
		}
		
		public float ButtonPosY
		{
			get;
			private set;
		}

		#endregion Properties
	}
}
