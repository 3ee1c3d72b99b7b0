// Stand-in for the Unity engine: full-screen movies of a handheld device. Nothing is shown; each
// movie asked for is printed and kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0
    }

    public static class Handheld
    {
        /// <summary>
        /// Each movie played, as "path controlMode scalingMode", oldest first.
        /// </summary>
        public static readonly List<string> movies = new List<string>();

        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            string movie = path + " " + controlMode + " " + scalingMode;
            Console.WriteLine("Handheld.PlayFullScreenMovie " + movie);
            movies.Add(movie);
        }
    }
}
