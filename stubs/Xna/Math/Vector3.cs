// Stand-in for the XNA Framework 3.1: Vector3 (right-handed: Forward is -Z, Up is +Y, Right is +X).
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(float value) { X = value; Y = value; Z = value; }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 One { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 Up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 Right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 Forward { get { return new Vector3(0f, 0f, -1f); } }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public float LengthSquared() { return X * X + Y * Y + Z * Z; }
        public void Normalize() { this = Normalize(this); }

        public static Vector3 Normalize(Vector3 value) { return value / value.Length(); }
        public static float Dot(Vector3 vector1, Vector3 vector2) { return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z; }
        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(vector1.Y * vector2.Z - vector1.Z * vector2.Y,
                               vector1.Z * vector2.X - vector1.X * vector2.Z,
                               vector1.X * vector2.Y - vector1.Y * vector2.X);
        }
        public static float Distance(Vector3 value1, Vector3 value2) { return (value1 - value2).Length(); }
        public static float DistanceSquared(Vector3 value1, Vector3 value2) { return (value1 - value2).LengthSquared(); }
        public static Vector3 Negate(Vector3 value) { return -value; }
        public static Vector3 Min(Vector3 value1, Vector3 value2) { return new Vector3(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y), Math.Min(value1.Z, value2.Z)); }
        public static Vector3 Max(Vector3 value1, Vector3 value2) { return new Vector3(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y), Math.Max(value1.Z, value2.Z)); }
        public static Vector3 Clamp(Vector3 value1, Vector3 min, Vector3 max) { return Min(Max(value1, min), max); }

        /// <summary>Row vector times matrix: (x, y, z, 1) * matrix.</summary>
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                               position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        /// <summary>(x, y, z, 0) * matrix: rotation and scale, no translation.</summary>
        public static Vector3 TransformNormal(Vector3 normal, Matrix matrix)
        {
            return new Vector3(normal.X * matrix.M11 + normal.Y * matrix.M21 + normal.Z * matrix.M31,
                               normal.X * matrix.M12 + normal.Y * matrix.M22 + normal.Z * matrix.M32,
                               normal.X * matrix.M13 + normal.Y * matrix.M23 + normal.Z * matrix.M33);
        }

        /// <summary>
        /// Not a member of the XNA Framework's Vector3, which has no conversion to System.Numerics;
        /// only code in this assembly can call it.
        /// </summary>
        internal System.Numerics.Vector3 ToNumerics() { return new System.Numerics.Vector3(X, Y, Z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 value) { return new Vector3(-value.X, -value.Y, -value.Z); }
        public static Vector3 operator *(Vector3 value, float scale) { return new Vector3(value.X * scale, value.Y * scale, value.Z * scale); }
        public static Vector3 operator *(float scale, Vector3 value) { return value * scale; }
        public static Vector3 operator /(Vector3 value, float divider) { return value * (1f / divider); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public bool Equals(Vector3 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 14); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + "}"; }
    }
}
