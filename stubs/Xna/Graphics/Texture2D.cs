// Stand-in for the XNA Framework 3.1: Texture2D (a System.Drawing bitmap).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D : IDisposable
    {
        private readonly Bitmap bitmap;
        private bool solidKnown;
        private System.Drawing.Color? solid;

        /// <summary>Wraps a bitmap, taking ownership of it (the content loader's way in).</summary>
        internal Texture2D(GraphicsDevice graphicsDevice, Bitmap bitmap)
        {
            // The device argument is ignored here, so the texture is only the bitmap and is not
            // tied to any device as it is in XNA.
            this.bitmap = bitmap;
        }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, new Bitmap(width, height, PixelFormat.Format32bppArgb))
        {
        }

        public int Width
        {
            get { return bitmap.Width; }
        }

        public int Height
        {
            get { return bitmap.Height; }
        }

        internal Bitmap Bitmap
        {
            get { return bitmap; }
        }

        /// <summary>The texture's one colour when every pixel is the same (drawn as a filled shape), else null.</summary>
        internal System.Drawing.Color? SolidColor
        {
            get
            {
                if (!solidKnown)
                {
                    solidKnown = true;
                    solid = FindSolidColor(ReadPixels());
                }
                return solid;
            }
        }

        /// <summary>Sets every pixel, row by row (T is Color).</summary>
        public void SetData<T>(T[] data) where T : struct
        {
            // Unlike XNA, which takes any element type that matches the surface format, only
            // Color[] is accepted here; elements past Width * Height are ignored.
            Color[] colors = data as Color[];
            if (colors == null)
            {
                throw new NotSupportedException("Texture2D.SetData takes Color[] here.");
            }
            int count = Width * Height;
            if (colors.Length < count)
            {
                throw new ArgumentException("Not enough data for the texture.");
            }
            int[] argb = new int[count];
            for (int i = 0; i < count; i++)
            {
                Color c = colors[i];
                argb[i] = (c.A << 24) | (c.R << 16) | (c.G << 8) | c.B;
            }
            BitmapData locked = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < Height; y++)
                {
                    Marshal.Copy(argb, y * Width, locked.Scan0 + y * locked.Stride, Width);
                }
            }
            finally
            {
                bitmap.UnlockBits(locked);
            }
            solidKnown = true;
            solid = FindSolidColor(argb);
        }

        private int[] ReadPixels()
        {
            int[] argb = new int[Width * Height];
            BitmapData locked = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < Height; y++)
                {
                    Marshal.Copy(locked.Scan0 + y * locked.Stride, argb, y * Width, Width);
                }
            }
            finally
            {
                bitmap.UnlockBits(locked);
            }
            return argb;
        }

        private static System.Drawing.Color? FindSolidColor(int[] argb)
        {
            for (int i = 1; i < argb.Length; i++)
            {
                if (argb[i] != argb[0])
                {
                    return null;
                }
            }
            return argb.Length == 0 ? (System.Drawing.Color?)null : System.Drawing.Color.FromArgb(argb[0]);
        }

        public void Dispose()
        {
            bitmap.Dispose();
        }
    }
}
