// Stand-in for the XNA Framework 3.1: Song, MediaPlayer, MediaQueue and MediaState. Silent: nothing is
// heard, but the player keeps its state and the song it was given.
using System;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused
    }

    public sealed class Song : IDisposable
    {
        private readonly string name;

        /// <summary>Made by the content loader from a .wav asset.</summary>
        internal Song(string name) { this.name = name; }

        public bool IsDisposed { get; private set; }

        public void Dispose() { IsDisposed = true; }
    }

    public sealed class MediaQueue
    {
        internal MediaQueue() { }

        /// <summary>The song last given to MediaPlayer.Play.</summary>
        public Song ActiveSong { get; internal set; }
    }

    public static class MediaPlayer
    {
        private static readonly MediaQueue queue = new MediaQueue();

        public static MediaState State { get; private set; }
        public static bool IsRepeating { get; set; }
        public static MediaQueue Queue { get { return queue; } }

        public static void Play(Song song)
        {
            if (song == null) throw new ArgumentNullException("song");
            queue.ActiveSong = song;
            State = MediaState.Playing;
        }

        public static void Stop() { State = MediaState.Stopped; }
    }
}
