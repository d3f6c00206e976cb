/*
 * A stand-alone fallback game that shows an exception's message and stack trace as white text on a
 * black screen. It keeps running until player one's gamepad Back button is pressed. LoadContent
 * creates the font and sprite batch that Draw uses on every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Hideout
{
    public class CrashDebugGame : Game
    {
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private readonly Exception exception;

        public CrashDebugGame(Exception exception)
        {
            this.exception = exception;
            // The manager is not kept in a field. In XNA its constructor registers itself with
            // this game, which is enough for GraphicsDevice to be created.
            new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            font = Content.Load<SpriteFont>("SpriteFonts\\CrashLog");
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void Update(GameTime gameTime)
        {
            // Only player one's gamepad is checked, so there is no keyboard exit here.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                Exit();
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            spriteBatch.DrawString(font, "**** CRASH LOG ****", new Vector2(100, 100), Color.White);
            spriteBatch.DrawString(font, "Press Back to Exit", new Vector2(100, 120), Color.White);

            // Lines are stacked 20 pixels apart starting at y=100. The stack trace starts at 160,
            // and its embedded newlines carry it further down.
            spriteBatch.DrawString(font, String.Format("Exception: {0}", exception.Message), new Vector2(100, 140), Color.White);
            spriteBatch.DrawString(font, String.Format("Stack Trace:\n{0}", exception.StackTrace), new Vector2(100, 160), Color.White);


           spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
