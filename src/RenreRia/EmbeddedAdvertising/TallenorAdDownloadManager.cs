using System.Collections;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// Loads the ad index and the app icons for TallenorAppShelfIconController. Both run as
	/// coroutines and always end by calling the action, with null on any failure.
	/// </summary>
	internal class TallenorAdDownloadManager
	{
		public TallenorAdDownloadManager()
		{
		}

		#region Interface Implementation

		/// <summary>
		/// Strings with "://" or "jar:file" go through WWW; anything else is read as a local file
		/// path.
		/// </summary>
		public IEnumerator DownloadIndexData(string pUrl, System.Action<TallenorAdIndexData> pEndAction)
		{
			TallenorAdIndexData indexData = null;
			string txt = null;

			if (string.IsNullOrEmpty(pUrl))
			{
				Debug.LogWarning(GetType() + "->DownloadIndexData: url is empty.");
			}
			else if (IsWWWUrl(pUrl))
			{
				using (WWW www = new WWW(pUrl))
				{
					yield return www;

					if (!string.IsNullOrEmpty(www.error))
						Debug.LogWarning(GetType() + "->DownloadIndexData: www error [" + www.error + "]");
					else
						txt = www.text;
				}
			}
			else if (File.Exists(pUrl))
			{
				txt = File.ReadAllText(pUrl);
			}
			else
			{
				Debug.LogWarning(GetType() + "->DownloadIndexData: file [" + pUrl + "] NOT found.");
			}

			if (txt != null)
			{
				JSONObject jo = JSONObject.Parse(txt);
				if (jo == null)
				{
					Debug.LogWarning(txt);
					Debug.LogWarning(GetType() + "->DownloadIndexData: json parse failed.");
				}
				else
				{
					indexData = TallenorAdIndexData.PhaseData(jo);
					if (indexData == null)
						Debug.LogWarning(GetType() + "->DownloadIndexData: index data parse failed.");
				}
			}

			if (pEndAction != null)
				pEndAction(indexData);
		}

		/// <summary>
		/// pVersion rises when the index changes; it is sent as "v" on web addresses so an icon
		/// changed under the same address is fetched again. Local paths are loaded as "file://".
		/// </summary>
		public IEnumerator DownloadImage(string pUrl, int pVersion, System.Action<Texture2D> pEndAction)
		{
			Texture2D texture = null;

			if (string.IsNullOrEmpty(pUrl))
			{
				Debug.LogWarning(GetType() + "->DownloadImage: url is empty.");
			}
			else
			{
				string url = pUrl;
				if (!IsWWWUrl(url))
					url = "file://" + url;
				else if (url.StartsWith("http"))
					url += (url.Contains("?") ? "&" : "?") + "v=" + pVersion;

				using (WWW www = new WWW(url))
				{
					yield return www;

					if (!string.IsNullOrEmpty(www.error))
						Debug.LogWarning(GetType() + "->DownloadImage: www error [" + www.error + "]");
					else
						texture = www.texture;
				}
			}

			if (pEndAction != null)
				pEndAction(texture);
		}

		#endregion Interface Implementation

		#region Internal Implementation

		private static bool IsWWWUrl(string pUrl)
		{
			return pUrl.Contains("jar:file") || pUrl.Contains("://");
		}

		#endregion Internal Implementation
	}
}
