// Stand-in for the XNA Framework 3.1: ModelMesh, a mesh of a Model (name, parent bone, vertex buffer,
// parts, effects, bounding sphere). Draw draws nothing.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelMesh
    {
        private string name;
        private ModelBone parentBone;
        private VertexBuffer vertexBuffer;
        private ModelMeshPartCollection meshParts;
        private ModelEffectCollection effects;
        private BoundingSphere boundingSphere;

        internal ModelMesh(string name, ModelBone parentBone, VertexBuffer vertexBuffer, IList<ModelMeshPart> meshParts, IList<Effect> effects, BoundingSphere boundingSphere)
        {
            this.name = name;
            this.parentBone = parentBone;
            this.vertexBuffer = vertexBuffer;
            this.meshParts = new ModelMeshPartCollection(meshParts);
            this.effects = new ModelEffectCollection(effects);
            this.boundingSphere = boundingSphere;
        }

        public string Name
        {
            get { return name; }
        }

        public ModelBone ParentBone
        {
            get { return parentBone; }
        }

        public VertexBuffer VertexBuffer
        {
            get { return vertexBuffer; }
        }

        public ModelMeshPartCollection MeshParts
        {
            get { return meshParts; }
        }

        public ModelEffectCollection Effects
        {
            get { return effects; }
        }

        /// <summary>
        /// Sphere around the mesh's vertices, in the space of its parent bone.
        /// </summary>
        public BoundingSphere BoundingSphere
        {
            get { return boundingSphere; }
        }

        /// <summary>
        /// The stand-in has no 3D renderer, so this draws nothing.
        /// </summary>
        public void Draw()
        {
        }
    }
}
