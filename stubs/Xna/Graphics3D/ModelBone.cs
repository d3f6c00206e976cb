// Stand-in for the XNA Framework 3.1: ModelBone, one bone of a Model (index, name, parent, transform).
namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelBone
    {
        private int index;
        private string name;
        private ModelBone parent;
        private Matrix transform;

        internal ModelBone(int index, string name, Matrix transform)
        {
            this.index = index;
            this.name = name;
            this.transform = transform;
        }

        public int Index
        {
            get { return index; }
        }

        public ModelBone Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }

        /// <summary>
        /// The bone's transform relative to its parent.
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
            set { transform = value; }
        }
    }
}
