// Replacement for Neoforce Controls: Container and Window (a container with a caption)
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TomShane.Neoforce.Controls
{
    public class Container : Control
    {
        public int MaximumWidth;

        public Container(Manager manager) : base(manager)
        {
            CanFocus = false;
        }

        public override int Width
        {
            get { return base.Width; }
            set { base.Width = MaximumWidth > 0 && value > MaximumWidth ? MaximumWidth : value; }
        }
    }

    public class Window : Container
    {
        private const int Border = 4, Caption = 24;

        public Window(Manager manager) : base(manager)
        {
        }

        public void Center()
        {
            PresentationParameters pp = Manager.GraphicsDevice.PresentationParameters;
            Left = (pp.BackBufferWidth - Width) / 2;
            Top = (pp.BackBufferHeight - Height) / 2;
        }

        public void Close()
        {
            Hide();
            Manager.Remove(this);
        }

        internal override int MarginLeft { get { return Border; } }
        internal override int MarginTop { get { return Caption + Border; } }
        internal override int MarginBottom { get { return Border; } }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            // Border and caption in the border colour, the client area in the fill colour.
            r.Fill(rect, Faded(Skin.Layers[0].BorderColor));
            // The window and its caption are flat fills in this stub, where Neoforce Controls
            // draws them from skin images.
            r.Fill(new Rectangle(rect.X + Border, rect.Y + MarginTop, rect.Width - 2 * Border, rect.Height - MarginTop - Border), Faded(BackColor));
            r.Text(Font, Text, new Rectangle(rect.X + 8, rect.Y + Border, rect.Width - 16, Caption), Alignment.MiddleLeft, Faded(TextColor));
        }
    }
}
