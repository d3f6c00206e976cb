// Stand-in for the XNA Framework 3.1: SpriteBatch (2D sprites and text drawn into the back buffer with System.Drawing).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Each sprite is drawn into the back buffer as it is given, which is the order SpriteSortMode.Deferred
    /// (the only one used) draws in. The tint multiplies the texture's colour and alpha; a rectangle
    /// stretches the texture. SpriteBlendMode.None copies, the others blend over.
    /// </summary>
    public class SpriteBatch : IDisposable
    {
        private readonly GraphicsDevice device;
        private bool begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }
            device = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (begun)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            begun = true;
            // sortMode and stateMode are ignored here. Additive is drawn as ordinary alpha
            // blending (SourceOver), unlike XNA, which adds the sprite's colour to the colour
            // under it.
            device.Canvas.CompositingMode = blendMode == SpriteBlendMode.None ? CompositingMode.SourceCopy : CompositingMode.SourceOver;
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before End.");
            }
            begun = false;
            device.Canvas.CompositingMode = CompositingMode.SourceOver;
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            CheckDraw(texture);
            DrawSprite(texture, new RectangleF(position.X, position.Y, texture.Width, texture.Height), null, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, null, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            CheckDraw(texture);
            Rectangle d = destinationRectangle;
            DrawSprite(texture, new RectangleF(d.X, d.Y, d.Width, d.Height), sourceRectangle, color);
        }

        /// <summary>Each line is drawn LineSpacing below the last, in the tint colour.</summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            if (spriteFont == null)
            {
                throw new ArgumentNullException("spriteFont");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            CheckBegun();
            if (color.A == 0)
            {
                return;
            }
            using (SolidBrush brush = new SolidBrush(GraphicsDevice.ToDrawing(color)))
            {
                string[] lines = text.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd('\r');
                    if (line.Length > 0)
                    {
                        // The font's Spacing is not added between characters when drawing here,
                        // though SpriteFont.MeasureLine counts it; XNA applies Spacing both when
                        // drawing and when measuring.
                        device.Canvas.DrawString(line, spriteFont.Font, brush, position.X, position.Y + i * spriteFont.LineSpacing, SpriteFont.Format);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is released here, because the batch holds only a reference to the device.
        /// </summary>
        public void Dispose()
        {
        }

        private void CheckBegun()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before Draw.");
            }
        }

        private void CheckDraw(Texture2D texture)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            CheckBegun();
        }

        /// <summary>A one-colour texture is filled as a rectangle; any other is stretched with DrawImage, tinted by a colour matrix.</summary>
        private void DrawSprite(Texture2D texture, RectangleF destination, Rectangle? sourceRectangle, Color color)
        {
            System.Drawing.Graphics g = device.Canvas;
            bool blending = g.CompositingMode == CompositingMode.SourceOver;

            System.Drawing.Color? solid = texture.SolidColor;
            if (solid.HasValue)
            {
                System.Drawing.Color s = solid.Value;
                System.Drawing.Color fill = System.Drawing.Color.FromArgb(s.A * color.A / 255, s.R * color.R / 255, s.G * color.G / 255, s.B * color.B / 255);
                if (fill.A > 0 || !blending)
                {
                    using (SolidBrush brush = new SolidBrush(fill))
                    {
                        g.FillRectangle(brush, destination);
                    }
                }
                return;
            }

            if (color.A == 0 && blending)
            {
                return;
            }
            RectangleF source = new RectangleF(0, 0, texture.Width, texture.Height);
            if (sourceRectangle.HasValue)
            {
                Rectangle r = sourceRectangle.Value;
                source = new RectangleF(r.X, r.Y, r.Width, r.Height);
            }
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                if (color.R != 255 || color.G != 255 || color.B != 255 || color.A != 255)
                {
                    ColorMatrix tint = new ColorMatrix();
                    tint.Matrix00 = color.R / 255f;
                    tint.Matrix11 = color.G / 255f;
                    tint.Matrix22 = color.B / 255f;
                    tint.Matrix33 = color.A / 255f;
                    attributes.SetColorMatrix(tint);
                }
                PointF[] corners =
                {
                    new PointF(destination.Left, destination.Top),
                    new PointF(destination.Right, destination.Top),
                    new PointF(destination.Left, destination.Bottom)
                };
                g.DrawImage(texture.Bitmap, corners, source, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
