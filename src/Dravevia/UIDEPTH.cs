namespace Dravevia {
    /// <summary>
    /// Drawing depths of the UI layers, nearest first: M draws over N, and so on to W at the back.
    /// </summary>
    public static class UIDEPTH {
        public const float M = 1f;
        public const float N = 2f;
        public const float O = 3f;
        public const float P = 4f;
        public const float Q = 5f;
        public const float R = 6f;
        public const float S = 7f;
        public const float T = 8f;
        public const float U = 9f;
        public const float V = 10f;
        public const float W = 11f;
    }
}
