/*
 * An Effect cloned from an existing effect that also carries four material values: specular
 * intensity, specular power, alpha and emissive colour. The accessors only store and return these
 * values on the object. HModelEffectReader fills them when the effect is loaded as content.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hideout
{
    public class HModelEffect : Effect
    {
        /// <summary>
        /// Copies cloneSource onto the given device through the base Effect cloning constructor.
        /// The four material fields start at zero.
        /// </summary>
        public HModelEffect(GraphicsDevice graphicsDevice, Effect cloneSource)
            : base(graphicsDevice, cloneSource)
        {

        }

        #region Parameter Accessors

        float specularIntensity;
        public float SpecularIntensity
        {
            get { return specularIntensity; }
            set
            {
                specularIntensity = value;
            }
        }

        float specularPower;
        public float SpecularPower
        {
            get { return specularPower; }
            set
            {
                specularPower = value;
            }
        }

        float alpha;
        public float Alpha
        {
            get { return alpha; }
            set
            {
                alpha = value;
            }
        }

        Vector3 emissive;
        public Vector3 Emissive
        {
            get { return emissive; }
            set
            {
                emissive = value;
            }
        }

        #endregion
    }
}
