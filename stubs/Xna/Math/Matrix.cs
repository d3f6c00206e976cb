// Stand-in for the XNA Framework 3.1: Matrix (row vectors, right-handed; same layout as System.Numerics.Matrix4x4).
using System;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public Matrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        public static Matrix Identity { get { return new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1); } }

        internal N.Matrix4x4 ToNumerics()
        {
            return new N.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }

        internal static Matrix FromNumerics(N.Matrix4x4 m)
        {
            return new Matrix(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
                              m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44);
        }

        public static Matrix CreateTranslation(Vector3 position) { return CreateTranslation(position.X, position.Y, position.Z); }
        public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition)
        {
            Matrix m = Identity;
            m.M41 = xPosition; m.M42 = yPosition; m.M43 = zPosition;
            return m;
        }

        public static Matrix CreateScale(Vector3 scales) { return CreateScale(scales.X, scales.Y, scales.Z); }
        public static Matrix CreateScale(float xScale, float yScale, float zScale)
        {
            return new Matrix(xScale, 0, 0, 0, 0, yScale, 0, 0, 0, 0, zScale, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateRotationX(float radians) { return FromNumerics(N.Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return FromNumerics(N.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateRotationZ(float radians) { return FromNumerics(N.Matrix4x4.CreateRotationZ(radians)); }

        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return FromNumerics(N.Matrix4x4.CreateFromAxisAngle(axis.ToNumerics(), angle));
        }

        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            return FromNumerics(N.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return FromNumerics(N.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return FromNumerics(N.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix operator *(Matrix matrix1, Matrix matrix2) { return FromNumerics(matrix1.ToNumerics() * matrix2.ToNumerics()); }
        public static bool operator ==(Matrix matrix1, Matrix matrix2) { return matrix1.ToNumerics() == matrix2.ToNumerics(); }
        public static bool operator !=(Matrix matrix1, Matrix matrix2) { return !(matrix1 == matrix2); }

        public bool Equals(Matrix other) { return this == other; }
        public override bool Equals(object obj) { return obj is Matrix && this == (Matrix)obj; }
        public override int GetHashCode() { return ToNumerics().GetHashCode(); }

        public override string ToString()
        {
            return "{ {M11:" + M11 + " M12:" + M12 + " M13:" + M13 + " M14:" + M14 + "} " +
                   "{M21:" + M21 + " M22:" + M22 + " M23:" + M23 + " M24:" + M24 + "} " +
                   "{M31:" + M31 + " M32:" + M32 + " M33:" + M33 + " M34:" + M34 + "} " +
                   "{M41:" + M41 + " M42:" + M42 + " M43:" + M43 + " M44:" + M44 + "} }";
        }
    }
}
