/*
 * Builds a Neoforce Button from a position, size and caption, truncating fractional x and y toward
 * zero; it is returned without being added anywhere.
 */
using TomShane.Neoforce.Controls;
using Microsoft.Xna.Framework;

namespace Hideout
{
    public static class ButtonHelper
    {
        public static Button Init(float x, float y, int width, int height, string text, Manager manager)
        {
            Button button = new Button(manager);
            button.Left = (int)x;
            button.Top = (int)y;
            button.Width = width;
            button.Height = height;
            button.Text = text;

            return button;
        }
    }
}
