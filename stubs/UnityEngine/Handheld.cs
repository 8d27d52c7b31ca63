// Stand-in for Unity engine: only the members this game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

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
