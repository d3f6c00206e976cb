// Stand-in for the XNA Framework 3.1: EffectTechnique and EffectTechniqueCollection (names only; the
// collection gives null for an unknown name, as XNA does).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectTechnique
    {
        private string name;

        internal EffectTechnique(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    public sealed class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        private List<EffectTechnique> techniques;
        private Dictionary<string, EffectTechnique> byName = new Dictionary<string, EffectTechnique>();

        internal EffectTechniqueCollection(List<EffectTechnique> techniques)
        {
            this.techniques = techniques;
            foreach (EffectTechnique technique in techniques)
            {
                byName[technique.Name] = technique;
            }
        }

        /// <summary>
        /// The technique with this name, or null when the effect has none.
        /// </summary>
        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique;
                return name != null && byName.TryGetValue(name, out technique) ? technique : null;
            }
        }

        public IEnumerator<EffectTechnique> GetEnumerator()
        {
            return techniques.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return techniques.GetEnumerator();
        }
    }
}
