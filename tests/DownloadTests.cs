/*
 * Drives DownloadManager in a scene that has a Downloader attached. Files come from disk and
 * bodies from a local HttpListener. The tests check how downloads move from pending to completed,
 * how errors are reported and how cached asset bundles are reused. Serve starts one listener on a
 * background thread and counts the requests it answers, which lets a test tell a network fetch
 * from a cache hit. Dispose closes that listener, and closing it ends the thread.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class DownloadTests : World
{
    DownloadManager m_Manager;
    HttpListener m_Server;
    /// <summary>
    /// Requests answered so far. The server thread increments it with Interlocked, and the test
    /// thread reads it after RunUntil returns.
    /// </summary>
    int m_Requests;

    public DownloadTests()
    {
        // The manager reaches its Downloader through the m_Downloader field set here. One
        // Engine.Frame then runs before any test calls StartDownload.
        Engine.BuildScene(() =>
        {
            GameObject go = new GameObject("Downloads");
            m_Manager = go.AddComponent<DownloadManager>();
            m_Manager.m_Downloader = go.AddComponent<Downloader>();
        });
        Engine.Frame();
    }

    public override void Dispose()
    {
        // Only Serve sets m_Server, so in tests that never serve it stays null.
        if (m_Server != null)
        {
            m_Server.Close();
        }
        base.Dispose();
    }

    string Serve(byte[] body)
    {
        // Binding to port 0 lets the system pick a free port. The probe is stopped at once so
        // HttpListener can take that same port on the loopback address.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string prefix = "http://127.0.0.1:" + port + "/";
        m_Server = new HttpListener();
        m_Server.Prefixes.Add(prefix);
        m_Server.Start();
        new Thread(() =>
        {
            // Every request gets the same body, whatever its path. Close makes GetContext throw,
            // and the catch returns, so the thread ends when Dispose closes the listener.
            while (m_Server.IsListening)
            {
                HttpListenerContext context;
                try { context = m_Server.GetContext(); } catch { return; }
                Interlocked.Increment(ref m_Requests);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        // Only the prefix matters to the listener; the file name just gives the URL a path.
        return prefix + "bundle.unity3d";
    }

    [Fact]
    public void FileAndHttpDownloadsCompleteAndMoveToCompleted()
    {
        string file = Path.Combine(m_Folder, "data.txt");
        File.WriteAllText(file, "hello");
        string url = Serve(new byte[] { 1, 2, 3 });

        Download fromFile = m_Manager.StartDownload("file://" + file);
        Download fromServer = m_Manager.StartDownload(url);
        Assert.Equal(2, m_Manager.numPendingDownloads);
        Assert.Same(fromFile, m_Manager.FindPendingDownload("file://" + file));

        // Waiting for two completions shows both downloads finished. The request count of 1 at the
        // end shows the file URL never reached the server.
        RunUntil(() => m_Manager.numCompletedDownloads == 2);
        Assert.Equal(0, m_Manager.numPendingDownloads);
        Assert.Same(fromServer, m_Manager.FindCompletedDownload(url));
        Assert.Equal(1f, fromFile.progress);
        Assert.Equal(1f, fromServer.progress);
        Assert.Equal(1, m_Requests);
    }

    [Fact]
    public void MissingFileCompletesWithAnError()
    {
        string url = "file://" + Path.Combine(m_Folder, "missing.txt");
        string error = null;
        Download download = m_Manager.StartDownload(url);
        // The handler is attached after StartDownload, which works because the download only
        // completes while RunUntil is running.
        download.onDownloadCompleted += info => error = info.m_WWW.error;
        RunUntil(() => m_Manager.numCompletedDownloads == 1);
        Assert.NotNull(error);
        Assert.Same(download, m_Manager.FindCompletedDownload(url));
    }

    [Fact]
    public void AssetBundleOfTheSameVersionComesFromTheCache()
    {
        string url = Serve(new byte[] { 9, 9 });
        AssetBundleDownload first = m_Manager.StartAssetBundleDownload(url, 3);
        RunUntil(() => m_Manager.numCompletedDownloads == 1);
        Assert.NotNull(first.assetBundle);
        Assert.Equal(3, first.version);

        // Same URL and version 3: the request count staying at 1 shows this bundle came from the
        // cache. Asking for version 4 of the same URL costs a second request.
        AssetBundleDownload again = m_Manager.StartAssetBundleDownload(url, 3);
        RunUntil(() => m_Manager.numCompletedDownloads == 2);
        Assert.NotNull(again.assetBundle);
        Assert.Equal(1, m_Requests);

        AssetBundleDownload newer = m_Manager.StartAssetBundleDownload(url, 4);
        RunUntil(() => m_Manager.numCompletedDownloads == 3);
        Assert.Equal(2, m_Requests);
        newer.Unload(false);
        Assert.Null(newer.assetBundle);
    }
}
