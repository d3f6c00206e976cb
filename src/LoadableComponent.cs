/*
 * Base component that paints a loading image and presents it at once whenever LoadContent runs,
 * and then forces a garbage collection. The image and its SpriteBatch are static, loaded by the
 * first constructed instance and shared by all later ones.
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
    public class LoadableComponent : DrawableGameComponent
    {
        #region Variables
        protected Core core;

        private static bool isInit = false;
        private static Texture2D loadingImage;
        private static SpriteBatch tempSpriteBatch;
        #endregion

        #region Initialization

        public LoadableComponent(Core core)
            : base(core)
        {
            this.core = core;

            // The static flag makes the texture load and batch creation happen once per process,
            // not once per component.
            if (!isInit)
            {
                loadingImage = core.Content.Load<Texture2D>("Various2D\\LoadingScreen");
                tempSpriteBatch = new SpriteBatch(core.GraphicsDevice);
                isInit = true;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()   // This is also called whenever the backbuffer resets
        {
            base.LoadContent();

            // Subclasses call base.LoadContent first, as IntroHUD does, so the image shows before
            // their own slower loading starts.
            ShowLoadingScreen();

            GC.Collect(); // Get rid of all the temporary stuff laying around
        }
        #endregion

        #region Logic
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        #endregion

        #region Loading screen
        public void ShowLoadingScreen()
        {
            core.GraphicsDevice.Clear(Color.Black);
            tempSpriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
            // The image is centered horizontally and pinned to the top, e.g. a screen width of
            // 1280 and an image width of 800 give x = 240.
            Vector2 loadingPos = new Vector2((ScreenHelper.ScreenWidth - loadingImage.Width) / 2f, 0);
            tempSpriteBatch.Draw(loadingImage, loadingPos, Color.White);
            tempSpriteBatch.End();
            core.ResetGraphicsDevice();
            // Presenting here puts the image on screen outside the normal Draw cycle, while
            // loading is still blocking.
            core.GraphicsDevice.Present();
        }
        #endregion
    }
}
