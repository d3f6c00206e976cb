/*
 * Builds an HModelEffect from a compiled content entry by reading its material values and cloning
 * the HModel shader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Hideout
{
    class HModelEffectReader : ContentTypeReader<HModelEffect>
    {
        /// <summary>
        /// existingInstance is ignored, so a new effect is built on every call.
        /// </summary>
        protected override HModelEffect Read(ContentReader input, HModelEffect existingInstance)
        {
            // The reads must follow the writer's order: three floats (intensity, power, alpha),
            // then a Vector3 emissive.
            float specularIntensity = input.ReadSingle();
            float specularPower     = input.ReadSingle();
            float alpha             = input.ReadSingle();

            Vector3 emissive = input.ReadVector3();

            IGraphicsDeviceService service =
                (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(
                    typeof(IGraphicsDeviceService)
                );

            // ContentManager.Load returns a cached instance for repeated loads of the same asset
            // name, so every model effect is a clone of that one shader.
            HModelEffect ret = new HModelEffect(service.GraphicsDevice, input.ContentManager.Load<Effect>("Effects\\" + "HModel"));
        	
			ret.SpecularIntensity = specularIntensity;
			ret.SpecularPower = specularPower;
			ret.Alpha = alpha;

            ret.Emissive = emissive;

            return ret;
        }
    }
}
