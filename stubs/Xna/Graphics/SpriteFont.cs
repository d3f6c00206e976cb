// Stand-in for the XNA Framework 3.1: SpriteFont (a System.Drawing font the machine has).
using System;
using System.Drawing;
using System.Drawing.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
        private static readonly System.Drawing.Graphics measurer = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
        internal static readonly StringFormat Format = MakeFormat();

        private readonly Font font;

        static SpriteFont()
        {
            measurer.TextRenderingHint = TextRenderingHint.AntiAlias;
        }

        /// <summary>Size is in points, as in a .spritefont (at 96 dpi); style "Regular", "Bold", "Italic" or "Bold, Italic".</summary>
        internal SpriteFont(string fontName, float size, float spacing, string style)
        {
            FontStyle fontStyle = FontStyle.Regular;
            if (style != null && style.IndexOf("Bold", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (style != null && style.IndexOf("Italic", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                fontStyle |= FontStyle.Italic;
            }
            // A 12-point size becomes 12 * 96 / 72 = 16 pixels. The glyphs come from an installed
            // font of that name, not from built content as in XNA.
            font = new Font(fontName, size * 96f / 72f, fontStyle, GraphicsUnit.Pixel);
            Spacing = spacing;
            LineSpacing = (int)Math.Ceiling(font.GetHeight(96f));
        }

        internal Font Font
        {
            get { return font; }
        }

        public int LineSpacing { get; set; }
        public float Spacing { get; set; }

        /// <summary>Width of the widest line, height of LineSpacing per line.</summary>
        public Vector2 MeasureString(string text)
        {
            // A null text fails here with NullReferenceException from Split, where XNA throws
            // ArgumentNullException.
            string[] lines = text.Split('\n');
            float width = 0f;
            foreach (string line in lines)
            {
                width = Math.Max(width, MeasureLine(line));
            }
            return new Vector2(width, lines.Length * LineSpacing);
        }

        internal float MeasureLine(string line)
        {
            line = line.TrimEnd('\r');
            if (line.Length == 0)
            {
                return 0f;
            }
            lock (measurer)
            {
                return measurer.MeasureString(line, font, PointF.Empty, Format).Width + Spacing * (line.Length - 1);
            }
        }

        private static StringFormat MakeFormat()
        {
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return format;
        }
    }
}
