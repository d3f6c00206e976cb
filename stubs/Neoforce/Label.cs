// Replacement for Neoforce Controls: Label, text in its skin font with an alignment
using Microsoft.Xna.Framework;

namespace TomShane.Neoforce.Controls
{
    public class Label : Control
    {
        public Alignment Alignment = Alignment.MiddleLeft;

        public Label(Manager manager) : base(manager)
        {
            CanFocus = false;
            Passive = true;
        }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            r.Text(Font, Text, rect, Alignment, Faded(TextColor));
        }
    }
}
