using System;

namespace Dravevia {
    public static class TextUtils {

        /// <summary>
        /// Splits text into its lines, whichever line ending it uses.
        /// </summary>
        public static string[] Lines(string text) {
            return text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
        }
    }
}
