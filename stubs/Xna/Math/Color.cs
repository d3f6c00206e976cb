// Stand-in for the XNA Framework 3.1: Color (in Microsoft.Xna.Framework.Graphics, as in 3.1; byte channels R, G, B, A).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Serializable]
    public struct Color
    {
        private byte r, g, b, a;

        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b, float a) { this.r = ToByte(r); this.g = ToByte(g); this.b = ToByte(b); this.a = ToByte(a); }
        public Color(Color rgb, float a) { r = rgb.r; g = rgb.g; b = rgb.b; this.a = ToByte(a); }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(MathHelper.Clamp(value, 0f, 1f) * 255f);
        }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color Purple { get { return new Color(128, 0, 128); } }
        public static Color DarkSlateBlue { get { return new Color(72, 61, 139); } }
    }
}
