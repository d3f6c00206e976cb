using System;
using Microsoft.Xna.Framework;

namespace Hideout
{
    /// <summary>
    /// Angle helpers for turning the box, the camera and the other game objects about the Y axis.
    /// </summary>
    public static class HMathHelper
    {
        #region Angles
        /// <summary>
        /// The yaw whose rotation about Y turns Vector3.Forward onto the vector's direction on the
        /// XZ plane; Y is ignored. GameObject's Rotation setter turns Forward by this same angle,
        /// so setting Direction and reading it back agree. Forward gives 0, Left gives Pi/2,
        /// Right gives -Pi/2; the result lies in -Pi..Pi, and a vector with no XZ part gives 0.
        /// </summary>
        public static float GetAngleFromVector(Vector3 vector)
        {
            if (vector.X == 0 && vector.Z == 0)
            {
                return 0;
            }

            // Forward (0,0,-1) turned by the yaw a becomes (-sin a, 0, -cos a).
            return (float)Math.Atan2(-vector.X, -vector.Z);
        }

        /// <summary>
        /// The smallest absolute difference between two angles, wrapping at 2 Pi, so the result
        /// is 0..Pi. For example 3 and -3 are about 0.28 apart, not 6.
        /// </summary>
        public static float DifferenceBetweenAngles(float angle1, float angle2)
        {
            float difference = Math.Abs(angle1 - angle2) % MathHelper.TwoPi;

            if (difference > MathHelper.Pi)
            {
                difference = MathHelper.TwoPi - difference;
            }

            return difference;
        }
        #endregion
    }
}
