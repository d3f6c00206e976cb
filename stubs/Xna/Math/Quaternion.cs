// Stand-in for the XNA Framework 3.1: Quaternion.
using System;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public Quaternion(Vector3 vectorPart, float scalarPart) { X = vectorPart.X; Y = vectorPart.Y; Z = vectorPart.Z; W = scalarPart; }

        public static Quaternion Identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        internal N.Quaternion ToNumerics() { return new N.Quaternion(X, Y, Z, W); }
        internal static Quaternion FromNumerics(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

        public float Length() { return (float)Math.Sqrt(LengthSquared()); }
        public float LengthSquared() { return X * X + Y * Y + Z * Z + W * W; }
        public void Normalize() { this = Normalize(this); }

        public static Quaternion Normalize(Quaternion quaternion) { return FromNumerics(N.Quaternion.Normalize(quaternion.ToNumerics())); }
        public static Quaternion Conjugate(Quaternion value) { return FromNumerics(N.Quaternion.Conjugate(value.ToNumerics())); }
        public static Quaternion Inverse(Quaternion quaternion) { return FromNumerics(N.Quaternion.Inverse(quaternion.ToNumerics())); }
        public static float Dot(Quaternion quaternion1, Quaternion quaternion2) { return N.Quaternion.Dot(quaternion1.ToNumerics(), quaternion2.ToNumerics()); }

        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle) { return FromNumerics(N.Quaternion.CreateFromAxisAngle(axis.ToNumerics(), angle)); }
        public static Quaternion CreateFromYawPitchRoll(float yaw, float pitch, float roll) { return FromNumerics(N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll)); }
        public static Quaternion CreateFromRotationMatrix(Matrix matrix) { return FromNumerics(N.Quaternion.CreateFromRotationMatrix(matrix.ToNumerics())); }

        public static Quaternion Slerp(Quaternion quaternion1, Quaternion quaternion2, float amount) { return FromNumerics(N.Quaternion.Slerp(quaternion1.ToNumerics(), quaternion2.ToNumerics(), amount)); }
        public static Quaternion Lerp(Quaternion quaternion1, Quaternion quaternion2, float amount) { return FromNumerics(N.Quaternion.Lerp(quaternion1.ToNumerics(), quaternion2.ToNumerics(), amount)); }
        /// <summary>The rotation value1 followed by value2.</summary>
        public static Quaternion Concatenate(Quaternion value1, Quaternion value2) { return FromNumerics(N.Quaternion.Concatenate(value1.ToNumerics(), value2.ToNumerics())); }
        public static Quaternion Multiply(Quaternion quaternion1, Quaternion quaternion2) { return quaternion1 * quaternion2; }

        public static Quaternion operator *(Quaternion quaternion1, Quaternion quaternion2) { return FromNumerics(quaternion1.ToNumerics() * quaternion2.ToNumerics()); }
        public static Quaternion operator *(Quaternion quaternion, float scaleFactor) { return FromNumerics(quaternion.ToNumerics() * scaleFactor); }
        public static Quaternion operator +(Quaternion quaternion1, Quaternion quaternion2) { return FromNumerics(quaternion1.ToNumerics() + quaternion2.ToNumerics()); }
        public static Quaternion operator -(Quaternion quaternion1, Quaternion quaternion2) { return FromNumerics(quaternion1.ToNumerics() - quaternion2.ToNumerics()); }
        public static Quaternion operator -(Quaternion quaternion) { return FromNumerics(-quaternion.ToNumerics()); }
        public static bool operator ==(Quaternion a, Quaternion b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return this == other; }
        public override bool Equals(object obj) { return obj is Quaternion && this == (Quaternion)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 7) ^ (Z.GetHashCode() << 14) ^ (W.GetHashCode() << 21); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + " W:" + W + "}"; }
    }
}
