// Stand-in for the XNA Framework 3.1: GameWindow (the game's window; its title is the game's name).
using System.Reflection;

namespace Microsoft.Xna.Framework
{
    public class GameWindow
    {
        private readonly GameForm form;
        private string title;

        internal GameWindow(GameForm form)
        {
            this.form = form;
            Assembly entry = Assembly.GetEntryAssembly();
            Title = entry != null ? entry.GetName().Name : "Game";
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value ?? "";
                form.Text = title;
            }
        }
    }
}
