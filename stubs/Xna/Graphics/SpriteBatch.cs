// Stand-in for the XNA Framework 3.1: SpriteBatch (2D sprites and text drawn into the back buffer with System.Drawing).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Sprites are kept from Begin to End (drawn at once in Immediate mode) and drawn at End in the
    /// sort mode's order. Tint multiplies the texture's colour and alpha; rotation, origin, scale and
    /// flips place the sprite's corners. SpriteBlendMode.None copies, the others blend over.
    /// </summary>
    public class SpriteBatch : IDisposable
    {
        private class Item
        {
            public float Depth;
            public Action Draw;
        }

        private readonly GraphicsDevice device;
        private readonly List<Item> items = new List<Item>();
        private bool begun;
        private SpriteBlendMode blendMode;
        private SpriteSortMode sortMode;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }
            device = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return device; }
        }

        public bool IsDisposed { get; private set; }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        public void Begin(SpriteBlendMode blendMode)
        {
            Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (begun)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            begun = true;
            this.blendMode = blendMode;
            this.sortMode = sortMode;
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before End.");
            }
            begun = false;
            IEnumerable<Item> ordered = items;
            if (sortMode == SpriteSortMode.BackToFront)
            {
                ordered = items.OrderByDescending(i => i.Depth);
            }
            else if (sortMode == SpriteSortMode.FrontToBack)
            {
                ordered = items.OrderBy(i => i.Depth);
            }
            Item[] toDraw = ordered.ToArray();
            items.Clear();
            foreach (Item item in toDraw)
            {
                Render(item);
            }
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Draw(texture, position, null, color, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Draw(texture, position, sourceRectangle, color, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Draw(texture, position, sourceRectangle, color, rotation, origin, new Vector2(scale, scale), effects, layerDepth);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            RectangleF source = Source(texture, sourceRectangle);
            Add(layerDepth, () => DrawSprite(texture, source, position.X, position.Y, scale.X, scale.Y, rotation, origin, effects, color));
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, null, color, 0f, Vector2.Zero, SpriteEffects.None, 0f);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Draw(texture, destinationRectangle, sourceRectangle, color, 0f, Vector2.Zero, SpriteEffects.None, 0f);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            RectangleF source = Source(texture, sourceRectangle);
            float scaleX = source.Width == 0 ? 0f : destinationRectangle.Width / source.Width;
            float scaleY = source.Height == 0 ? 0f : destinationRectangle.Height / source.Height;
            Add(layerDepth, () => DrawSprite(texture, source, destinationRectangle.X, destinationRectangle.Y, scaleX, scaleY, rotation, origin, effects, color));
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            DrawString(spriteFont, text, position, color, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(spriteFont, text, position, color, rotation, origin, new Vector2(scale, scale), effects, layerDepth);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            if (spriteFont == null)
            {
                throw new ArgumentNullException("spriteFont");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            Add(layerDepth, () => DrawText(spriteFont, text, position, color, rotation, origin, scale));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        private void Add(float depth, Action draw)
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before Draw.");
            }
            Item item = new Item { Depth = depth, Draw = draw };
            if (sortMode == SpriteSortMode.Immediate)
            {
                Render(item);
            }
            else
            {
                items.Add(item);
            }
        }

        private void Render(Item item)
        {
            System.Drawing.Graphics g = device.Canvas;
            g.CompositingMode = blendMode == SpriteBlendMode.None ? CompositingMode.SourceCopy : CompositingMode.SourceOver;
            item.Draw();
            g.CompositingMode = CompositingMode.SourceOver;
        }

        private static RectangleF Source(Texture2D texture, Rectangle? sourceRectangle)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            if (sourceRectangle.HasValue)
            {
                Rectangle r = sourceRectangle.Value;
                return new RectangleF(r.X, r.Y, r.Width, r.Height);
            }
            return new RectangleF(0, 0, texture.Width, texture.Height);
        }

        /// <summary>
        /// Source texel (u, v) lands at position + rotate((u - origin) * scale); flips mirror the
        /// texture inside the same quad.
        /// </summary>
        private void DrawSprite(Texture2D texture, RectangleF source, float x, float y, float scaleX, float scaleY, float rotation, Vector2 origin, SpriteEffects effects, Color color)
        {
            float cos = (float)Math.Cos(rotation);
            float sin = (float)Math.Sin(rotation);
            Func<float, float, PointF> corner = (u, v) =>
            {
                float lx = (u - origin.X) * scaleX;
                float ly = (v - origin.Y) * scaleY;
                return new PointF(x + lx * cos - ly * sin, y + lx * sin + ly * cos);
            };
            PointF ul = corner(0, 0), ur = corner(source.Width, 0), ll = corner(0, source.Height), lr = corner(source.Width, source.Height);
            System.Drawing.Graphics g = device.Canvas;

            System.Drawing.Color? solid = texture.SolidColor;
            if (solid.HasValue)
            {
                System.Drawing.Color s = solid.Value;
                System.Drawing.Color fill = System.Drawing.Color.FromArgb(s.A * color.A / 255, s.R * color.R / 255, s.G * color.G / 255, s.B * color.B / 255);
                if (fill.A == 0 && g.CompositingMode == CompositingMode.SourceOver)
                {
                    return;
                }
                using (SolidBrush brush = new SolidBrush(fill))
                {
                    if (rotation == 0f)
                    {
                        g.FillRectangle(brush, RectangleF.FromLTRB(Math.Min(ul.X, lr.X), Math.Min(ul.Y, lr.Y), Math.Max(ul.X, lr.X), Math.Max(ul.Y, lr.Y)));
                    }
                    else
                    {
                        g.FillPolygon(brush, new[] { ul, ur, lr, ll });
                    }
                }
                return;
            }

            bool flipH = (effects & SpriteEffects.FlipHorizontally) != 0;
            bool flipV = (effects & SpriteEffects.FlipVertically) != 0;
            PointF[] destination;
            if (flipH && flipV) destination = new[] { lr, ll, ur };
            else if (flipH) destination = new[] { ur, ul, lr };
            else if (flipV) destination = new[] { ll, lr, ul };
            else destination = new[] { ul, ur, ll };

            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                if (color.R != 255 || color.G != 255 || color.B != 255 || color.A != 255)
                {
                    if (color.A == 0 && g.CompositingMode == CompositingMode.SourceOver)
                    {
                        return;
                    }
                    ColorMatrix tint = new ColorMatrix();
                    tint.Matrix00 = color.R / 255f;
                    tint.Matrix11 = color.G / 255f;
                    tint.Matrix22 = color.B / 255f;
                    tint.Matrix33 = color.A / 255f;
                    attributes.SetColorMatrix(tint);
                }
                g.DrawImage(texture.Bitmap, destination, source, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>Each line is drawn LineSpacing below the last, in the tint colour.</summary>
        private void DrawText(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale)
        {
            if (color.A == 0)
            {
                return;
            }
            System.Drawing.Graphics g = device.Canvas;
            bool transformed = rotation != 0f || scale.X != 1f || scale.Y != 1f || origin.X != 0f || origin.Y != 0f;
            float x = position.X, y = position.Y;
            if (transformed)
            {
                g.TranslateTransform(position.X, position.Y);
                g.RotateTransform(rotation * 180f / (float)Math.PI);
                g.ScaleTransform(scale.X, scale.Y);
                g.TranslateTransform(-origin.X, -origin.Y);
                x = y = 0f;
            }
            using (SolidBrush brush = new SolidBrush(GraphicsDevice.ToDrawing(color)))
            {
                string[] lines = text.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd('\r');
                    if (line.Length > 0)
                    {
                        g.DrawString(line, font.Font, brush, x, y + i * font.LineSpacing, SpriteFont.Format);
                    }
                }
            }
            if (transformed)
            {
                g.ResetTransform();
            }
        }
    }
}
