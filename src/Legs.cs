/*
 * Animated legs object using the otr_legs model at 0.4 scale and a given local offset.
 * AnimationState switches skeletal clips by mapping the enum through Models.animationList to a
 * clip name in the model's skinning data.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hideout
{
    public class Legs : GameObject
    {
        public Models.AnimationType AnimationState
        {
            get { return animationState; }
            set {
                // The clip is restarted only on a real change, so re-setting the same state each
                // frame does not rewind it.
                if (animationState != value)
                {
                    DrawableObject.AnimationPlayer.StartClip(DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[value]], true);
                }
                animationState = value;
            }
        }
        private Models.AnimationType animationState;

        #region Initialization
        public Legs(Core core, Vector3 localPosition)
        {
            // DrawableObject is assigned first because the Scale setter reads its model to rebuild
            // the bounding boxes.
            DrawableObject = new DrawableObject(core, Models.ModelType.otr_legs);
            this.Scale = new Vector3(0.4f);
            this.LocalPosition = localPosition;

            if (DrawableObject.DrawableModel.BolIsAnimated)
            {
                AnimationState = Models.AnimationType.LegsStading;
            }
            else
            {
                // AnimationState needs skinning data, so a non-animated model is rejected here.
                throw new ArgumentException("The model type given for these legs is not an animated model.");
            }
        }
        #endregion

        #region Logic
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        #endregion
    }
}
