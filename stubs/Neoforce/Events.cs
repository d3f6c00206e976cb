// Replacement for Neoforce Controls: event delegates and their argument types
using Microsoft.Xna.Framework.Input;

namespace TomShane.Neoforce.Controls
{
    public delegate void EventHandler(object sender, EventArgs e);
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class EventArgs : System.EventArgs
    {
    }

    /// <summary>
    /// Empty in this stub, while Neoforce Controls' MouseEventArgs carries the mouse position and
    /// button.
    /// </summary>
    public class MouseEventArgs : EventArgs
    {
    }

    public class KeyEventArgs : EventArgs
    {
        public Keys Key;

        internal KeyEventArgs(Keys key)
        {
            Key = key;
        }
    }
}
