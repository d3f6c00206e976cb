// Stand-in for the XNA Framework 3.1: BoundingSphere.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingSphere : IEquatable<BoundingSphere>
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius)
        {
            if (radius < 0f) throw new ArgumentException("The radius must not be negative.", "radius");
            Center = center;
            Radius = radius;
        }

        /// <summary>The smallest sphere holding both spheres.</summary>
        public static BoundingSphere CreateMerged(BoundingSphere original, BoundingSphere additional)
        {
            Vector3 between = additional.Center - original.Center;
            float distance = between.Length();
            if (original.Radius + additional.Radius >= distance)
            {
                if (original.Radius - additional.Radius >= distance) return original;
                if (additional.Radius - original.Radius >= distance) return additional;
            }
            Vector3 direction = between / distance;
            float low = Math.Min(-original.Radius, distance - additional.Radius);
            float high = Math.Max(original.Radius, distance + additional.Radius);
            BoundingSphere result;
            result.Radius = (high - low) * 0.5f;
            result.Center = original.Center + direction * (low + result.Radius);
            return result;
        }

        public static BoundingSphere CreateFromBoundingBox(BoundingBox box)
        {
            Vector3 center = (box.Min + box.Max) * 0.5f;
            return new BoundingSphere(center, Vector3.Distance(center, box.Max));
        }

        /// <summary>A sphere around the points' bounding box (not the smallest one, but holding every point).</summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            BoundingBox box = BoundingBox.CreateFromPoints(points);
            Vector3 center = (box.Min + box.Max) * 0.5f;
            float radiusSquared = 0f;
            foreach (Vector3 p in points) radiusSquared = Math.Max(radiusSquared, Vector3.DistanceSquared(center, p));
            return new BoundingSphere(center, (float)Math.Sqrt(radiusSquared));
        }

        /// <summary>The sphere moved by the matrix; the radius grows by the matrix's largest axis scale.</summary>
        public BoundingSphere Transform(Matrix matrix)
        {
            float scaleSquared = Math.Max(matrix.M11 * matrix.M11 + matrix.M12 * matrix.M12 + matrix.M13 * matrix.M13,
                                 Math.Max(matrix.M21 * matrix.M21 + matrix.M22 * matrix.M22 + matrix.M23 * matrix.M23,
                                          matrix.M31 * matrix.M31 + matrix.M32 * matrix.M32 + matrix.M33 * matrix.M33));
            BoundingSphere result;
            result.Center = Vector3.Transform(Center, matrix);
            result.Radius = Radius * (float)Math.Sqrt(scaleSquared);
            return result;
        }

        public ContainmentType Contains(Vector3 point)
        {
            return Vector3.DistanceSquared(point, Center) <= Radius * Radius ? ContainmentType.Contains : ContainmentType.Disjoint;
        }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            float distance = Vector3.Distance(Center, sphere.Center);
            if (Radius + sphere.Radius < distance) return ContainmentType.Disjoint;
            if (Radius - sphere.Radius < distance) return ContainmentType.Intersects;
            return ContainmentType.Contains;
        }

        public ContainmentType Contains(BoundingBox box)
        {
            if (!box.Intersects(this)) return ContainmentType.Disjoint;
            foreach (Vector3 corner in box.GetCorners())
                if (Contains(corner) == ContainmentType.Disjoint) return ContainmentType.Intersects;
            return ContainmentType.Contains;
        }

        public bool Intersects(BoundingSphere sphere)
        {
            float reach = Radius + sphere.Radius;
            return Vector3.DistanceSquared(Center, sphere.Center) <= reach * reach;
        }

        public bool Intersects(BoundingBox box) { return box.Intersects(this); }
        public PlaneIntersectionType Intersects(Plane plane) { return plane.Intersects(this); }

        public static bool operator ==(BoundingSphere a, BoundingSphere b) { return a.Center == b.Center && a.Radius == b.Radius; }
        public static bool operator !=(BoundingSphere a, BoundingSphere b) { return !(a == b); }
        public bool Equals(BoundingSphere other) { return this == other; }
        public override bool Equals(object obj) { return obj is BoundingSphere && this == (BoundingSphere)obj; }
        public override int GetHashCode() { return Center.GetHashCode() ^ Radius.GetHashCode(); }
        public override string ToString() { return "{Center:" + Center + " Radius:" + Radius + "}"; }
    }
}
