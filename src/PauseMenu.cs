using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TomShane.Neoforce.Controls;

using EventArgs = TomShane.Neoforce.Controls.EventArgs;
using EventHandler = TomShane.Neoforce.Controls.EventHandler;

namespace Hideout
{
    /// <summary>
    /// Menu shown while the gameplay is paused. Resume (or Back) unpauses the gameplay, which
    /// closes this menu; Quit asks for confirmation first.
    /// </summary>
    public class PauseMenu : Menu
    {
        private Gameplay gameplay;

        private Label lblPaused;
        private Button btnResume;
        private Button btnQuit;

        // The quit confirmation opened above this menu, if any
        private ConfirmationQuitMenu confirmationQuitMenu;

        public PauseMenu(Core core, Menu parent, Gameplay gameplay)
            : base(core, parent)
        {
            this.gameplay = gameplay;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Back is handled in Update, because it must unpause the gameplay rather than only
            // close this menu.
            BackEnabled = false;

            // The window is sized before CenterControl, so centering uses the final size.
            window.Width = 280;
            window.Height = 200;
            CenterControl(window);

            lblPaused = new Label(guiManager);
            lblPaused.Init();
            lblPaused.Width = window.Width;
            lblPaused.Height = 40;
            lblPaused.Top = 15;
            lblPaused.Left = 0;
            lblPaused.Alignment = Alignment.TopCenter;
            // A copy of the skin is made before the font is swapped, so the shared label skin is
            // not changed.
            lblPaused.Skin = new SkinControl(lblPaused.Skin);
            lblPaused.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblPaused.TextColor = Color.Black;
            lblPaused.Parent = window;
            lblPaused.Text = "Paused";
            window.Add(lblPaused);

            btnResume = new Button(guiManager);
            btnResume.Init();
            btnResume.Text = "Resume";
            btnResume.Parent = window;
            btnResume.Width = 180;
            btnResume.Height = 40;
            btnResume.Top = 75;
            // Centres the button in the window: 280 / 2 - 180 / 2 = 50.
            btnResume.Left = window.Width / 2 - btnResume.Width / 2;
            btnResume.Click += new EventHandler(btnResume_Click);

            btnQuit = new Button(guiManager);
            btnQuit.Init();
            btnQuit.Text = "Quit";
            btnQuit.Parent = window;
            btnQuit.Width = 180;
            btnQuit.Height = 40;
            btnQuit.Top = btnResume.Top + btnResume.Height + 15;
            btnQuit.Left = window.Width / 2 - btnQuit.Width / 2;
            btnQuit.Click += new EventHandler(btnQuit_Click);

            // Resume starts focused, the choice that keeps the game running.
            btnResume.Focused = true;
        }

        public override void Update(GameTime gameTime)
        {
            // Back resumes as the Resume button does. The window is hidden while the quit
            // confirmation is open, so Back is ignored then. The pause key is left to Gameplay,
            // which already unpauses on it; unpausing here too would let Gameplay pause again on
            // the same press.
            if (!Closed && window != null && window.Visible &&
                InputKeys.ButtonPress(InputKeys.PlayerActions.Back) &&
                !InputKeys.ButtonPress(InputKeys.PlayerActions.Pause))
            {
                gameplay.UnpauseGame();
            }

            base.Update(gameTime);
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            // UnpauseGame closes this menu.
            gameplay.UnpauseGame();
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            // The confirmation hides this window; its Yes closes the gameplay (and so this menu)
            // and its No closes it and shows this window again.
            confirmationQuitMenu = new ConfirmationQuitMenu(core, this, gameplay);
            confirmationQuitMenu.OnClose += confirmationQuitMenu_OnClose;
        }

        private void confirmationQuitMenu_OnClose(object sender, System.EventArgs e)
        {
            confirmationQuitMenu.OnClose -= confirmationQuitMenu_OnClose;
            confirmationQuitMenu = null;

            // Back from the confirmation: the focus returns to this menu.
            if (!Closed)
            {
                btnResume.Focused = true;
            }
        }

        public override void Close()
        {
            if (!Closed)
            {
                btnResume.Click -= new EventHandler(btnResume_Click);
                btnQuit.Click -= new EventHandler(btnQuit_Click);

                // A confirmation that is still open is closed too, so it does not outlive this
                // menu.
                if (confirmationQuitMenu != null)
                {
                    confirmationQuitMenu.OnClose -= confirmationQuitMenu_OnClose;
                    if (!confirmationQuitMenu.Closed)
                    {
                        confirmationQuitMenu.Close();
                    }
                    confirmationQuitMenu = null;
                }
            }

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Assumes Initialize has run; the controls are created there.
            gameplay = null;
            confirmationQuitMenu = null;

            lblPaused.Dispose();
            lblPaused = null;
            btnResume.Dispose();
            btnResume = null;
            btnQuit.Dispose();
            btnQuit = null;

            base.Dispose(disposing);
        }
    }
}
