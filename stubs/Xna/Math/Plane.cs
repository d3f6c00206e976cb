// Stand-in for the XNA Framework 3.1: Plane (Normal . p + D = 0; Front is the side the normal points to).
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Plane
    {
        public Vector3 Normal;
        public float D;

        public Plane(float a, float b, float c, float d) { Normal = new Vector3(a, b, c); D = d; }

        public void Normalize()
        {
            float factor = 1f / Normal.Length();
            Normal *= factor;
            D *= factor;
        }

        public float DotCoordinate(Vector3 value) { return Vector3.Dot(Normal, value) + D; }

        public PlaneIntersectionType Intersects(BoundingBox box)
        {
            // The box corners farthest along and against the normal.
            Vector3 far = new Vector3(Normal.X >= 0 ? box.Max.X : box.Min.X, Normal.Y >= 0 ? box.Max.Y : box.Min.Y, Normal.Z >= 0 ? box.Max.Z : box.Min.Z);
            Vector3 near = new Vector3(Normal.X >= 0 ? box.Min.X : box.Max.X, Normal.Y >= 0 ? box.Min.Y : box.Max.Y, Normal.Z >= 0 ? box.Min.Z : box.Max.Z);
            if (DotCoordinate(near) > 0) return PlaneIntersectionType.Front;
            if (DotCoordinate(far) < 0) return PlaneIntersectionType.Back;
            return PlaneIntersectionType.Intersecting;
        }

        public PlaneIntersectionType Intersects(BoundingSphere sphere)
        {
            float distance = DotCoordinate(sphere.Center);
            if (distance > sphere.Radius) return PlaneIntersectionType.Front;
            if (distance < -sphere.Radius) return PlaneIntersectionType.Back;
            return PlaneIntersectionType.Intersecting;
        }
    }
}
