using System;
using Microsoft.Xna.Framework;

namespace HModelShared
{
    /// <summary>
    /// The pose of one bone at one point in time of an animation clip.
    /// </summary>
    public class Keyframe
    {
        #region Members
        int bone;
        TimeSpan time;
        Matrix transform;
        #endregion

        #region Properties
        /// <summary>
        /// Index of the bone this keyframe moves.
        /// </summary>
        public int Bone
        {
            get { return bone; }
        }

        /// <summary>
        /// Time from the start of the clip.
        /// </summary>
        public TimeSpan Time
        {
            get { return time; }
        }

        /// <summary>
        /// The bone's transform relative to its parent bone.
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
        }
        #endregion

        #region Constructor
        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            this.bone = bone;
            this.time = time;
            this.transform = transform;
        }
        #endregion
    }
}
