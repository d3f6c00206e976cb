// Stand-in for the XNA Framework 3.1: VertexBuffer, holding a mesh's vertex data as floats.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexBuffer
    {
        private float[] data;

        internal VertexBuffer(float[] data)
        {
            this.data = data;
        }

        public int SizeInBytes
        {
            get { return data.Length * sizeof(float); }
        }

        /// <summary>
        /// Copies the buffer into the array; the stand-in keeps its data as floats only.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            float[] destination = data as float[];
            if (destination == null)
            {
                throw new NotSupportedException("This vertex buffer can only be read as float.");
            }
            Array.Copy(this.data, destination, Math.Min(this.data.Length, destination.Length));
        }
    }
}
