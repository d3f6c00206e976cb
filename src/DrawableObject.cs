using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using HModelShared;

namespace Hideout
{
    /// <summary>
    /// One drawn instance of a loaded model. The DrawableModel is shared by every object of the
    /// same model type, so each object keeps its own animation player, visibility and opacity.
    /// </summary>
    public class DrawableObject
    {
        #region Members
        Core core;
        DrawableModel drawableModel;
        AnimationPlayer animationPlayer;
        bool visible = true;
        float opacity = 1f;
        #endregion

        #region Properties
        public DrawableModel DrawableModel
        {
            get { return drawableModel; }
        }

        /// <summary>
        /// The object's own animation player; null when the model is not animated.
        /// </summary>
        public AnimationPlayer AnimationPlayer
        {
            get { return animationPlayer; }
        }

        /// <summary>
        /// An invisible object still animates but is not drawn.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// From 0 (see-through) to 1 (solid). DrawableModel only passes it on for the box and the
        /// legs.
        /// </summary>
        public float Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Takes the model of this type loaded by Models.LoadDrawableModels, which must have run
        /// before.
        /// </summary>
        public DrawableObject(Core core, Models.ModelType modelType)
        {
            this.core = core;
            this.drawableModel = Models.drawableModels[modelType];
            this.animationPlayer = drawableModel.GetNewAnimationPlayer();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Advances the animation, if any, by the time of this frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (animationPlayer != null)
            {
                animationPlayer.Update(gameTime.ElapsedGameTime, true, Matrix.Identity);
            }
        }

        /// <summary>
        /// Draws the model at the given world transform with this object's opacity and pose.
        /// </summary>
        public void Draw(Matrix world, Camera camera, Vector3 maxVertex, Vector3 minVertex)
        {
            if (visible)
            {
                drawableModel.Draw(world, camera, opacity, animationPlayer, maxVertex, minVertex);
            }
        }
        #endregion
    }
}
