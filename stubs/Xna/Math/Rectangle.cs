// Stand-in for the XNA Framework 3.1: Rectangle (integer, right and bottom edges exclusive).
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public static Rectangle Empty { get { return new Rectangle(); } }

        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }
        public Point Location { get { return new Point(X, Y); } set { X = value.X; Y = value.Y; } }

        public bool Contains(int x, int y) { return X <= x && x < Right && Y <= y && y < Bottom; }
        public bool Contains(Point value) { return Contains(value.X, value.Y); }
        public bool Contains(Rectangle value) { return X <= value.X && value.Right <= Right && Y <= value.Y && value.Bottom <= Bottom; }
        public bool Intersects(Rectangle value) { return value.X < Right && X < value.Right && value.Y < Bottom && Y < value.Bottom; }

        public void Offset(int offsetX, int offsetY) { X += offsetX; Y += offsetY; }
        public void Offset(Point amount) { Offset(amount.X, amount.Y); }
        public void Inflate(int horizontalAmount, int verticalAmount)
        {
            X -= horizontalAmount; Y -= verticalAmount;
            Width += horizontalAmount * 2; Height += verticalAmount * 2;
        }

        /// <summary>The overlap of the two, or Empty.</summary>
        public static Rectangle Intersect(Rectangle value1, Rectangle value2)
        {
            if (!value1.Intersects(value2)) return Empty;
            int left = Math.Max(value1.X, value2.X), top = Math.Max(value1.Y, value2.Y);
            return new Rectangle(left, top, Math.Min(value1.Right, value2.Right) - left, Math.Min(value1.Bottom, value2.Bottom) - top);
        }

        public static Rectangle Union(Rectangle value1, Rectangle value2)
        {
            int left = Math.Min(value1.X, value2.X), top = Math.Min(value1.Y, value2.Y);
            return new Rectangle(left, top, Math.Max(value1.Right, value2.Right) - left, Math.Max(value1.Bottom, value2.Bottom) - top);
        }

        public static bool operator ==(Rectangle a, Rectangle b) { return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height; }
        public static bool operator !=(Rectangle a, Rectangle b) { return !(a == b); }
        public bool Equals(Rectangle other) { return this == other; }
        public override bool Equals(object obj) { return obj is Rectangle && this == (Rectangle)obj; }
        public override int GetHashCode() { return X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}"; }
    }
}
