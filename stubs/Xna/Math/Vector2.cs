// Stand-in for the XNA Framework 3.1: Vector2.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only the fields, constructor and Zero exist here; XNA's Vector2 also has operators, Length
    /// and more.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(); } }
    }
}
