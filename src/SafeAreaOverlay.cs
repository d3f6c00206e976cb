/*
 * A debug overlay that shades the parts of the viewport outside ScreenHelper.SafeArea in
 * translucent red. LoadContent makes a 1×1 white texture, which is stretched over four margin
 * rectangles on every frame. The gamepad Back button toggles the overlay on and off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hideout
{
    public class SafeAreaOverlay : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Texture2D dummyTexture;
        
        public SafeAreaOverlay(Game game)
            : base(game)
        {
            // A DrawOrder of 11000 puts this after components with lower draw orders, so the
            // shading sits on top of them.
            DrawOrder = 11000;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            dummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            dummyTexture.SetData<Color>(new[] { Color.White });
        }

        public override void Update(GameTime gameTime)
        {
            // Update keeps running while Visible is false, so the same button can show the overlay
            // again.
            if (InputKeys.ButtonPress(Buttons.Back))
            {
                Visible = !Visible;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = GraphicsDevice.Viewport;
            Rectangle safe = ScreenHelper.SafeArea;

            int rightEdge = viewport.X + viewport.Width;
            int bottomEdge = viewport.Y + viewport.Height;

            // The left and right strips cover the full height, while the top and bottom strips
            // span only the safe width, so the corners are not shaded twice. For example, a
            // 1280×720 viewport at (0,0) with safe area (64,36,1152,648) gives left (0,0,64,720),
            // right (1216,0,64,720), top (64,0,1152,36) and bottom (64,684,1152,36).
            Rectangle leftRect = new Rectangle(viewport.X, viewport.Y,
                safe.X - viewport.X, viewport.Height);

            Rectangle rightRect = new Rectangle(safe.Right, viewport.Y,
                rightEdge - safe.Right, viewport.Height);

            Rectangle topRect = new Rectangle(safe.Left, viewport.Y,
                safe.Width, safe.Top - viewport.Y);

            Rectangle bottomRect = new Rectangle(safe.Left, safe.Bottom,
                safe.Width, bottomEdge - safe.Bottom);

            // Red at half alpha, so the scene stays visible beneath the shading.
            Color overlayColor = new Color(Color.Red, 0.5f);

            spriteBatch.Begin();

            spriteBatch.Draw(dummyTexture, leftRect, overlayColor);
            spriteBatch.Draw(dummyTexture, rightRect, overlayColor);
            spriteBatch.Draw(dummyTexture, topRect, overlayColor);
            spriteBatch.Draw(dummyTexture, bottomRect, overlayColor);

            spriteBatch.End();
        }
    }
}
