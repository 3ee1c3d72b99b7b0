/*
 * Holds the UI's fixed colours as static readonly fields, so each is built once and shared.
 * Components run from zero to one, not zero to 255.
 */
using UnityEngine;

namespace Dravevia {
    /// <summary>
    /// The named colours of the UI.
    /// </summary>
    public static class UIColours {
        public static readonly Color YELLOW = new Color(1f, 0.82f, 0.1f);
        public static readonly Color BROWN = new Color(0.36f, 0.22f, 0.1f);
        public static readonly Color COLLECTION_BROWN = new Color(0.45f, 0.3f, 0.15f);
        public static readonly Color COLLECTION_GREEN = new Color(0.55f, 0.8f, 0.25f);
        public static readonly Color SHARE_COLLECTION_YELLOW = new Color(1f, 0.88f, 0.3f);
    }
}
