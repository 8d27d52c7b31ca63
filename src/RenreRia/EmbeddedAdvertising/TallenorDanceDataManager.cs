/*
 * Loads the dance button index from a URL or a local file path, parses it as JSON and hands the
 * parsed index, or null, to a callback.
 */
using System.Collections;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	internal class TallenorDanceDataManager
	{
		public TallenorDanceDataManager()
		{
		}

		#region Interface Implementation

		/// <summary>
		/// Paths containing jar:file or :// are fetched through WWW, and the coroutine waits for
		/// them; anything else is read synchronously as a local file. Every failure, including a
		/// missing file, leaves the result null. pUrl must not be null, since Contains is called on
		/// it.
		/// </summary>
		public IEnumerator DownloadDanceData(string pUrl, System.Action<TallenorDanceButtonIndexData> pEndAction)
		{
            Debug.LogWarning("pUrl is: " + pUrl);
			TallenorDanceButtonIndexData indexData = null;
			if (pUrl.Contains("jar:file") || pUrl.Contains("://"))
			{
				using (WWW www = new WWW(pUrl))
				{
					yield return www;

					if (!string.IsNullOrEmpty(www.error))
					{
						Debug.LogWarning(GetType() + "->DownloadIndexData: www error [" + www.error + "]");
					}
					else
					{
						JSONObject jo = JSONObject.Parse(www.text);
						if (jo == null)
						{
							Debug.LogWarning(www.text);
							Debug.LogWarning(GetType() + "->DownloadIndexData: json parse failed.");
						}
						else
						{
							indexData = TallenorDanceButtonIndexData.PhaseData(jo);
							if (indexData == null)
								Debug.LogWarning(GetType() + "->DownloadIndexData: index data parse failed.");
						}
					}
				}
			}
			else
			{
				if (File.Exists(pUrl))
				{
					string txt = File.ReadAllText(pUrl);
					JSONObject jo = JSONObject.Parse(txt);
					if (jo == null)
					{
						Debug.LogWarning(txt);
						Debug.LogWarning(GetType() + "->DownloadIndexData: json parse failed.");
					}
					else
					{
						indexData = TallenorDanceButtonIndexData.PhaseData(jo);
						if (indexData == null)
							Debug.LogWarning(GetType() + "->DownloadIndexData: index data parse failed.");
					}
				}
			}

			// The callback runs after success and after failure alike, so it is the only place
			// where the caller learns the outcome.
			if (pEndAction != null)
				pEndAction(indexData);
		}
		
		#endregion Interface Implementation
	}
}
