using System;
using System.Collections.Generic;
using TomShane.Neoforce.Controls;

using EventArgs = TomShane.Neoforce.Controls.EventArgs;
using EventHandler = TomShane.Neoforce.Controls.EventHandler;

namespace Hideout
{
    /// <summary>
    /// The menu of the main screen: opens the start game, how to play, high scores and credits
    /// menus, or quits the game.
    /// </summary>
    public class MainMenu : Menu
    {
        private MainScreen mainScreen;

        private Button btnStartGame;
        private Button btnHowToPlay;
        private Button btnHighScores;
        private Button btnCredits;
        private Button btnQuit;

        // Menus opened from this one. The main screen closes only this menu, so these are closed
        // with it.
        private List<Menu> subMenus;

        // The button that opened the newest sub menu; it gets the focus back when that menu closes.
        private Button btnLastClicked;

        public MainMenu(Core core, MainScreen mainScreen)
            : base(core, null)
        {
            this.mainScreen = mainScreen;
        }

        public override void Initialize()
        {
            base.Initialize();

            // This is the root menu of the main screen, so there is nothing to go back to.
            BackEnabled = false;

            subMenus = new List<Menu>();

            // The window is sized before centering, because CenterControl uses the current size.
            window.Width = 300;
            window.Height = 320;
            CenterControl(window);

            btnStartGame = new Button(guiManager);
            btnStartGame.Init();
            btnStartGame.Text = "Start Game";
            btnStartGame.Parent = window;
            btnStartGame.Width = 200;
            btnStartGame.Height = 40;
            btnStartGame.Top = 30;
            // Centres the button in the window: 300 / 2 - 200 / 2 = 50.
            btnStartGame.Left = window.Width / 2 - btnStartGame.Width / 2;
            btnStartGame.Click += new EventHandler(btnStartGame_Click);

            btnHowToPlay = new Button(guiManager);
            btnHowToPlay.Init();
            btnHowToPlay.Text = "How To Play";
            btnHowToPlay.Parent = window;
            btnHowToPlay.Width = 200;
            btnHowToPlay.Height = 40;
            // Each button sits 15 pixels below the one above it.
            btnHowToPlay.Top = btnStartGame.Top + btnStartGame.Height + 15;
            btnHowToPlay.Left = window.Width / 2 - btnHowToPlay.Width / 2;
            btnHowToPlay.Click += new EventHandler(btnHowToPlay_Click);

            btnHighScores = new Button(guiManager);
            btnHighScores.Init();
            btnHighScores.Text = "High Scores";
            btnHighScores.Parent = window;
            btnHighScores.Width = 200;
            btnHighScores.Height = 40;
            btnHighScores.Top = btnHowToPlay.Top + btnHowToPlay.Height + 15;
            btnHighScores.Left = window.Width / 2 - btnHighScores.Width / 2;
            btnHighScores.Click += new EventHandler(btnHighScores_Click);

            btnCredits = new Button(guiManager);
            btnCredits.Init();
            btnCredits.Text = "Credits";
            btnCredits.Parent = window;
            btnCredits.Width = 200;
            btnCredits.Height = 40;
            btnCredits.Top = btnHighScores.Top + btnHighScores.Height + 15;
            btnCredits.Left = window.Width / 2 - btnCredits.Width / 2;
            btnCredits.Click += new EventHandler(btnCredits_Click);

            btnQuit = new Button(guiManager);
            btnQuit.Init();
            btnQuit.Text = "Quit";
            btnQuit.Parent = window;
            btnQuit.Width = 200;
            btnQuit.Height = 40;
            btnQuit.Top = btnCredits.Top + btnCredits.Height + 15;
            btnQuit.Left = window.Width / 2 - btnQuit.Width / 2;
            btnQuit.Click += new EventHandler(btnQuit_Click);

            // The first button starts focused so keyboard or pad input has a target.
            btnStartGame.Focused = true;
        }

        private void btnStartGame_Click(object sender, EventArgs e)
        {
            OpenSubMenu(new StartGameMenu(core, this, mainScreen), btnStartGame);
        }

        private void btnHowToPlay_Click(object sender, EventArgs e)
        {
            OpenSubMenu(new HowToPlayMenu(core, this), btnHowToPlay);
        }

        private void btnHighScores_Click(object sender, EventArgs e)
        {
            OpenSubMenu(new HighScoresMenu(core, this), btnHighScores);
        }

        private void btnCredits_Click(object sender, EventArgs e)
        {
            OpenSubMenu(new CreditsMenu(core, this), btnCredits);
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            core.Exit();
        }

        /// <summary>
        /// Keeps track of a menu opened from this one. The sub menu has already hidden this
        /// window in its constructor.
        /// </summary>
        private void OpenSubMenu(Menu subMenu, Button button)
        {
            btnLastClicked = button;
            subMenu.OnClose += subMenu_OnClose;
            subMenus.Add(subMenu);
        }

        /// <summary>
        /// A sub menu closed and this window is visible again, so the button that opened it gets
        /// the focus back.
        /// </summary>
        private void subMenu_OnClose(object sender, System.EventArgs e)
        {
            Menu subMenu = sender as Menu;
            subMenu.OnClose -= subMenu_OnClose;
            subMenus.Remove(subMenu);

            if (!Closed && btnLastClicked != null)
            {
                btnLastClicked.Focused = true;
            }
        }

        public override void Close()
        {
            if (!Closed)
            {
                btnStartGame.Click -= new EventHandler(btnStartGame_Click);
                btnHowToPlay.Click -= new EventHandler(btnHowToPlay_Click);
                btnHighScores.Click -= new EventHandler(btnHighScores_Click);
                btnCredits.Click -= new EventHandler(btnCredits_Click);
                btnQuit.Click -= new EventHandler(btnQuit_Click);

                // Close all submenus; the handler is detached first so closing them does not
                // change the list while it is being looped.
                foreach (Menu subMenu in this.subMenus)
                {
                    subMenu.OnClose -= subMenu_OnClose;
                    if (!subMenu.Closed)
                    {
                        subMenu.Close();
                    }
                }

                this.subMenus.Clear();
            }

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposal assumes Initialize has run, since the controls are used without a null
            // check.
            this.mainScreen = null;
            this.btnLastClicked = null;

            btnStartGame.Dispose();
            btnStartGame = null;
            btnHowToPlay.Dispose();
            btnHowToPlay = null;
            btnHighScores.Dispose();
            btnHighScores = null;
            btnCredits.Dispose();
            btnCredits = null;
            btnQuit.Dispose();
            btnQuit = null;

            base.Dispose(disposing);
        }
    }
}
