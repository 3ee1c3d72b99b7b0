// Stand-in for the Unity engine: layers by name, Unity's built-in ones and the project's own
// from its tag manager settings (ProjectSettings/TagManager.txt beside the running assembly).
using System;
using System.IO;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;

        static string[] s_Names;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { LayerMask mask; mask.value = value; return mask; }

        public static int NameToLayer(string layerName)
        {
            if (s_Names == null)
            {
                s_Names = new string[32];
                s_Names[0] = "Default";
                s_Names[1] = "TransparentFX";
                s_Names[2] = "Ignore Raycast";
                s_Names[4] = "Water";
                string settings = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
                if (File.Exists(settings))
                {
                    foreach (string line in File.ReadAllLines(settings))
                    {
                        string[] fields = line.Split('\t');
                        int index;
                        if (fields.Length == 2 && int.TryParse(fields[0], out index))
                        {
                            s_Names[index] = fields[1];
                        }
                    }
                }
            }
            return Array.IndexOf(s_Names, layerName);
        }
    }
}
