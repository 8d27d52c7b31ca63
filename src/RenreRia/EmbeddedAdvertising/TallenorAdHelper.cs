using System.Globalization;
using Boomlagoon.JSON;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// Reads single fields out of the ad data JSON objects. A missing key, or a value that can
	/// not be read as the asked type, gives null (0 for numbers).
	/// </summary>
	public static class TallenorAdHelper
	{
		#region Implementation

		/// <summary>
		/// A string value as it is; a number is written back as text (e.g. 3 gives "3").
		/// </summary>
		public static string PhaseStringFromJSONObject(JSONObject pJo, string pKey)
		{
			JSONValue jv = GetValue(pJo, pKey);
			if (jv == null)
				return null;

			if (jv.Type == JSONValueType.String)
				return jv.Str;
			if (jv.Type == JSONValueType.Number)
				return jv.Number.ToString(CultureInfo.InvariantCulture);

			return null;
		}

		/// <summary>
		/// A number value as it is; a string holding a number (e.g. "2.5") is read as that number.
		/// </summary>
		public static double PhaseNumberFromJSONObject(JSONObject pJo, string pKey)
		{
			JSONValue jv = GetValue(pJo, pKey);
			if (jv == null)
				return 0;

			if (jv.Type == JSONValueType.Number)
				return jv.Number;

			double result;
			if (jv.Type == JSONValueType.String
			    && double.TryParse(jv.Str, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				return result;

			return 0;
		}

		public static JSONArray PhaseArrayFromJSONObject(JSONObject pJo, string pKey)
		{
			if (pJo == null || string.IsNullOrEmpty(pKey))
				return null;

			return pJo.GetArray(pKey);
		}

		#endregion Implementation

		#region Internal Implementation

		private static JSONValue GetValue(JSONObject pJo, string pKey)
		{
			if (pJo == null || string.IsNullOrEmpty(pKey) || !pJo.ContainsKey(pKey))
				return null;

			return pJo.GetValue(pKey);
		}

		#endregion Internal Implementation
	}
}
