// Stand-in for the XNA Framework 3.1: Color (in Microsoft.Xna.Framework.Graphics, as in 3.1; byte channels R, G, B, A).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private byte r, g, b, a;

        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }
        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = ToByte(r); this.g = ToByte(g); this.b = ToByte(b); this.a = ToByte(a); }
        public Color(Vector3 vector) : this(vector.X, vector.Y, vector.Z, 1f) { }
        public Color(Vector4 vector) : this(vector.X, vector.Y, vector.Z, vector.W) { }
        public Color(Color rgb, byte a) { r = rgb.r; g = rgb.g; b = rgb.b; this.a = a; }
        public Color(Color rgb, float a) { r = rgb.r; g = rgb.g; b = rgb.b; this.a = ToByte(a); }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(MathHelper.Clamp(value, 0f, 1f) * 255f);
        }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        /// <summary>0xAARRGGBB, as in 3.1.</summary>
        public uint PackedValue
        {
            get { return ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b; }
            set { a = (byte)(value >> 24); r = (byte)(value >> 16); g = (byte)(value >> 8); b = (byte)value; }
        }

        public Vector3 ToVector3() { return new Vector3(r / 255f, g / 255f, b / 255f); }
        public Vector4 ToVector4() { return new Vector4(r / 255f, g / 255f, b / 255f, a / 255f); }

        public static Color Lerp(Color value1, Color value2, float amount)
        {
            return new Color(Vector4.Lerp(value1.ToVector4(), value2.ToVector4(), MathHelper.Clamp(amount, 0f, 1f)));
        }

        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color TransparentWhite { get { return new Color(255, 255, 255, 0); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color Purple { get { return new Color(128, 0, 128); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color DarkGray { get { return new Color(169, 169, 169); } }
        public static Color LightGray { get { return new Color(211, 211, 211); } }
        public static Color DarkSlateBlue { get { return new Color(72, 61, 139); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237); } }

        public static bool operator ==(Color a, Color b) { return a.PackedValue == b.PackedValue; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public bool Equals(Color other) { return this == other; }
        public override bool Equals(object obj) { return obj is Color && this == (Color)obj; }
        public override int GetHashCode() { return (int)PackedValue; }
        public override string ToString() { return "{R:" + r + " G:" + g + " B:" + b + " A:" + a + "}"; }
    }
}
