using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using HModelShared;
using Microsoft.Xna.Framework.Content;

namespace Hideout
{
    /// <summary>
    /// Helper methods for processing HModels: models exported from
    /// HModel into .xnb files using the included importer.
    /// </summary>
    public static class HModelHelper
    {
        /// <summary>
        /// Returns a model with the proper effects and textures from the exported
        /// .X file via the HModel importer and processor.
        /// </summary>
        public static Model ProcessModel(Core core, Model model, out HModel hModel)
        {
            // The order matters: a missing HModel tag throws before any effect or texture is
            // changed, and the technique is chosen before the diffuse map is set.
            hModel = ExtractComponents(model);
            model = ApplyEffect(model);
            model = ApplyTextures(core, model);
            return model;
        }

        /// <summary>
        /// Resolves the HModel tag on a Model into an HModel object.
        /// </summary>
        /// <param name="model"></param>
        /// <returns>The HModel stored in the model's tag.</returns>
        private static HModel ExtractComponents(Model model)
        {
            HModel hModel = model.Tag as HModel;
            if (hModel == null)
                throw new System.InvalidOperationException("This model does not contain a HModel tag.");
            return hModel;
        }
        /// <summary>
        /// Applys the HModelEffect to the model for lighting and special effects.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        static Model ApplyEffect(Model model)
        {
            HModel hModel = model.Tag as HModel;
            if (hModel == null)
                throw new System.InvalidOperationException("This model does not contain a HModel tag.");
            foreach (ModelMesh mesh in model.Meshes)
                foreach (Effect effect in mesh.Effects)
                {
                    HModelEffect hModelEffect = effect as HModelEffect;
                    if (hModelEffect != null)
                    {
                        // A model counts as emissive only if some component of Emissive is above
                        // zero. All-zero or negative colours use the plain techniques.
                        bool isEmissive = hModelEffect.Emissive.X > 0 || hModelEffect.Emissive.Y > 0 || hModelEffect.Emissive.Z > 0;

                        // The animated flag and the emissive flag together choose one of four
                        // technique names, and each of them must exist in the effect.
                        if (hModel.BolIsAnimated)
                        {
                            if (isEmissive)
                                effect.CurrentTechnique = effect.Techniques["SkinnedModelTechniqueEmissive"];
                            else
                                effect.CurrentTechnique = effect.Techniques["SkinnedModelTechnique"];
                        }
                        else
                        {
                            if (isEmissive)
                                effect.CurrentTechnique = effect.Techniques["NoSkinnedModelTechniqueEmissive"];
                            else
                                effect.CurrentTechnique = effect.Techniques["NoSkinnedModelTechnique"];
                        }

                        // Only effects that are HModelEffect get a technique and these parameters.
                        // Any other effect is left as it is.
                        effect.Parameters["SpecularIntensity"].SetValue(hModelEffect.SpecularIntensity);
                        effect.Parameters["SpecularPower"].SetValue(hModelEffect.SpecularPower);
                        effect.Parameters["Alpha"].SetValue(hModelEffect.Alpha);
                        // Emissive is only written for emissive models, and its alpha is fixed at
                        // 1.
                        if (isEmissive)
                            effect.Parameters["Emissive"].SetValue(new Vector4(hModelEffect.Emissive, 1f));
                    }
                }

            return model;
        }

        /// <summary>
        /// Applies the texture to the HModel object for lighting and special effects.
        /// </summary>
        static Model ApplyTextures(Core core, Model model)
        {
            HModel hModel = model.Tag as HModel;
            if (hModel == null)
                throw new System.InvalidOperationException("This model does not contain a HModel tag.");
            Texture2D texture = null;
            try
            {
                // One diffuse texture, taken from the tag's path, is used for the whole model.
                texture = core.Content.Load<Texture2D>(hModel.DiffuseMapFilePath);
            }
            catch (ContentLoadException)
            {
                // Rethrown so that the message names the missing asset path.
                throw new ContentLoadException("You have not included the texture: " + hModel.DiffuseMapFilePath);
            }
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // Every effect of every mesh, not only HModelEffect ones, must declare a
                    // DiffuseMap parameter.
                    effect.Parameters["DiffuseMap"].SetValue(texture);
                }
            }

            return model;
        }

        /// <summary>
        /// Sets the ambient light level based on the HModel's position
        /// and the ambient brightness.
        /// </summary>
        /// <param name="model">The model to work with.</param>
        /// <param name="ambientLightBrightness">A float between 0.0 and 1.0.</param>
        /// <returns>The model passed in.</returns>
        public static Model ApplyDaylightShader(Model model, float ambientLightBrightness)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // The brightness is used for red, green and blue alike. For example, 0.5 gives
                    // (0.5, 0.5, 0.5, 1). The value is not clamped here.
                    effect.Parameters["AmbientColor"].SetValue(new Vector4(ambientLightBrightness, ambientLightBrightness, ambientLightBrightness, 1f));
                }
            }
            return model;
        }
   }
}
