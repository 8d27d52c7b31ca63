/*
 * Runs an app-promotion icon rotation through a single persistent MonoBehaviour. InitAd creates it
 * and downloads an index of apps; once the index parses, Update drives a status cycle of loop
 * delay, icon download and icon display. Each icon goes to the caller-supplied
 * DisplayAdCoroutneFunc and is then kept as the current image, and TouchAd uses the current entry
 * to open that app's store page. The cycle only advances while a display function is set and
 * AdPaused is false. A counter kept in PlayerPrefs rises when the index's update time changes, and
 * it is passed to each icon download.
 */
using System;
using System.Collections;
using Boomlagoon.JSON;
using RenreRia.GlobalCommon;
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	public class TallenorAppShelfIconController : MonoBehaviour
	{
		private TallenorAdDownloadManager mDownloadManager;
		private ProcessStatus mStatus;
		private bool mShouldDisplay;

		private TallenorAdIndexData mIndexData;
		private TallenorAdIndexAppData mMainAppData;
		private int mCurrAppDataIndex;
		private double mCurrLoopDelay;
		private TallenorAdIndexAppData mCurrAppData;
		private Texture2D mCurrImage;

		private const string mRecordUpdateTimeKey = "tallenor_ad_update_time";
		private const string mRecordUpdateVersionKey = "tallenor_ad_update_version";
		private int mUpdateVersion;

		#region Interface Implementation

		#region Proterties

		/// <summary>
		/// Set by Awake on the first instance; InitAd creates that instance on demand.
		/// </summary>
		public static TallenorAppShelfIconController SharedController
		{
			get;
			private set;
		}

		public delegate IEnumerator ImageDisplayCoroutneFunc(Texture2D pNewImage);

		/// <summary>
		/// While null, Update starts no icon downloads. Once set, it receives each downloaded
		/// texture, and the next icon waits until its coroutine ends.
		/// </summary>
		public static ImageDisplayCoroutneFunc DisplayAdCoroutneFunc
		{
			get;
			set;
		}

		/// <summary>
		/// Stops the cycle in Update and holds DisplayImage before it calls the display function; a
		/// download already running still completes.
		/// </summary>
		public static bool AdPaused
		{
			get;
			set;
		}

		public static bool AdIsDisplaying
		{
			get
			{
				// Becomes true only after an icon has gone through DisplayImage, so TouchAd does
				// nothing before the first display.
				return SharedController != null && SharedController.mCurrImage != null;
			}
		}

		#endregion // Proterties

		#region Functions

		/// <summary>
		/// A second call while a run is active only logs. After a failed index download the status
		/// is back to Non, so calling again restarts the process.
		/// </summary>
		public static void InitAd(string pUrl)
		{
			if (SharedController == null)
			{
				GameObject objSelf = new GameObject("_AppShelfController");

				// AddComponent runs Awake at once, and Awake already registers the instance; Init
				// then creates the download manager before the download starts.
				SharedController = objSelf.AddComponent<TallenorAppShelfIconController>();
				SharedController.Init();
			}

			SharedController.StartDownloadIndexData(pUrl);
		}

		public static void TouchAd()
		{
			if (AdIsDisplaying)
				SharedController.ShowApp();
		}

		#endregion // Functions

		#endregion // Interface Implementation

		#region Life Circles

		private void Awake()
		{
			// A second component is removed so that only one instance drives the cycle.
			if (SharedController != null && SharedController != this)
			{
				Debug.LogWarning("sss");
				Destroy(this);
				return;
			}

			// Keeps the controller alive across scene loads so the cycle continues.
			DontDestroyOnLoad(this);
			SharedController = this;
		}

		private void Update()
		{
			ProcessStatus currStatus = mStatus;
			if (currStatus == ProcessStatus.LoopDelay && !AdPaused)
			{
				// Keeps mShouldDisplay in step with whether a display function is set. Switching
				// it on zeroes the delay, so the next icon is fetched in this same frame instead
				// of after a full delay.
				if (mShouldDisplay != NeedDisplay)
				{
					mShouldDisplay = !mShouldDisplay;
					if (mShouldDisplay)
						mCurrLoopDelay = 0;
				}

				if (mShouldDisplay)
				{
					if (mCurrLoopDelay > 0)
					{
						mCurrLoopDelay -= Time.deltaTime;
						return;
					}

					// If StartDownloadNextImage returns without starting a download, the status
					// stays LoopDelay with the delay already spent. It is then retried next frame
					// with the following entry, or with the main app again.
					StartDownloadNextImage();
				}
			}
		}

		#endregion // Life Circles

		#region Internal Implelementation

		/// <summary>
		/// Because AdPaused is static, this also clears a pause that was set before InitAd.
		/// </summary>
		private void Init()
		{
			SharedController.mDownloadManager = new TallenorAdDownloadManager();
			mStatus = ProcessStatus.Non;
			mIndexData = null;
			mShouldDisplay = false;
			AdPaused = false;
		}

		private void StartDownloadIndexData(string pUrl)
		{
			if (mStatus != ProcessStatus.Non)
			{
				Debug.LogWarning(GetType() + "->StartDownloadIndexData: ad process ALREADY started.");
				return;
			}

			mStatus = ProcessStatus.DataDownload;
			StartCoroutine(mDownloadManager.DownloadIndexData(pUrl, IndexDataDownloadFinished));
		}

		private void IndexDataDownloadFinished(TallenorAdIndexData pIndexData)
		{
			if (pIndexData == null)
			{
				Debug.LogWarning(GetType() + "->IndexDataDownloadFinished: index data download failed.");
				mStatus = ProcessStatus.Non;
				return;
			}

			// An empty list is rejected because the rotation index is later taken modulo its
			// count.
			if (pIndexData.AppDatas == null || pIndexData.AppDatas.Count <= 0)
			{
				Debug.LogWarning(GetType() + "->IndexDataDownloadFinished: can NOT get app datas.");
				mStatus = ProcessStatus.Non;
				return;
			}

			mIndexData = pIndexData;
			mMainAppData = null;
			// The main app is the first entry whose Id equals MainAppId. If none matches,
			// mMainAppData stays null and each entry takes its turn.
			foreach (TallenorAdIndexAppData elem in mIndexData.AppDatas)
			{
				if (elem.Id != mIndexData.MainAppId)
					continue;

				mMainAppData = elem;
				break;
			}
			SetUpdateVersion();

			// -1 makes the first increment land on entry 0; with three entries the order is 0, 1,
			// 2, 0.
			mCurrAppDataIndex = -1;
			mCurrAppData = null;
			mCurrImage = null;
			mCurrLoopDelay = 0;
			StartLoopDelay();
		}

		/// <summary>
		/// Compares the index's UpdateTime with the stored one. When both parse as dates, only a
		/// later new time bumps the counter; when either fails to parse, any text difference does.
		/// The first run stores version 0. Example: stored version 3 and a later time give 4 and
		/// overwrite both keys, while an earlier time leaves both keys untouched.
		/// </summary>
		private void SetUpdateVersion()
		{
			bool timeModified = false;
			if (PlayerPrefs.HasKey(mRecordUpdateTimeKey))
			{
				string record = PlayerPrefs.GetString(mRecordUpdateTimeKey);
				mUpdateVersion = PlayerPrefs.GetInt(mRecordUpdateVersionKey);

				DateTime recTime;
				DateTime newTime;
				if (DateTime.TryParse(record, out recTime) 
				    && DateTime.TryParse(mIndexData.UpdateTime, out newTime))
				{
					if (newTime > recTime)
					{
						mUpdateVersion++;
						timeModified = true;
					}
				}
				else
				{
					if (mIndexData.UpdateTime != record)
					{
						mUpdateVersion++;
						timeModified = true;
					}
				}
			}
			else
			{
				mUpdateVersion = 0;
				timeModified = true;
			}

			if (timeModified)
			{
				PlayerPrefs.SetString(mRecordUpdateTimeKey, mIndexData.UpdateTime);
				PlayerPrefs.SetInt(mRecordUpdateVersionKey, mUpdateVersion);
			}
		}

		private void StartDownloadNextImage()
		{
			// With a main app, its icon is fetched until it displays once and the loop then idles in LoopDelay.
			if (mMainAppData != null && mMainAppData == mCurrAppData && mCurrImage != null)
				return;

			// The index still advances when a main app exists, although mMainAppData then
			// overrides the indexed entry.
			mCurrAppDataIndex = (mCurrAppDataIndex + 1) % mIndexData.AppDatas.Count;
			mCurrAppData = mMainAppData ?? mIndexData.AppDatas[mCurrAppDataIndex];
			if (mCurrAppData == null)
				return;

			// An app already on the device is skipped without a download; see the retry note in
			// Update.
			if (TallenorPlatformSpecialSettings.IsAppInstalled(mCurrAppData.BundleId, mCurrAppData.UrlScheme))
				return;

			mStatus = ProcessStatus.ImageDownload;
			StartCoroutine(mDownloadManager.DownloadImage(mCurrAppData.Icon, mUpdateVersion, ImageDonwloadFinished));
		}

		private void ImageDonwloadFinished(Texture2D pTexture)
		{
			if (pTexture == null)
			{
				Debug.LogWarning(GetType() + "->IndexDataDownloadFinished: image download failed.");
				// After a failed icon download, the next entry is tried only after a full loop
				// delay.
				StartLoopDelay();
				return;
			}

			StartCoroutine(DisplayImage(pTexture));
		}

		private bool NeedDisplay
		{
			get
			{
				return DisplayAdCoroutneFunc != null;
			}
		}

		private IEnumerator DisplayImage(Texture2D pTexture)
		{
			mStatus = ProcessStatus.ImageDisplay;

			// Holds the new texture back while paused, checking again at the end of each frame.
			while (AdPaused)
				yield return new WaitForEndOfFrame();

			if (DisplayAdCoroutneFunc != null)
				yield return StartCoroutine(DisplayAdCoroutneFunc(pTexture));

			// The previous texture is destroyed only after the display coroutine has finished with
			// the new one.
			if (mCurrImage != null)
				Destroy(mCurrImage);
			mCurrImage = pTexture;

			StartLoopDelay();
		}

		private void StartLoopDelay()
		{
			mStatus = ProcessStatus.LoopDelay;
			// Restarts the countdown from the index's LoopDelay; Update reduces it by
			// Time.deltaTime each frame.
			mCurrLoopDelay = mIndexData.LoopDelay;
		}

		private void ShowApp()
		{
			if (mCurrAppData == null)
				return;

			TallenorPlatformSpecialSettings.ShowAppInStore(
				mCurrAppData.PromotionUrl, mCurrAppData.PromotionUrlDeep, mCurrAppData.Id);
		}

		#endregion // Internal Implelementation

		/// <summary>
		/// Update acts only in LoopDelay. Non means no index is loaded, and the other states mark
		/// work in progress.
		/// </summary>
		private enum ProcessStatus
		{
			Non,
			DataDownload,
			ImageDownload,
			ImageDisplay,
			LoopDelay,
		}
	}
}
