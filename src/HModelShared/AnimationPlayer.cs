using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace HModelShared
{
    /// <summary>
    /// Plays the animation clips of one animated model instance. Each update advances the clip
    /// time, poses the bones from the keyframes passed so far, works out each bone's transform in
    /// the world through the skeleton, and from that the skin transforms that the effect's Bones
    /// parameter takes. Several objects can share a model, so each one needs its own player.
    /// </summary>
    public class AnimationPlayer
    {
        #region Members
        SkinningData skinningData;

        AnimationClip currentClip;
        TimeSpan currentTime;
        int currentKeyframe;
        bool bolIsLooping = true;

        // Bone transforms relative to the parent bone, as posed by the keyframes.
        Matrix[] boneTransforms;
        // Bone transforms in the world, made from the bone transforms and the skeleton.
        Matrix[] worldTransforms;
        // Final transforms of the vertices: inverse bind pose followed by the world transform.
        Matrix[] skinTransforms;
        #endregion

        #region Properties
        /// <summary>
        /// How far into the current clip the player is.
        /// </summary>
        public TimeSpan CurrentTime
        {
            get { return currentTime; }
        }

        /// <summary>
        /// When true (the default) the clip starts over after its end; when false it stops on its
        /// last pose.
        /// </summary>
        public bool BolIsLooping
        {
            get { return bolIsLooping; }
            set { bolIsLooping = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Makes a player that holds the model in its bind pose until a clip is started.
        /// </summary>
        public AnimationPlayer(SkinningData skinningData)
        {
            if (skinningData == null)
            {
                throw new ArgumentNullException("skinningData", "This model is not animated, so it has no skinning data.");
            }

            this.skinningData = skinningData;

            int boneCount = skinningData.BindPose.Count;
            boneTransforms = new Matrix[boneCount];
            worldTransforms = new Matrix[boneCount];
            skinTransforms = new Matrix[boneCount];

            skinningData.BindPose.CopyTo(boneTransforms, 0);
            UpdateWorldTransforms(Matrix.Identity);
            UpdateSkinTransforms();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Switches to a clip. It starts from its beginning or, when bolKeepCurrentTime is true, at
        /// the time the previous clip had reached (wrapped or held as BolIsLooping says), so that
        /// changing between clips of the same motion does not jump back to the first frame.
        /// </summary>
        public void StartClip(AnimationClip clip, bool bolKeepCurrentTime)
        {
            if (clip == null)
            {
                throw new ArgumentNullException("clip");
            }

            TimeSpan startTime = bolKeepCurrentTime ? currentTime : TimeSpan.Zero;

            currentClip = clip;
            currentTime = TimeSpan.Zero;
            currentKeyframe = 0;

            // The bones start from the bind pose, then the clip's first keyframes pose them.
            skinningData.BindPose.CopyTo(boneTransforms, 0);
            ApplyKeyframes();

            if (startTime > TimeSpan.Zero)
            {
                UpdateBoneTransforms(startTime, false);
            }
        }

        /// <summary>
        /// Advances the animation (or, when relativeToCurrentTime is false, moves it to the given
        /// time) and works out the world and skin transforms, with rootTransform placing the root
        /// bones.
        /// </summary>
        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform)
        {
            UpdateBoneTransforms(time, relativeToCurrentTime);
            UpdateWorldTransforms(rootTransform);
            UpdateSkinTransforms();
        }

        /// <summary>
        /// One transform per bone, for the effect's Bones parameter. The array belongs to the
        /// player and changes on the next update.
        /// </summary>
        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Moves the clip time and poses the bones from the keyframes up to that time. Keyframes
        /// hold until the next one for the same bone.
        /// </summary>
        private void UpdateBoneTransforms(TimeSpan time, bool relativeToCurrentTime)
        {
            // Without a clip the bones keep their pose.
            if (currentClip == null)
            {
                return;
            }

            if (relativeToCurrentTime)
            {
                time += currentTime;
            }

            TimeSpan duration = currentClip.Duration;
            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
            }
            if (time >= duration)
            {
                if (bolIsLooping && duration > TimeSpan.Zero)
                {
                    time = new TimeSpan(time.Ticks % duration.Ticks);
                }
                else
                {
                    time = duration;
                }
            }

            // Going back in time (the clip looped) replays the keyframes from the start.
            if (time < currentTime)
            {
                currentKeyframe = 0;
                skinningData.BindPose.CopyTo(boneTransforms, 0);
            }

            currentTime = time;
            ApplyKeyframes();
        }

        /// <summary>
        /// Applies every keyframe not yet applied whose time has been reached.
        /// </summary>
        private void ApplyKeyframes()
        {
            List<Keyframe> keyframes = currentClip.Keyframes;
            while (currentKeyframe < keyframes.Count)
            {
                Keyframe keyframe = keyframes[currentKeyframe];
                if (keyframe.Time > currentTime)
                {
                    break;
                }

                boneTransforms[keyframe.Bone] = keyframe.Transform;
                currentKeyframe++;
            }
        }

        /// <summary>
        /// Each bone's world transform is its own transform followed by its parent's world
        /// transform; root bones follow rootTransform instead.
        /// </summary>
        private void UpdateWorldTransforms(Matrix rootTransform)
        {
            List<int> skeletonHierarchy = skinningData.SkeletonHierarchy;
            for (int bone = 0; bone < worldTransforms.Length; bone++)
            {
                int parent = skeletonHierarchy[bone];
                if (parent < 0)
                {
                    worldTransforms[bone] = boneTransforms[bone] * rootTransform;
                }
                else
                {
                    worldTransforms[bone] = boneTransforms[bone] * worldTransforms[parent];
                }
            }
        }

        private void UpdateSkinTransforms()
        {
            List<Matrix> inverseBindPose = skinningData.InverseBindPose;
            for (int bone = 0; bone < skinTransforms.Length; bone++)
            {
                skinTransforms[bone] = inverseBindPose[bone] * worldTransforms[bone];
            }
        }
        #endregion
    }
}
