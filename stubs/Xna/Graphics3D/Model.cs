// Stand-in for the XNA Framework 3.1: Model, a set of bones and meshes with a Tag.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class Model
    {
        private ModelBoneCollection bones;
        private ModelMeshCollection meshes;
        private object tag;

        internal Model(IList<ModelBone> bones, IList<ModelMesh> meshes, object tag)
        {
            this.bones = new ModelBoneCollection(bones);
            this.meshes = new ModelMeshCollection(meshes);
            this.tag = tag;
        }

        public ModelBoneCollection Bones
        {
            get { return bones; }
        }

        public ModelMeshCollection Meshes
        {
            get { return meshes; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Fills the array with each bone's transform relative to the model (the bone's own transform
        /// times its parents'). Parents come before their children.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            if (destinationBoneTransforms == null)
            {
                throw new ArgumentNullException("destinationBoneTransforms");
            }
            if (destinationBoneTransforms.Length < bones.Count)
            {
                throw new ArgumentOutOfRangeException("destinationBoneTransforms");
            }

            for (int i = 0; i < bones.Count; i++)
            {
                ModelBone bone = bones[i];
                if (bone.Parent == null)
                {
                    destinationBoneTransforms[i] = bone.Transform;
                }
                else
                {
                    destinationBoneTransforms[i] = bone.Transform * destinationBoneTransforms[bone.Parent.Index];
                }
            }
        }
    }
}
