// Stand-in for the XNA Framework 3.1: Vector2.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }
        public Vector2(float value) { X = value; Y = value; }

        public static Vector2 Zero { get { return new Vector2(); } }
        public static Vector2 One { get { return new Vector2(1f, 1f); } }
        public static Vector2 UnitX { get { return new Vector2(1f, 0f); } }
        public static Vector2 UnitY { get { return new Vector2(0f, 1f); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public float LengthSquared() { return X * X + Y * Y; }
        public void Normalize() { this = Normalize(this); }

        public static Vector2 Normalize(Vector2 value) { return value / value.Length(); }
        public static float Dot(Vector2 value1, Vector2 value2) { return value1.X * value2.X + value1.Y * value2.Y; }
        public static float Distance(Vector2 value1, Vector2 value2) { return (value1 - value2).Length(); }
        public static float DistanceSquared(Vector2 value1, Vector2 value2) { return (value1 - value2).LengthSquared(); }
        public static Vector2 Lerp(Vector2 value1, Vector2 value2, float amount) { return value1 + (value2 - value1) * amount; }
        public static Vector2 Min(Vector2 value1, Vector2 value2) { return new Vector2(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y)); }
        public static Vector2 Max(Vector2 value1, Vector2 value2) { return new Vector2(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y)); }

        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            return new Vector2(position.X * matrix.M11 + position.Y * matrix.M21 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + matrix.M42);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator -(Vector2 value) { return new Vector2(-value.X, -value.Y); }
        public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
        public static Vector2 operator *(Vector2 value, float scale) { return new Vector2(value.X * scale, value.Y * scale); }
        public static Vector2 operator *(float scale, Vector2 value) { return value * scale; }
        public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.X / b.X, a.Y / b.Y); }
        public static Vector2 operator /(Vector2 value, float divider) { return value * (1f / divider); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public bool Equals(Vector2 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 7); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }
}
