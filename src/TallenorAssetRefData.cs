/*
 * Base class for downloaded asset data. It normalizes a file URL, starts the download lazily and
 * tracks download and cleanup state. Reading DownloadProgress while neither downloaded nor
 * downloading starts the Download coroutine on TallenorDressController.SharedController. On
 * success, ObtainDatasFromWWW, overridden down the hierarchy, marks the data downloaded.
 * CleanAllUnusedDatas runs the subclass cleanup and, when nothing is in use, resets the object to
 * not downloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.DressOrganization;

public class TallenorAssetRefData
{
    protected string mUrl;
    protected int mVersion;

    private WWW mWWW;
    private bool mIsDownloaded;

    protected TallenorAssetRefData(string pUrl, int pVersion)
    {
        mUrl = pUrl;
		if (mUrl.Contains("file:/Users"))
		{
			mUrl = mUrl.Replace("file:/Users", "file:///Users");
		}
        else if (mUrl.Contains("file:/var"))
        {
            mUrl = mUrl.Replace("file:/var", "file:///var");
        }
		else if (mUrl.StartsWith("file:/") && !mUrl.StartsWith("file://") && !mUrl.StartsWith("file:///"))
		{
			mUrl = mUrl.Replace("file:/", "file:///");
		}
        mVersion = pVersion;

        mWWW = null;
        mIsDownloaded = false;
    }

    public bool IsDownloading
    {
        get
        {
            return (mWWW != null);
        }
    }

    public bool IsDownloaded
    {
        get
        {
            // Because this reads DownloadProgress, checking IsDownloaded can itself start a
            // download.
            return (DownloadProgress >= 1.0f);
        }
    }

    public bool IsCleaned
    {
        get
        {
            return (CanCleaned && IsDownloaded);
        }
    }

    public float DownloadProgress
    {
        get
        {
            if (mIsDownloaded)
            {
                return 1.0f;
            }
            else if (mWWW != null)
            {
                // Capped at 0.99 so progress reads 1 only after ObtainDatasFromWWW has set
                // mIsDownloaded.
                return Mathf.Clamp(mWWW.progress, 0.0f, 0.99f);
            }
            else
            {
                TallenorDressController.SharedController.StartCoroutine(Download());
                return 0.0f;
            }
        }
    }

    private IEnumerator Download()
    {
        // A negative version skips the cache and uses a plain WWW request; otherwise the version
        // is passed to the cache lookup.
        mWWW = (mVersion >= 0) ? WWW.LoadFromCacheOrDownload(mUrl, mVersion) : new WWW(mUrl);

        yield return mWWW;

        if (mWWW.error == null)
        {
            ObtainDatasFromWWW(mWWW);
        }
        else
        {
            Debug.LogWarning("WWW download: url[" + mUrl + "] ver[" + mVersion + "]: err[" + mWWW.error + "].");
        }
        // mWWW is cleared on failure too, and mIsDownloaded stays false, so the next
        // DownloadProgress read retries the download.
        mWWW = null;
    }

    protected virtual void ObtainDatasFromWWW(WWW pWWW)
    {
        mIsDownloaded = true;
    }

    /// <summary>
    /// Returns true only when the data was downloaded, no download is running, and nothing is still
    /// in use after cleanup; the next progress read then downloads again.
    /// </summary>
    public bool CleanAllUnusedDatas()
    {
        if (!CanCleaned)
        {
            return false;
        }

        CleanUnusedDatas();

        if (!HasUsingDatas)
        {
            mIsDownloaded = false;
            return true;
        }

        return false;
    }

    // === for inherit ==========================
    private bool CanCleaned
    {
        get
        {
            return (mIsDownloaded && (mWWW == null));
        }
    }

    protected virtual bool HasUsingDatas
    {
        get
        {
            return false;
        }
    }

    protected virtual void CleanUnusedDatas()
    {
    }
}
