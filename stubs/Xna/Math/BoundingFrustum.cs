// Stand-in for the XNA Framework 3.1: BoundingFrustum (six planes of a view * projection matrix, normals pointing out).
using System;

namespace Microsoft.Xna.Framework
{
    public class BoundingFrustum : IEquatable<BoundingFrustum>
    {
        private Matrix matrix;
        private readonly Plane[] planes = new Plane[6];

        public BoundingFrustum(Matrix value)
        {
            Matrix = value;
        }

        public Matrix Matrix
        {
            get { return matrix; }
            set
            {
                matrix = value;
                Matrix m = value;
                // A point p is inside when, for clip = p * m: 0 <= z <= w, -w <= x <= w, -w <= y <= w.
                planes[0] = MakePlane(-m.M13, -m.M23, -m.M33, -m.M43);                                   // near
                planes[1] = MakePlane(m.M13 - m.M14, m.M23 - m.M24, m.M33 - m.M34, m.M43 - m.M44);       // far
                planes[2] = MakePlane(-m.M14 - m.M11, -m.M24 - m.M21, -m.M34 - m.M31, -m.M44 - m.M41);   // left
                planes[3] = MakePlane(m.M11 - m.M14, m.M21 - m.M24, m.M31 - m.M34, m.M41 - m.M44);       // right
                planes[4] = MakePlane(m.M12 - m.M14, m.M22 - m.M24, m.M32 - m.M34, m.M42 - m.M44);       // top
                planes[5] = MakePlane(-m.M14 - m.M12, -m.M24 - m.M22, -m.M34 - m.M32, -m.M44 - m.M42);   // bottom
            }
        }

        private static Plane MakePlane(float a, float b, float c, float d)
        {
            Plane p = new Plane(a, b, c, d);
            p.Normalize();
            return p;
        }

        public Plane Near { get { return planes[0]; } }
        public Plane Far { get { return planes[1]; } }
        public Plane Left { get { return planes[2]; } }
        public Plane Right { get { return planes[3]; } }
        public Plane Top { get { return planes[4]; } }
        public Plane Bottom { get { return planes[5]; } }

        public ContainmentType Contains(Vector3 point)
        {
            foreach (Plane p in planes)
                if (p.DotCoordinate(point) > 0) return ContainmentType.Disjoint;
            return ContainmentType.Contains;
        }

        public ContainmentType Contains(BoundingBox box)
        {
            bool crossing = false;
            foreach (Plane p in planes)
            {
                PlaneIntersectionType side = p.Intersects(box);
                if (side == PlaneIntersectionType.Front) return ContainmentType.Disjoint;
                if (side == PlaneIntersectionType.Intersecting) crossing = true;
            }
            return crossing ? ContainmentType.Intersects : ContainmentType.Contains;
        }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            bool crossing = false;
            foreach (Plane p in planes)
            {
                PlaneIntersectionType side = p.Intersects(sphere);
                if (side == PlaneIntersectionType.Front) return ContainmentType.Disjoint;
                if (side == PlaneIntersectionType.Intersecting) crossing = true;
            }
            return crossing ? ContainmentType.Intersects : ContainmentType.Contains;
        }

        public bool Intersects(BoundingBox box) { return Contains(box) != ContainmentType.Disjoint; }
        public bool Intersects(BoundingSphere sphere) { return Contains(sphere) != ContainmentType.Disjoint; }

        public bool Equals(BoundingFrustum other) { return other != null && matrix == other.matrix; }
        public override bool Equals(object obj) { return Equals(obj as BoundingFrustum); }
        public override int GetHashCode() { return matrix.GetHashCode(); }
        public override string ToString() { return "{Near:" + Near + " Far:" + Far + " Left:" + Left + " Right:" + Right + " Top:" + Top + " Bottom:" + Bottom + "}"; }
    }
}
