using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace HModelShared
{
    /// <summary>
    /// Reads the HModel stored in a model's Tag. The fields come in a fixed order: the diffuse map
    /// path and the animated flag, then, for an animated model only, the skeleton (bind pose,
    /// inverse bind pose and parent of each bone) and the animation clips with their keyframes.
    /// Times are in seconds.
    /// </summary>
    public class HModelReader : ContentTypeReader<HModel>
    {
        protected override HModel Read(ContentReader input, HModel existingInstance)
        {
            string diffuseMapFilePath = input.ReadString().Trim();
            bool bolIsAnimated = input.ReadBoolean();

            SkinningData skinningData = null;
            if (bolIsAnimated)
            {
                skinningData = ReadSkinningData(input);
            }

            return new HModel(diffuseMapFilePath, bolIsAnimated, skinningData);
        }

        #region Skinning data
        private static SkinningData ReadSkinningData(ContentReader input)
        {
            int boneCount = input.ReadInt32();
            if (boneCount <= 0)
            {
                throw new ContentLoadException("Error loading \"" + input.AssetName + "\": an animated HModel needs at least one bone.");
            }

            List<Matrix> bindPose = new List<Matrix>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                bindPose.Add(input.ReadMatrix());
            }

            List<Matrix> inverseBindPose = new List<Matrix>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                inverseBindPose.Add(input.ReadMatrix());
            }

            // The player works out each bone from its parent, so a parent must come before its
            // children.
            List<int> skeletonHierarchy = new List<int>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                int parent = input.ReadInt32();
                if (parent < -1 || parent >= i)
                {
                    throw new ContentLoadException("Error loading \"" + input.AssetName + "\": bone " + i + " has parent " + parent + "; parents must come first.");
                }
                skeletonHierarchy.Add(parent);
            }

            int clipCount = input.ReadInt32();
            Dictionary<string, AnimationClip> animationClips = new Dictionary<string, AnimationClip>();
            for (int i = 0; i < clipCount; i++)
            {
                string name = input.ReadString();
                TimeSpan duration = ReadTime(input);
                int keyframeCount = input.ReadInt32();

                List<Keyframe> keyframes = new List<Keyframe>(keyframeCount);
                for (int j = 0; j < keyframeCount; j++)
                {
                    int bone = input.ReadInt32();
                    if (bone < 0 || bone >= boneCount)
                    {
                        throw new ContentLoadException("Error loading \"" + input.AssetName + "\": clip " + name + " moves bone " + bone + ", which the skeleton does not have.");
                    }
                    TimeSpan time = ReadTime(input);
                    Matrix transform = input.ReadMatrix();
                    keyframes.Add(new Keyframe(bone, time, transform));
                }

                // The player walks the keyframes in time order; keyframes at the same time keep
                // the order they were written in.
                keyframes = keyframes.OrderBy(keyframe => keyframe.Time).ToList();
                animationClips.Add(name, new AnimationClip(duration, keyframes));
            }

            return new SkinningData(animationClips, bindPose, inverseBindPose, skeletonHierarchy);
        }

        /// <summary>
        /// Reads a time in seconds. Converted through ticks, because TimeSpan.FromSeconds rounds
        /// to whole milliseconds.
        /// </summary>
        private static TimeSpan ReadTime(ContentReader input)
        {
            float seconds = input.ReadSingle();
            return new TimeSpan((long)Math.Round((double)seconds * TimeSpan.TicksPerSecond));
        }
        #endregion
    }
}
