using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps its own pending and completed lists and the counts of each. Downloads move to completed on
/// finish, with or without an error.
/// </summary>
public class DownloadManager : MonoBehaviour {
    
    public Downloader m_Downloader;  // typically desire a single instance

    protected int m_NumPendingDownloads;
    protected int m_NumCompletedDownloads;

    protected List<Download> m_PendingDownloads = new List<Download>();
    protected List<Download> m_CompletedDownloads = new List<Download>();

    public int numPendingDownloads { get { return m_NumPendingDownloads; } }
    public int numCompletedDownloads { get { return m_NumCompletedDownloads; } }

    protected virtual void Start() {
    }

    protected virtual void OnDestroy() {
    }

    /// <summary>
    /// Staring Downloading of an asset.  Most typical way to start assetbundle dowload.  The manager manages
    /// all downloads for us, and let's us check for completed events after update.
    /// </summary>
    /// <param name="url"></param>
    /// <returns>handle to the download</returns>
    public Download StartDownload(string url) {

        Download download = new Download(url, m_Downloader);

        // The handler is attached before Start, so a completion arriving at any later point is
        // still recorded.
        download.onDownloadCompleted += delegate(Downloader.DownloadInfo info) {
            Dev.Log("DownloadManager.StartDownload.onDownloadCompleted: " + info.m_Url);
            OnCompletion(download, info);
        };

        StartDownload(download);

        return download;
    }

    public AssetBundleDownload StartAssetBundleDownload(string url, int version) {

        AssetBundleDownload download = new AssetBundleDownload(url, version, m_Downloader);

        download.onDownloadCompleted += delegate(Downloader.DownloadInfo info) {
            Dev.Log("DownloadManager.StartAssetBundleDownload.onDownloadCompleted: " + info.m_Url);
            OnCompletion(download, info);
        };

        StartDownload(download);

        return download;
    }

    // Method used to lookup presence of Downloads based on URL as key.
    //  Subclasses can overide to provide alternative mechanism to locate Downloads (either pending or completed)
    //   for instance, to lookup based on AssetBundle Name.
    public virtual Download FindPendingDownload(string url) {
        return m_PendingDownloads.Find(d => d.url == url);
    }

    public virtual Download FindCompletedDownload(string url) {
        return m_CompletedDownloads.Find(d => d.url == url);
    }

    protected void StartDownload(Download download)
    {
        // Start runs before the add, so the download is already registered with the downloader
        // when it is counted.
        download.Start();
        m_PendingDownloads.Add(download);
        m_NumPendingDownloads = m_PendingDownloads.Count;
    }

    /// <summary>
    /// Both branches store the download in completed, so failed downloads also count as completed.
    /// </summary>
    protected void OnCompletion(Download download, Downloader.DownloadInfo info) {
        m_PendingDownloads.Remove(download);
        if (info.m_WWW.error != null) {
            m_CompletedDownloads.Add(download);
        }
        else {
            m_CompletedDownloads.Add(download);
        }
        m_NumPendingDownloads = m_PendingDownloads.Count;
        m_NumCompletedDownloads = m_CompletedDownloads.Count;
    }
}
