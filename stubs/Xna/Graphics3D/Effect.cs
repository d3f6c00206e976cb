// Stand-in for the XNA Framework 3.1: Effect. Holds its parameter and technique names and the values
// it is given; nothing is rendered.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect
    {
        /// <summary>
        /// XNA exposes the device as Effect.GraphicsDevice; here it is only stored.
        /// </summary>
        private GraphicsDevice graphicsDevice;
        private EffectParameterCollection parameters;
        private EffectTechniqueCollection techniques;
        private EffectTechnique currentTechnique;

        /// <summary>
        /// Makes a copy of cloneSource (its parameters with their values, its techniques and the
        /// current technique) on the given device.
        /// </summary>
        protected Effect(GraphicsDevice graphicsDevice, Effect cloneSource)
        {
            if (cloneSource == null)
            {
                throw new ArgumentNullException("cloneSource");
            }

            List<EffectParameter> parameterList = new List<EffectParameter>();
            foreach (EffectParameter parameter in cloneSource.parameters)
            {
                parameterList.Add(parameter.Clone());
            }

            List<string> techniqueNames = new List<string>();
            foreach (EffectTechnique technique in cloneSource.techniques)
            {
                techniqueNames.Add(technique.Name);
            }

            Initialize(graphicsDevice, parameterList, techniqueNames);
            if (cloneSource.currentTechnique != null)
            {
                currentTechnique = techniques[cloneSource.currentTechnique.Name];
            }
        }

        internal Effect(GraphicsDevice graphicsDevice, IEnumerable<string> parameterNames, IEnumerable<string> techniqueNames)
        {
            List<EffectParameter> parameterList = new List<EffectParameter>();
            foreach (string name in parameterNames)
            {
                parameterList.Add(new EffectParameter(name));
            }
            Initialize(graphicsDevice, parameterList, techniqueNames);
        }

        private void Initialize(GraphicsDevice graphicsDevice, List<EffectParameter> parameterList, IEnumerable<string> techniqueNames)
        {
            this.graphicsDevice = graphicsDevice;
            this.parameters = new EffectParameterCollection(parameterList);

            List<EffectTechnique> techniqueList = new List<EffectTechnique>();
            foreach (string name in techniqueNames)
            {
                techniqueList.Add(new EffectTechnique(name));
            }
            this.techniques = new EffectTechniqueCollection(techniqueList);
            this.currentTechnique = techniqueList.Count > 0 ? techniqueList[0] : null;
        }

        public EffectParameterCollection Parameters
        {
            get { return parameters; }
        }

        public EffectTechniqueCollection Techniques
        {
            get { return techniques; }
        }

        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique; }
            set { currentTechnique = value; }
        }
    }
}
