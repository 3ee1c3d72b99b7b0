/*
 * Tracks one plain download through Downloader. Start begins the request and caches its id and
 * live DownloadInfo, progress reads from that info, and Downloader's callback is forwarded to
 * onDownloadCompleted subscribers. Subclasses override Start and the callback to change how the
 * request is made and what is kept on completion.
 */
using System;

[Serializable]
public class Download {
    
    public delegate void OnDownloadCompleted(Downloader.DownloadInfo info);
	public event OnDownloadCompleted onDownloadCompleted;

    protected int m_Id;
    protected string m_Url;
    protected string m_FileName;
    protected Downloader m_Downloader;
    protected Downloader.DownloadInfo m_DownloadInfo;

    public Download(string url, Downloader downloader) {
        m_Url = url;

        // extract filename from url
        int index = url.LastIndexOf('/') + 1;
        m_FileName = url.Substring(index);

        m_Downloader = downloader;
    }

    public int id { get { return m_Id; } }
    public string url { get { return m_Url; } }

    public float progress {
        get {
            // Before Start there is no info, so progress reads 0.
            if (m_DownloadInfo != null && m_DownloadInfo.m_WWW != null) {
                return m_DownloadInfo.m_WWW.progress;
            }
            return 0.0f;
        }
    }

    public virtual void Start() {
        m_Id = m_Downloader.BeginDownload(m_Url, this.OnDownloadedCB );
        m_DownloadInfo = m_Downloader.GetDownloadInfo(m_Id);
        Dev.Assert(m_DownloadInfo);
    }

    protected virtual void OnDownloadedCB(Downloader.DownloadInfo info) {
        // The null check covers downloads that have no subscribers.
        if (onDownloadCompleted != null) {
            onDownloadCompleted(info);
        }
    }
}
