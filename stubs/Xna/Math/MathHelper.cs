// Stand-in for the XNA Framework 3.1: MathHelper (float constants and helpers).
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float TwoPi = (float)(Math.PI * 2.0);
        public const float PiOver2 = (float)(Math.PI / 2.0);

        public static float ToRadians(float degrees) { return degrees * (Pi / 180f); }
        public static float Lerp(float value1, float value2, float amount) { return value1 + (value2 - value1) * amount; }
        public static float Clamp(float value, float min, float max) { return value > max ? max : (value < min ? min : value); }

        /// <summary>Cubic ease between the two values; amount is clamped to 0..1.</summary>
        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Clamp(amount, 0f, 1f);
            return Lerp(value1, value2, t * t * (3f - 2f * t));
        }
    }
}
