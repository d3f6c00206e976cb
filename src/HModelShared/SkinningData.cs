using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace HModelShared
{
    /// <summary>
    /// What an animated model needs to be played: its clips by name and its skeleton.
    /// </summary>
    public class SkinningData
    {
        #region Members
        Dictionary<string, AnimationClip> animationClips;
        List<Matrix> bindPose;
        List<Matrix> inverseBindPose;
        List<int> skeletonHierarchy;
        #endregion

        #region Properties
        /// <summary>
        /// The animation clips, keyed by name ("Take 001", "Moving", ...).
        /// </summary>
        public Dictionary<string, AnimationClip> AnimationClips
        {
            get { return animationClips; }
        }

        /// <summary>
        /// Each bone's transform relative to its parent in the rest pose.
        /// </summary>
        public List<Matrix> BindPose
        {
            get { return bindPose; }
        }

        /// <summary>
        /// For each bone, the inverse of its rest-pose transform relative to the model, which takes
        /// a vertex from model space into the bone's space.
        /// </summary>
        public List<Matrix> InverseBindPose
        {
            get { return inverseBindPose; }
        }

        /// <summary>
        /// For each bone, the index of its parent bone, or -1 for a root. Parents come before
        /// their children.
        /// </summary>
        public List<int> SkeletonHierarchy
        {
            get { return skeletonHierarchy; }
        }
        #endregion

        #region Constructor
        public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose, List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            this.animationClips = animationClips;
            this.bindPose = bindPose;
            this.inverseBindPose = inverseBindPose;
            this.skeletonHierarchy = skeletonHierarchy;
        }
        #endregion
    }
}
