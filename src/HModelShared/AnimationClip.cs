using System;
using System.Collections.Generic;

namespace HModelShared
{
    /// <summary>
    /// One named animation of a model: its length and its keyframes, sorted by time.
    /// </summary>
    public class AnimationClip
    {
        #region Members
        TimeSpan duration;
        List<Keyframe> keyframes;
        #endregion

        #region Properties
        /// <summary>
        /// Total length of the clip.
        /// </summary>
        public TimeSpan Duration
        {
            get { return duration; }
        }

        /// <summary>
        /// Every keyframe of every bone, sorted by time.
        /// </summary>
        public List<Keyframe> Keyframes
        {
            get { return keyframes; }
        }
        #endregion

        #region Constructor
        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            this.duration = duration;
            this.keyframes = keyframes;
        }
        #endregion
    }
}
