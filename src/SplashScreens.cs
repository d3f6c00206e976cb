/*
 * Runs the startup sequence before the main menu. A splash image fades in and out over four
 * seconds. Then, if any of the four gamepads is connected, a centred prompt waits for the input
 * code to pick a player's pad. Update moves the private state machine forward using elapsed game
 * time, and Draw renders the image for whichever state is current. Every exit goes through Finish,
 * which loads high scores, adds a MainScreen and removes and disposes this component, so each
 * instance runs once.
 */
using System;

using System.Collections.Generic;





using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;



namespace Hideout

{
    public class SplashScreens : DrawableGameComponent
    {
        private enum SplashScreenState
        {
            SplashScreen = 0,
            GetController,
            GetStorageDevice,
            NoSaveWarning
        }

        /// <summary>
        /// The last second of this span is the fade-out window, so the image is fully opaque only
        /// from 1 s to 3 s.
        /// </summary>
        private static readonly TimeSpan timeToDisplaySplashScreen = new TimeSpan(0, 0, 4);
        private static readonly TimeSpan timeForFading = TimeSpan.FromSeconds(1);

        private SplashScreenState state;

        private Core core;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Added up from ElapsedGameTime in Update and read by Draw to work out the fade alpha.
        /// </summary>
        private TimeSpan timeSplashDisplayed = TimeSpan.Zero;
        private TimeSpan timeNoSaveDisplayed = TimeSpan.Zero;
        private TimeSpan startTime;

        private Texture2D splashScreenImage;
        private Texture2D getControllerImage;
        private Texture2D noSaveWarningImage;

        public SplashScreens(Core core)
            : base(core)
        {
            this.core = core;

            spriteBatch = new SpriteBatch(core.GraphicsDevice);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Load the splash screen based on the aspect ratio.
            if (((float)core.GraphicsDevice.PresentationParameters.BackBufferWidth/core.GraphicsDevice.PresentationParameters.BackBufferHeight) == 4f / 3f)
            {
                // The aspect test is an exact float comparison. A back buffer such as 800x600
                // gives the same quotient as 4f / 3f and picks this image, while 1280x720 (about
                // 1.78) falls through to the 16:9 image.
                splashScreenImage = core.Content.Load<Texture2D>(@"HUD/introscreen_4-3");
            }
            else
            {
                splashScreenImage = core.Content.Load<Texture2D>(@"HUD/introscreen_16-9");
            }

            getControllerImage = core.Content.Load<Texture2D>(@"Various2D\startToPlay");

            noSaveWarningImage = core.Content.Load<Texture2D>(@"Various2D\noSaveWarning");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            switch (state)
            {
                case SplashScreenState.SplashScreen:
                    timeSplashDisplayed += gameTime.ElapsedGameTime;

                    // If splash screen has been displayed for a certain period of time.
                    if (timeSplashDisplayed > timeToDisplaySplashScreen)
                    {
                        // Pads are polled only after the splash time has passed. With no pad on
                        // any of the four indices, the prompt is skipped and the menu opens
                        // directly.
                        GamePadState gamepad1 = GamePad.GetState(PlayerIndex.One);
                        GamePadState gamepad2 = GamePad.GetState(PlayerIndex.Two);
                        GamePadState gamepad3 = GamePad.GetState(PlayerIndex.Three);
                        GamePadState gamepad4 = GamePad.GetState(PlayerIndex.Four);

                        if (gamepad1.IsConnected || 
                            gamepad2.IsConnected ||
                            gamepad3.IsConnected ||
                            gamepad4.IsConnected)
                        {
                            state = SplashScreenState.GetController;
                        }
                        else
                        {
                            Finish();
                        }
                    }
                    break;
                case SplashScreenState.GetController:
                    // The flag is set on every frame while the prompt is shown and cleared as soon
                    // as InputKeys reports a pad, so player detection is on only during this
                    // state.
                    InputKeys.DetectPlayerIndex = true;
                    if (InputKeys.GamePadInitialized)
                    {
                        InputKeys.DetectPlayerIndex = false;
                        state = SplashScreenState.GetStorageDevice;
                        Finish();
                    }
                    break;
                case SplashScreenState.NoSaveWarning:
                    timeNoSaveDisplayed += gameTime.ElapsedGameTime;
                    if (timeNoSaveDisplayed > TimeSpan.FromSeconds(5))
                    {
                        Finish();
                    }
                    break;
            }
            base.Update(gameTime);
        }

        private void Finish()
        {
            // High scores are loaded before MainScreen is created. Removing this component from
            // core.Components stops its Update and Draw calls, and it is disposed afterwards.
            core.LoadHighScores();

            core.Components.Add(new MainScreen(core));

            core.Components.Remove(this);
            base.Dispose();
        }

        public override void Draw(GameTime gameTime)
        {
            // The black clear fills whatever the splash image leaves uncovered and shows through
            // while its alpha is below 1.
            core.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            switch (state)
            {
                case SplashScreenState.SplashScreen:
                    Microsoft.Xna.Framework.Graphics.Color baseColor;

                    // Start drawing it
                    if (timeSplashDisplayed < timeForFading)
                    {
                        // Fade in: alpha rises from 0 to 1 over the first second, so at 0.25 s the
                        // alpha is 0.25 / 1 = 0.25.
                        baseColor = new Color(1.0f, 1.0f, 1.0f, MathHelper.Lerp(
                            0f, 1f, (float)(timeSplashDisplayed.TotalSeconds / timeForFading.TotalSeconds)));
                     }
                    // Stop drawing it
                    else if (timeSplashDisplayed > (timeToDisplaySplashScreen - timeForFading))
                    {
                        // Fade out: past 3 s, alpha is the time left divided by the one-second
                        // fade, so at 3.5 s it is (4 - 3.5) / 1 = 0.5.
                        baseColor = new Color(1.0f, 1.0f, 1.0f, MathHelper.Lerp(
                            0f, 1f, (float)((timeToDisplaySplashScreen - timeSplashDisplayed).TotalSeconds / timeForFading.TotalSeconds)));
                    }
                    else
                    {
                        baseColor = Color.White;
                    }

                    spriteBatch.Draw(splashScreenImage, Vector2.Zero, baseColor);
                    break;
                case SplashScreenState.GetController:
                    // Centres the prompt on screen. For example, a 400-wide image on a 1280-wide
                    // screen is drawn at x = (1280 - 400) / 2 = 440.
                    Vector2 pos = new Vector2((ScreenHelper.ScreenWidth - getControllerImage.Width) / 2f, (ScreenHelper.ScreenHeight - getControllerImage.Height) / 2f);
                    spriteBatch.Draw(getControllerImage, pos, Color.White);
                    break;
                case SplashScreenState.NoSaveWarning:
                    pos = new Vector2((ScreenHelper.ScreenWidth - noSaveWarningImage.Width) / 2f, (ScreenHelper.ScreenHeight - noSaveWarningImage.Height) / 2f);
                    spriteBatch.Draw(noSaveWarningImage, pos, Color.White);
                    break;
            }

            spriteBatch.End();

            // SaveStateMode.None leaves the device with the render state the sprite batch set, so
            // it is reset here for whatever draws next.
            core.ResetGraphicsDevice();

            base.Draw(gameTime);
        }
    }
}
