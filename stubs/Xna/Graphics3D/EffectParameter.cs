// Stand-in for the XNA Framework 3.1: EffectParameter and EffectParameterCollection. A parameter keeps
// the last value set; the collection gives null for an unknown name, as XNA does.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameter
    {
        private string name;
        private object value;

        internal EffectParameter(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        internal EffectParameter Clone()
        {
            EffectParameter copy = new EffectParameter(name);
            Matrix[] matrices = value as Matrix[];
            copy.value = matrices != null ? (Matrix[])matrices.Clone() : value;
            return copy;
        }

        public void SetValue(float value)
        {
            this.value = value;
        }

        public void SetValue(Vector3 value)
        {
            this.value = value;
        }

        public void SetValue(Vector4 value)
        {
            this.value = value;
        }

        public void SetValue(Matrix value)
        {
            this.value = value;
        }

        /// <summary>
        /// Keeps a copy of the array, as the values are copied to the effect in XNA.
        /// </summary>
        public void SetValue(Matrix[] value)
        {
            this.value = value == null ? null : (Matrix[])value.Clone();
        }

        public void SetValue(Texture2D value)
        {
            this.value = value;
        }

        public Texture2D GetValueTexture2D()
        {
            return value as Texture2D;
        }
    }

    public sealed class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        private List<EffectParameter> parameters;
        private Dictionary<string, EffectParameter> byName = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection(List<EffectParameter> parameters)
        {
            this.parameters = parameters;
            foreach (EffectParameter parameter in parameters)
            {
                byName[parameter.Name] = parameter;
            }
        }

        /// <summary>
        /// The parameter with this name, or null when the effect has none.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                return name != null && byName.TryGetValue(name, out parameter) ? parameter : null;
            }
        }

        public IEnumerator<EffectParameter> GetEnumerator()
        {
            return parameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return parameters.GetEnumerator();
        }
    }
}
