// Replacement for Neoforce Controls: Button and CheckBox
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TomShane.Neoforce.Controls
{
    public class Button : Control
    {
        public Button(Manager manager) : base(manager)
        {
        }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            Color fill = BackColor;
            if (Manager.PressedControl == this && Manager.HoveredControl == this) fill = Renderer.Mix(fill, Color.Black, 0.2f);
            else if (Manager.HoveredControl == this) fill = Renderer.Mix(fill, Color.White, 0.35f);
            // Controls are drawn here as a flat colour with a one-pixel frame taken from the
            // skin's colours, whereas Neoforce Controls draws them from images in the skin.
            r.Fill(rect, Faded(fill));
            r.Frame(rect, Faded(Skin.Layers[0].BorderColor), 1);
            r.Text(Font, Text, rect, Alignment.MiddleCenter, Faded(TextColor));
        }
    }

    public class CheckBox : Control
    {
        private bool isChecked;

        public event EventHandler CheckedChanged;

        public CheckBox(Manager manager) : base(manager)
        {
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (CheckedChanged != null) CheckedChanged(this, new EventArgs());
            }
        }

        internal override void DoClick()
        {
            Checked = !Checked;
            base.DoClick();
        }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            int size = System.Math.Min(14, rect.Height);
            Rectangle box = new Rectangle(rect.X, rect.Y + (rect.Height - size) / 2, size, size);
            Color fill = Manager.HoveredControl == this ? Renderer.Mix(BackColor, Color.White, 0.35f) : BackColor;
            r.Fill(box, Faded(fill));
            r.Frame(box, Faded(Skin.Layers[0].BorderColor), 1);
            if (isChecked)
            {
                r.Fill(new Rectangle(box.X + 3, box.Y + 3, size - 6, size - 6), Faded(TextColor));
            }
            r.Text(Font, Text, new Rectangle(rect.X + size + 4, rect.Y, rect.Width - size - 4, rect.Height), Alignment.MiddleLeft, Faded(TextColor));
        }
    }
}
