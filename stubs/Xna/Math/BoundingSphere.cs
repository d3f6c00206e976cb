// Stand-in for the XNA Framework 3.1: BoundingSphere.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingSphere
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

        /// <summary>The sphere moved by the matrix; the radius grows by the largest axis scale.</summary>
        public BoundingSphere Transform(Matrix matrix)
        {
            float scale = Math.Max(new Vector3(matrix.M11, matrix.M12, matrix.M13).LengthSquared(),
                Math.Max(new Vector3(matrix.M21, matrix.M22, matrix.M23).LengthSquared(), new Vector3(matrix.M31, matrix.M32, matrix.M33).LengthSquared()));
            return new BoundingSphere(Vector3.Transform(Center, matrix), Radius * (float)Math.Sqrt(scale));
        }

        public bool Intersects(BoundingSphere sphere)
        {
            float reach = Radius + sphere.Radius;
            return Vector3.DistanceSquared(Center, sphere.Center) <= reach * reach;
        }

        public bool Intersects(BoundingBox box) { return box.Intersects(this); }
    }
}
