// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public enum FullScreenMovieScalingMode { AspectFit = 1 }

    /// <summary>Device features: a movie is recorded, not shown.</summary>
    public sealed class Handheld
    {
        /// <summary>Host side: the movies the game asked to play.</summary>
        public static readonly List<string> PlayedMovies = new List<string>();

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            PlayedMovies.Add(path);
            return true;
        }

        internal static void ResetHost() { PlayedMovies.Clear(); }
    }
}
