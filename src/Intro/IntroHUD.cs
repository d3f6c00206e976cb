/*
 * Full-screen fade overlay for the intro. It stretches a darkener texture and then a black texture
 * over the back buffer, with the black drawn at alpha blackValue. Update lowers blackValue while
 * fading in and raises it while fading out, scaled by elapsed time. When a fade out reaches full
 * black, OnFinishedFadingOut is raised once. FadeIn and FadeOut only flip the direction.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hideout.Intro
{
    public class IntroHUD : LoadableComponent
    {
        #region Variables
        const float fadeSpeed = 0.00007f; // fraction that blackValue changes per 1000 ticks of elapsed time

        private SpriteBatch spriteBatch;
        private Texture2D black;
        private Texture2D darkener;

        /// <summary>
        /// Starts fully opaque, so the intro opens on black and fades in.
        /// </summary>
        private float blackValue = 1;
        #endregion

        #region Expose variables
        public float BlackValue
        {
            get { return blackValue; }
            set
            {
                // Clamping lets the fade settle exactly at 1, which makes the equality test in
                // Update able to fire.
                if (value > 1) { blackValue = 1; }
                else if (value < 0) { blackValue = 0; }
                else { blackValue = value; }
            }
        }
        #endregion
        
        #region Initialization

        public IntroHUD(Core core)
            : base(core)
        {
            // This high DrawOrder puts the overlay after components with lower order.
            this.DrawOrder = 9000;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            spriteBatch = new SpriteBatch(this.GraphicsDevice);

            // The texture is fixed at 1280x720; Draw stretches it to the real back buffer size.
            int width = 1280;
            int height = 720;
            Color[] colors = new Color[width * height];
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = Color.Black;
            }

            black = new Texture2D(this.GraphicsDevice, width, height);
            black.SetData(colors);

            darkener = Textures.HUDdarkener;
        }

        #endregion

        #region Logic

        private bool fadingIn = true;
        public override void Update(GameTime gameTime)
        {
            // A 16.67 ms frame gives 166 units, times fadeSpeed about 0.0117 per frame. A full
            // fade takes 1/0.00007, about 14286 units, roughly 1.43 s.
            long time = gameTime.ElapsedGameTime.Ticks/1000;
            // Clearing the flag while fading in lets a later fade out raise the event again.
            if (fadingIn) { BlackValue -= fadeSpeed * time; fadeOutEventCalled = false; }
            else
            {
                BlackValue += fadeSpeed * time;
                // The flag stops the event from repeating on every frame that stays at full black.
                if (blackValue == 1 && !fadeOutEventCalled) { fadeOutEventCalled = true; FinishedFadingOut(); }
            }

            base.Update(gameTime);
        }

        #endregion

        #region Drawing

        public override void Draw(GameTime gameTime)
        {
            Rectangle rectangle = new Rectangle(0, 0, this.GraphicsDevice.PresentationParameters.BackBufferWidth, this.GraphicsDevice.PresentationParameters.BackBufferHeight);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            spriteBatch.Draw(darkener, rectangle, Color.White);
            // The black texture's alpha carries the fade, and the AlphaBlend state set at Begin
            // blends it over the darkener.
            spriteBatch.Draw(black, rectangle,
                new Color(0f, 0f, 0f, blackValue)
                );
            
            spriteBatch.End();
            core.ResetGraphicsDevice();
            base.Draw(gameTime);
        }

        #endregion

        #region Helpers & events
        public void FadeIn() { this.fadingIn = true; }
        public void FadeOut() { this.fadingIn = false; }
        
        private bool fadeOutEventCalled = false;
        public event EventHandler OnFinishedFadingOut;
        private void FinishedFadingOut() { if (OnFinishedFadingOut != null) { OnFinishedFadingOut(this, new EventArgs()); } }
        #endregion
    }
}
