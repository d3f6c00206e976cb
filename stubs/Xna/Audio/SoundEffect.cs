// Stand-in for the XNA Framework 3.1: SoundEffect, SoundEffectInstance and SoundState. Silent: no sound
// is played, but each instance keeps the state it is put in.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public enum SoundState
    {
        Playing,
        Paused,
        Stopped
    }

    public sealed class SoundEffect : IDisposable
    {
        private readonly string name;

        /// <summary>Made by the content loader from a .wav asset.</summary>
        internal SoundEffect(string name) { this.name = name; }

        public bool IsDisposed { get; private set; }

        /// <summary>Fire and forget; silent here.</summary>
        public bool Play() { return true; }

        public SoundEffectInstance CreateInstance() { return new SoundEffectInstance(); }

        public void Dispose() { IsDisposed = true; }
    }

    public sealed class SoundEffectInstance : IDisposable
    {
        internal SoundEffectInstance() { State = SoundState.Stopped; }

        public SoundState State { get; private set; }
        public bool IsDisposed { get; private set; }

        public void Play() { State = SoundState.Playing; }
        public void Stop() { State = SoundState.Stopped; }

        public void Dispose() { State = SoundState.Stopped; IsDisposed = true; }
    }
}
