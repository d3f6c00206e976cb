// Stand-in for the XNA Framework 3.1: BoundingFrustum (six planes of a view * projection matrix, normals pointing out).
namespace Microsoft.Xna.Framework
{
    public class BoundingFrustum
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
    }
}
