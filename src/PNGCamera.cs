using System.Collections;
using UnityEngine;

/// <summary>
/// A camera that renders to its target texture and, when asked, saves the next render as a .png
/// file and keeps its bytes.
/// </summary>
public class PNGCamera : MonoBehaviour
{
    Texture2D m_Texture2D;
    string m_FullPath;
    bool m_Saving = false;
    byte[] m_ImageBytes;

    public byte[] imageBytes
    {
        get
        {
            return m_ImageBytes;
        }
    }

    void Start()
    {
        RenderTexture target = camera.targetTexture;
        m_Texture2D = new Texture2D(target.width, target.height, TextureFormat.ARGB32, false);
    }

    void OnDestroy()
    {
        Destroy(m_Texture2D);
    }

    /// <summary>
    /// The image is saved after the camera's next render.
    /// </summary>
    public void SavePNG(string path, string name)
    {
        m_FullPath = path + name;
        m_Saving = true;
    }

    public IEnumerator WaitUntilFinished()
    {
        while (m_Saving)
        {
            yield return null;
        }
    }

    void OnPostRender()
    {
        if (m_Saving && RenderTexture.active == camera.targetTexture)
        {
            RenderTexture target = RenderTexture.active;
            m_Texture2D.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0);
            m_Texture2D.Apply();

            Dev.Log("PNGCamera.SavePNG {0}", m_FullPath);
            Utils.SavePNG(m_Texture2D, m_FullPath);
            m_ImageBytes = m_Texture2D.EncodeToPNG();
            m_Saving = false;
        }
    }
}
