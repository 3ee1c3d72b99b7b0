using System.Collections.Generic;
using UnityEngine;

namespace Dravevia {
    /// <summary>
    /// The game's text strings, from the "strings" resource: one to a line, the key, a tab and the
    /// text as shown. Lines starting with "//" are comments.
    /// </summary>
    public static class TextHandler {

        static Dictionary<string, string> m_Strings = null;

        public static void Init() {
            m_Strings = new Dictionary<string, string>();

            TextAsset file = Resources.Load("strings", typeof(TextAsset)) as TextAsset;

            foreach(string line in TextUtils.Lines(file.text)) {
                int tab = line.IndexOf('\t');
                if(tab > 0 && !line.StartsWith("//")) {
                    m_Strings[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            ChallengeManager.SetUpChallengeHeadings();
        }

        /// <summary>
        /// A key with no string gives the key itself, so the gap shows on screen.
        /// </summary>
        public static string GetString(string key) {
            string s;
            if(m_Strings.TryGetValue(key, out s)) {
                return s;
            }
            return key;
        }
    }
}
