// Stand-in for the Unity engine: Resources.Load of text assets from the Resources folder beside
// the running assembly (.txt and .bytes files).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

        public byte[] bytes { get { return m_Bytes; } }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Any type that a TextAsset cannot be assigned to gives null here, while Unity also
            // loads textures, prefabs and other asset kinds.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (string extension in new string[] { ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            return null;
        }
    }
}
