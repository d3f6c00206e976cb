// Replacement for Neoforce Controls: flat drawing helpers (boxes, frames, aligned text) over a SpriteBatch
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TomShane.Neoforce.Controls
{
    internal class Renderer
    {
        private readonly SpriteBatch batch;
        private readonly Texture2D white;

        internal Renderer(GraphicsDevice device)
        {
            batch = new SpriteBatch(device);
            white = new Texture2D(device, 1, 1);
            white.SetData<Color>(new[] { Color.White });
        }

        internal void Begin()
        {
            batch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        internal void End()
        {
            batch.End();
        }

        internal void Fill(Rectangle r, Color c)
        {
            if (c.A > 0 && r.Width > 0 && r.Height > 0) batch.Draw(white, r, c);
        }

        internal void Frame(Rectangle r, Color c, int t)
        {
            Fill(new Rectangle(r.X, r.Y, r.Width, t), c);
            Fill(new Rectangle(r.X, r.Bottom - t, r.Width, t), c);
            Fill(new Rectangle(r.X, r.Y + t, t, r.Height - 2 * t), c);
            Fill(new Rectangle(r.Right - t, r.Y + t, t, r.Height - 2 * t), c);
        }

        internal void Image(Texture2D image, Rectangle dest, Rectangle? source, Color c)
        {
            if (c.A > 0) batch.Draw(image, dest, source, c);
        }

        /// <summary>Text placed in r by the alignment; each line is aligned on its own.</summary>
        internal void Text(SpriteFont font, string text, Rectangle r, Alignment a, Color c)
        {
            if (font == null || string.IsNullOrEmpty(text) || c.A == 0) return;
            string[] lines = text.Split('\n');
            float lineHeight = font.MeasureString("Ay").Y;
            float total = lineHeight * lines.Length;
            int row = (int)a / 3, column = (int)a % 3;
            float y = row == 0 ? r.Y : row == 1 ? r.Y + (r.Height - total) / 2 : r.Bottom - total;
            foreach (string line in lines)
            {
                float w = font.MeasureString(line).X;
                float x = column == 0 ? r.X : column == 1 ? r.X + (r.Width - w) / 2 : r.Right - w;
                batch.DrawString(font, line, new Vector2((int)x, (int)y), c);
                y += lineHeight;
            }
        }

        internal static Color Mix(Color a, Color b, float t)
        {
            return new Color((byte)(a.R + (b.R - a.R) * t), (byte)(a.G + (b.G - a.G) * t), (byte)(a.B + (b.B - a.B) * t), a.A);
        }

        internal static bool Contains(Rectangle r, int x, int y)
        {
            return x >= r.X && x < r.X + r.Width && y >= r.Y && y < r.Y + r.Height;
        }
    }
}
