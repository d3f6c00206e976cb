/*
 * Loads a model by content path for the model viewer and passes it through
 * HModelHelper.ProcessModel, which returns the model to use and its HModel. Absolute bone
 * transforms are captured once for static drawing. An AnimationPlayer exists only when the HModel
 * is animated. Update advances the animation. Draw sends the camera matrices and World, plus the
 * skin palette when animated, to every effect of every mesh, then draws that mesh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TomShane.Neoforce.Controls;
using HModelShared;

namespace Hideout
{
    class ModelViewerModel
    {
        // Variables related to the working of model viewer
        private Core core;
        private Model model;
        private HModel hModel;
        private Matrix[] nonAnimatedBoneTransforms;

        public Model Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        public HModel HModel
        {
            get
            {
                return hModel;
            }
            set
            {
                hModel = value;
            }
        }

        public AnimationPlayer AnimationPlayer
        {
            get
            {
                return animationPlayer;
            }
            set
            {
                animationPlayer = value;
            }
        }
        private AnimationPlayer animationPlayer;

        private Matrix world = Matrix.Identity;
        public Matrix World
        {
            get
            {
                return world;
            }
            set
            {
                world = value;
            }
        }

        public ModelViewerModel(Core core, String filePath)
        {
            this.core = core;
            this.model = core.Content.Load<Model>(filePath);

            // The processed model replaces the loaded one, so bone counts and meshes below come
            // from it.
            this.model = HModelHelper.ProcessModel(core, this.model, out this.hModel);

            this.nonAnimatedBoneTransforms = new Matrix[this.model.Bones.Count];
            // Captured once, so later changes to the model's bone transforms are not seen by
            // static drawing.
            this.model.CopyAbsoluteBoneTransformsTo(this.nonAnimatedBoneTransforms);

            if (hModel.BolIsAnimated)
            {
                this.animationPlayer = new AnimationPlayer(hModel.SkinningData);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (hModel.BolIsAnimated)
            {
                // Only animated models get a player, so the flag check guards against a null
                // player.
                animationPlayer.Update(gameTime.ElapsedGameTime, true, Matrix.Identity);
            }
        }

        public void Draw(FirstPersonCamera modelViewerCamera)
        {
            Matrix[] bones = nonAnimatedBoneTransforms;
            // The player is set only for animated models, so static models keep the captured
            // absolute transforms.
            if (animationPlayer != null && hModel.BolIsAnimated)
            {
                bones = animationPlayer.GetSkinTransforms();
            }


            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    if (hModel.BolIsAnimated)
                    {
                        // This is the skinning palette; it is sent only for animated models, whose
                        // effects read a Bones parameter.
                        effect.Parameters["Bones"].SetValue(bones);
                    }

                    // A non-animated mesh is placed by its parent bone's absolute transform.
                    effect.Parameters["World"].SetValue(hModel.BolIsAnimated ? world : bones[mesh.ParentBone.Index] * world);
                    // The camera matrices and position are set per effect because each mesh may
                    // use its own effect instance.
                    effect.Parameters["View"].SetValue(modelViewerCamera.View);
                    effect.Parameters["Projection"].SetValue(modelViewerCamera.Projection);
                    effect.Parameters["CameraPosition"].SetValue(modelViewerCamera.Position);
                }
                mesh.Draw();
            }
        }
    }
}
