// Stand-in for the XNA Framework 3.1: ModelMeshPart, a part of a mesh (only its vertex stride).
namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelMeshPart
    {
        private int vertexStride;

        internal ModelMeshPart(int vertexStride)
        {
            this.vertexStride = vertexStride;
        }

        /// <summary>
        /// Size of one vertex in bytes.
        /// </summary>
        public int VertexStride
        {
            get { return vertexStride; }
        }
    }
}
