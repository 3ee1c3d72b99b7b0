using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each request runs in its own coroutine on this component. Disabling or destroying it stops
/// pending downloads without running their callbacks.
/// </summary>
public class Downloader : MonoBehaviour {

    /// <summary>
    /// Ids are shared across all Downloader instances and start at 1. GetDownloadInfo returns null
    /// for an id that is not active.
    /// </summary>
    static int m_NextDownloadInfoId = 1;

    [System.Serializable]
    public class DownloadInfo {
        public int m_Id;
        public WWW m_WWW;

        public string m_Url;
        public int m_Version;

        public float m_StartTime;
        public float m_EndTime;

        public int m_StartFrame;
        public int m_EndFrame;

        public OnDownloadedCB m_OnDownloadedCB;
        public object m_Context;

        public DownloadInfo() {
            m_Id = m_NextDownloadInfoId++;
        }
    }

    private List<DownloadInfo> m_DownloadInfoList = new List<DownloadInfo>();

    public delegate void OnDownloadedCB(DownloadInfo info);

    public int numActiveDownloads { get { return m_DownloadInfoList.Count; } }

    private DownloadInfo Find(int id) {
        return m_DownloadInfoList.Find(info => info.m_Id == id);
    }

    private DownloadInfo Find(string url) {
        return m_DownloadInfoList.Find(info => info.m_Url == url);
    }

    public float GetProgress(int id) {
        DownloadInfo info = Find(id);
        if (info == null) {
            // -1 means the id is unknown, either never issued or already finished.
            return -1.0f;
        }
        return info.m_WWW.progress;
    }

    private IEnumerator DownloadCR(DownloadInfo info) {

        Dev.Log("Downloader: Starting download from " + info.m_Url);

        // Registered only while in flight. The entry is removed before the callback, so the
        // callback cannot look its own download up by id or url.
        m_DownloadInfoList.Add(info);

        while (!info.m_WWW.isDone) {
            // Completion is polled once a second, so callbacks can arrive up to a second after the
            // request finishes.
            yield return new WaitForSeconds(1.0f);
            Dev.Log("Downloader: Progress = " + info.m_WWW.progress);
        }

        info.m_EndTime = Time.time;
        info.m_EndFrame = Time.frameCount;

        Dev.Assert(m_DownloadInfoList.Contains(info));
        m_DownloadInfoList.Remove(info);

        if (info.m_WWW.error != null) {
            Dev.LogError(info.m_WWW.error);
        }

        if (info.m_OnDownloadedCB != null) {
            info.m_OnDownloadedCB(info);
        }
    }

    // Method will automatically UNCACHE weboject and redownload from the external URL based on version.
    public int BeginAssetBundleDownload(string url, int version) {
        return BeginAssetBundleDownload(url, version, null, null);
    }

    public int BeginAssetBundleDownload(string url, int version, object context) {
        return BeginAssetBundleDownload(url, version, context, null);
    }

    public int BeginAssetBundleDownload(string url, int version, OnDownloadedCB callback) {
        return BeginAssetBundleDownload(url, version, null, callback);
    }

    public int BeginAssetBundleDownload(string url, int version, object context, OnDownloadedCB callback)
    {
        // Create/start the download with parameters
        DownloadInfo info = new DownloadInfo();
        info.m_Context = context;
        info.m_OnDownloadedCB = callback;
        info.m_StartTime = Time.time;
        info.m_StartFrame = Time.frameCount;
        info.m_Url = url;
        info.m_Version = version;
        // Served from Unity's cache when that url and version are already stored. A different
        // version fetches it again.
        info.m_WWW = WWW.LoadFromCacheOrDownload(url, version);

        // Start and wait
        StartCoroutine(DownloadCR(info));

        // Hack - returning Id instead of DownloadInfo
        //  to avoid exposing DownloadInfo type to all classes.
        Dev.Log("Downloader: Version requested is " + version);

        return info.m_Id;
    }

    /// <summary>
    /// Begins a download of a web object.
    /// </summary>
    /// <param name="url">
    /// A <see cref="System.String"/>
    /// Url of web object to download
    /// </param>
    /// <returns>OUT: Id of download object
    /// Id of DownloadInfo
    /// </returns>
    public int BeginDownload(string url) {
        return BeginDownload(url, null, null);
    }

    public int BeginDownload(string url, object context) {
        return BeginDownload(url, context, null);
    }

    public int BeginDownload(string url, OnDownloadedCB callback) {
        return BeginDownload(url, null, callback);
    }

    public int BeginDownload(string url, object context, OnDownloadedCB callback)
    {
        // Create and start with parameters (optional callback)
        DownloadInfo info = new DownloadInfo();
        info.m_Context = context;
        // Duplicate urls are allowed. Find by url returns the first one still active.
        info.m_OnDownloadedCB = callback;
        info.m_StartTime = Time.time;
        info.m_StartFrame = Time.frameCount;
        info.m_Url = url;
        info.m_WWW = new WWW(url);

        // Start and wait
        StartCoroutine(DownloadCR(info));

        // Hack - returning Id instead of DownloadInfo
        //  to avoid exposing DownloadInfo type to all classes.
        return info.m_Id;
    }

    public bool IsUrlDownloading(string url) 
    {
        int count = m_DownloadInfoList.Count;
        for (int i = 0; i < count; ++i)
        {
            DownloadInfo info = m_DownloadInfoList[i];
            if (info.m_Url == url)
            {
                return true;
            }
        }
        return false;
    }


    // DownloadInfo returned is the actual object
    public DownloadInfo GetDownloadInfo(string url) {
        return Find(url);
    }

    // DownloadInfo returned is the actual object
    public DownloadInfo GetDownloadInfo(int id) {
        return Find(id);
    }
}
