// Stand-in for the Unity engine: WWW downloads for real in the background (HttpClient for http and
// https, the file system for file://), and LoadFromCacheOrDownload keeps a cache folder keyed by
// url and version. AssetBundle holds the downloaded bytes.
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        byte[] m_Bytes;

        internal AssetBundle(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        /// <summary>
        /// The flag is ignored and only the bytes are dropped, while Unity with true also destroys
        /// the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Bytes = null;
        }
    }

    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();

        string m_Url;
        string m_CacheFile;
        int m_StartFrame;
        volatile bool m_Finished;
        float m_Progress;
        string m_Error;
        byte[] m_Bytes;
        AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, null)
        {
        }

        WWW(string url, string cacheFile)
        {
            m_Url = url;
            m_CacheFile = cacheFile;
            m_StartFrame = Time.frameCount;
            Task.Run(Fetch);
        }

        /// <summary>
        /// The same url and version comes from the cache folder; another version downloads again
        /// and replaces it.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string folder = Path.Combine(Application.temporaryCachePath, "UnityCache");
            string key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url)));
            return new WWW(url, Path.Combine(folder, key + "." + version));
        }

        public string url { get { return m_Url; } }
        /// <summary>
        /// As in Unity, a request is never done in the frame that made it.
        /// </summary>
        public bool isDone { get { return m_Finished && Time.frameCount > m_StartFrame; } }
        public float progress { get { return isDone ? 1f : m_Progress; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone && m_Error == null ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && isDone && m_Error == null)
                {
                    m_AssetBundle = new AssetBundle(m_Bytes);
                }
                return m_AssetBundle;
            }
        }

        async Task Fetch()
        {
            try
            {
                if (m_CacheFile != null && File.Exists(m_CacheFile))
                {
                    m_Bytes = File.ReadAllBytes(m_CacheFile);
                }
                else if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    using (Stream stream = File.OpenRead(new Uri(m_Url).LocalPath))
                    {
                        m_Bytes = await Read(stream, stream.Length);
                    }
                }
                else
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(m_Url, HttpCompletionOption.ResponseHeadersRead))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                        else
                        {
                            using (Stream stream = await response.Content.ReadAsStreamAsync())
                            {
                                m_Bytes = await Read(stream, response.Content.Headers.ContentLength ?? 0);
                            }
                        }
                    }
                }
                if (m_Error == null && m_CacheFile != null && !File.Exists(m_CacheFile))
                {
                    string folder = Path.GetDirectoryName(m_CacheFile);
                    Directory.CreateDirectory(folder);
                    foreach (string old in Directory.GetFiles(folder, Path.GetFileNameWithoutExtension(m_CacheFile) + ".*"))
                    {
                        File.Delete(old);
                    }
                    File.WriteAllBytes(m_CacheFile, m_Bytes);
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Finished = true;
        }

        async Task<byte[]> Read(Stream stream, long length)
        {
            MemoryStream memory = new MemoryStream();
            byte[] buffer = new byte[16384];
            int read;
            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                memory.Write(buffer, 0, read);
                if (length > 0)
                {
                    m_Progress = Math.Min(1f, memory.Length / (float)length);
                }
            }
            return memory.ToArray();
        }
    }
}
