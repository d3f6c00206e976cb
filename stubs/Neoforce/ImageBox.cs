// Replacement for Neoforce Controls: ImageBox, a picture drawn normal (cropped) or stretched
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TomShane.Neoforce.Controls
{
    public class ImageBox : Control
    {
        public Texture2D Image;
        public SizeMode SizeMode = SizeMode.Normal;

        public ImageBox(Manager manager) : base(manager)
        {
            CanFocus = false;
        }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            r.Fill(rect, Faded(BackColor));
            if (Image == null) return;
            if (SizeMode == SizeMode.Stretched)
            {
                r.Image(Image, rect, null, Faded(Color));
            }
            else
            {
                // Normal: the image at its own size from the top left, cut off at the control's edges.
                int w = System.Math.Min(rect.Width, Image.Width), h = System.Math.Min(rect.Height, Image.Height);
                if (w > 0 && h > 0)
                {
                    r.Image(Image, new Rectangle(rect.X, rect.Y, w, h), new Rectangle(0, 0, w, h), Faded(Color));
                }
            }
        }
    }
}
