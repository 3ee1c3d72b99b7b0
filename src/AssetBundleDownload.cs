/*
 * Extends Download to fetch a versioned asset bundle through Downloader's cached path, and keeps
 * the loaded bundle until Unload releases it.
 */
using UnityEngine;

public class AssetBundleDownload : Download {

    protected int m_Version;
    protected AssetBundle m_AssetBundle;

    public AssetBundleDownload(string url, int version, Downloader downloader)
        : base(url, downloader) {
        this.m_Version = version;
    }

    public override void Start()
    {
        // Uses the versioned cache path instead of base Start's plain download. The returned id
        // then looks up the live DownloadInfo that progress reads.
        m_Id = m_Downloader.BeginAssetBundleDownload(m_Url, m_Version, this.OnDownloadedCB);
        m_DownloadInfo = m_Downloader.GetDownloadInfo(m_Id);
        Dev.Assert(m_DownloadInfo);
    }

    protected override void OnDownloadedCB(Downloader.DownloadInfo info) {
        // The bundle is stored before base raises onDownloadCompleted, so handlers can already
        // read assetBundle.
        m_AssetBundle = info.m_WWW.assetBundle;
        base.OnDownloadedCB(info);
    }

    public virtual void Unload(bool unloadAllLoadedObjects) {
        this.m_AssetBundle.Unload(unloadAllLoadedObjects);
        this.m_AssetBundle = null;
    }

    public int version { get { return m_Version; } }
    
    public AssetBundle assetBundle { get { return m_AssetBundle; } }
}
