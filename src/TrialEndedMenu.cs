using System;

namespace Hideout
{
    /// <summary>
    /// Menu for the end of the trial. LevelCompleteMenu keeps a field of it and closes it; nothing
    /// in the game opens it.
    /// </summary>
    public class TrialEndedMenu : Menu
    {
        public TrialEndedMenu(Core core, Menu parent)
            : base(core, parent)
        {
        }
    }
}
