using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TomShane.Neoforce.Controls;

using EventArgs = TomShane.Neoforce.Controls.EventArgs;
using EventHandler = TomShane.Neoforce.Controls.EventHandler;

namespace Hideout
{
    /// <summary>
    /// Shown at a game over whose score is a new high score: takes the player's name, adds the
    /// score to the high scores and then opens the game over menu.
    /// </summary>
    public class SubmitScoreMenu : Menu
    {
        private Gameplay gameplay;
        private LevelState levelState;
        private GameOverMenu.GameOverReasonType gameOverReason;
        private int score;
        private int level;

        private Label lblHighScore;
        private Label lblName;
        private TextBox txtName;
        private Button btnSubmit;

        public SubmitScoreMenu(Core core, Menu parent, Gameplay gameplay, LevelState levelState, GameOverMenu.GameOverReasonType gameOverReason, int score, int level)
            : base(core, parent)
        {
            this.gameplay = gameplay;
            this.levelState = levelState;
            this.gameOverReason = gameOverReason;
            this.score = score;
            this.level = level;

            // The label is created by Initialize, which has run in the base constructor.
            lblHighScore.Text = "Your score of " + score + "\nis a high score!";
        }

        public override void Initialize()
        {
            base.Initialize();

            // Back would leave the game over without a menu, so the only way out is Submit.
            BackEnabled = false;

            // The window is sized before CenterControl, so centering uses the final size.
            window.Width = 400;
            window.Height = 260;
            CenterControl(window);

            lblHighScore = new Label(guiManager);
            lblHighScore.Init();
            lblHighScore.Width = window.Width;
            lblHighScore.Height = 80;
            lblHighScore.Top = 20;
            lblHighScore.Left = 0;
            lblHighScore.Alignment = Alignment.TopCenter;
            // A copy of the skin is made before the font is swapped, so the shared label skin is
            // not changed.
            lblHighScore.Skin = new SkinControl(lblHighScore.Skin);
            lblHighScore.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblHighScore.TextColor = Color.Black;
            lblHighScore.Parent = window;
            lblHighScore.Text = "";
            window.Add(lblHighScore);

            lblName = new Label(guiManager);
            lblName.Init();
            lblName.Width = 300;
            lblName.Height = 20;
            lblName.Top = 110;
            lblName.Left = window.Width / 2 - lblName.Width / 2;
            lblName.TextColor = Color.Black;
            lblName.Parent = window;
            lblName.Text = "Enter your name:";
            window.Add(lblName);

            txtName = new TextBox(guiManager);
            txtName.Init();
            txtName.Parent = window;
            txtName.Width = 300;
            txtName.Top = lblName.Top + lblName.Height + 5;
            txtName.Left = window.Width / 2 - txtName.Width / 2;
            txtName.Text = "";

            btnSubmit = new Button(guiManager);
            btnSubmit.Init();
            btnSubmit.Text = "Submit";
            btnSubmit.Parent = window;
            btnSubmit.Width = 150;
            btnSubmit.Height = 40;
            btnSubmit.Top = 200;
            btnSubmit.Left = window.Width / 2 - btnSubmit.Width / 2;
            btnSubmit.Click += new EventHandler(btnSubmit_Click);

            // The name box starts focused so the player can type straight away.
            txtName.Focused = true;
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // TryToAddHighScore writes the high scores file when the table changes.
            core.HighScoresObject.TryToAddHighScore(core, new HighScore { Score = score, Level = level, Name = txtName.Text });

            // Dispose (run by Close) clears levelState, so it is kept here first.
            LevelState levelState = this.levelState;

            Close();

            // The game over menu is tracked by the gameplay like the one Gameplay.GameOver opens,
            // so Gameplay.Close closes it.
            GameOverMenu gameOverMenu = new GameOverMenu(core, null, gameplay, levelState, gameOverReason, score);
            gameplay.menus.Add(gameOverMenu);
            gameOverMenu.OnClose += gameOverMenu_OnClose;
        }

        /// <summary>
        /// Does what Gameplay's own handler does for the menus it opens: the closed menu leaves
        /// the gameplay's list and the handler is unhooked.
        /// </summary>
        private void gameOverMenu_OnClose(object sender, System.EventArgs e)
        {
            Menu gameOverMenu = sender as Menu;
            gameplay.menus.Remove(gameOverMenu);
            gameOverMenu.OnClose -= gameOverMenu_OnClose;

            gameplay = null;
        }

        public override void Close()
        {
            if (!Closed)
            {
                btnSubmit.Click -= new EventHandler(btnSubmit_Click);
            }

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Assumes Initialize has run; the controls are created there. gameplay is kept for the
            // game over menu's OnClose handler, which lets go of it.
            levelState = null;

            lblHighScore.Dispose();
            lblHighScore = null;
            lblName.Dispose();
            lblName = null;
            txtName.Dispose();
            txtName = null;
            btnSubmit.Dispose();
            btnSubmit = null;

            base.Dispose(disposing);
        }
    }
}
