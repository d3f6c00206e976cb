/*
 * Builds and runs the end-of-game window shown after a round ends. The constructor stores the
 * score and the reason, and marks a high score when the score beats the lowest saved entry.
 * Initialize then creates the title, three hidden full-window hint images, the score labels, a
 * reason label and the Restart and Quit buttons. Each Update writes the final score and, based on
 * the stored reason, sets the reason text and reveals the matching hint image. Both buttons
 * disable GUI input, close the gameplay and add a new component; Close detaches the handlers and
 * Dispose releases every control.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using HModelShared;
using Microsoft.Xna.Framework.Graphics;
using TomShane.Neoforce.Controls;

namespace Hideout
{
    public class GameOverMenu : Menu
    {

        /// <summary>
        /// The running gameplay that both the Restart and Quit handlers close before switching
        /// screens.
        /// </summary>
        Gameplay gameplay;
        LevelState levelState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        public GameOverMenu(Core core, Menu parent, Gameplay gameplay, LevelState levelState, GameOverReasonType gameOverReason, int score)
            : base(core, parent)
        {
            this.gameplay = gameplay;
            this.levelState = levelState;
            this.gameOverReason = gameOverReason;
            this.score = score;
            // The score must be strictly greater than the lowest stored high score, so a score
            // equal to that entry does not show the "(High Score!)" label.
            if (score > core.HighScoresObject.GetLowestHighScore().Score)
            {
                isHighScore = true;
            }
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        public override void Initialize()
        {
            // The base call comes first, because every control below is parented to window and
            // sized from window.Width.
            base.Initialize();

            BackEnabled = false;

            subMenus = new List<Menu>();

            // Set window properties
            window.Width = 670;
            window.Height = 410;
            // Centering happens after the size is set, so it places the final 670 by 410 window.
            Menu.CenterControl(window);

            // Create the title image box
            imgTitle = new ImageBox(guiManager);
            imgTitle.Init();
            imgTitle.Width = 600;
            imgTitle.Height = 90;
            imgTitle.Parent = window;
            imgTitle.Top = 40;
            // Horizontal centering: 670 / 2 - 600 / 2 = 335 - 300 = 35 pixels from the left edge.
            // The score labels and the reason label use the same formula with a width of 600.
            imgTitle.Left = window.Width / 2 - imgTitle.Width / 2;
            imgTitle.Image = Textures.MenusGameOver;
            imgTitle.SizeMode = SizeMode.Stretched;



            // Invisibility paper text.
            imgInvisibility = new ImageBox(guiManager);
            imgInvisibility.Init();
            imgInvisibility.Width = 670;
            imgInvisibility.Height = 400;
            imgInvisibility.Parent = window;
            imgInvisibility.Top = 0;
            imgInvisibility.Left = 0;
            imgInvisibility.Image = Textures.MenusGameOverText_invisibility;
            // All three hint images cover the same 670 by 400 area from the window's top-left
            // corner and start hidden; Update shows at most one of them, chosen by gameOverReason.
            imgInvisibility.Visible = false;

            imgSpeed = new ImageBox(guiManager);
            imgSpeed.Init();
            imgSpeed.Width = 670;
            imgSpeed.Height = 400;
            imgSpeed.Parent = window;
            imgSpeed.Top = 0;
            imgSpeed.Left = 0;
            imgSpeed.Image = Textures.MenusGameOverText_speed;
            imgSpeed.Visible = false;

            imgTape = new ImageBox(guiManager);
            imgTape.Init();
            imgTape.Width = 670;
            imgTape.Height = 400;
            imgTape.Parent = window;
            imgTape.Top = 0;
            imgTape.Left = 0;
            imgTape.Image = Textures.MenusGameOverText_tape;
            imgTape.Visible = false;


            // Create the score label
            lblScore = new Label(guiManager);
            lblScore.Init();
            lblScore.Width = 600;
            lblScore.Height = 90;
            lblScore.Top = 175;
            lblScore.Left = window.Width / 2 - lblScore.Width / 2;
            lblScore.Alignment = Alignment.TopCenter;
            // The label is given a new SkinControl built from its current skin before the font of
            // its first layer is replaced with the KidNumbers font from the manager's skin.
            lblScore.Skin = new SkinControl(lblScore.Skin);
            lblScore.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblScore.TextColor = Color.Black;
            lblScore.Parent = window;
            // The text starts empty; Update fills it with the final score on each frame.
            lblScore.Text = "";
            this.window.Add(lblScore);

            // Create the score high label
            lblHighScore = new Label(guiManager);
            lblHighScore.Init();
            lblHighScore.Width = 600;
            lblHighScore.Height = 90;
            // Placed 25 pixels below the score label (Top 200 against 175) and hidden until Update
            // sees isHighScore.
            lblHighScore.Top = 200;
            lblHighScore.Left = window.Width / 2 - lblHighScore.Width / 2;
            lblHighScore.Alignment = Alignment.TopCenter;
            lblHighScore.Skin = new SkinControl(lblHighScore.Skin);
            lblHighScore.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblHighScore.TextColor = Color.Black;
            lblHighScore.Parent = window;
            lblHighScore.Text = "(High Score!)";
            lblHighScore.Visible = false;
            this.window.Add(lblHighScore);

            // Create Restart button
            this.btnRestart = new Button(guiManager);
            this.btnRestart.Init();
            this.btnRestart.Text = "Restart";
            this.btnRestart.Parent = window;
            this.btnRestart.Width = 110;
            this.btnRestart.Top = 350;
            this.btnRestart.Left = 230;
            this.btnRestart.Click += new TomShane.Neoforce.Controls.EventHandler(btnRestart_Click);

            btnQuit = new Button(guiManager);
            this.btnQuit.Init();
            this.btnQuit.Text = "Quit";
            this.btnQuit.Parent = window;
            this.btnQuit.Top = 350;
            // Quit sits 15 pixels to the right of Restart: 230 + 110 + 15 = 355.
            this.btnQuit.Left = this.btnRestart.Left + this.btnRestart.Width + 15;
            this.btnQuit.Click += new TomShane.Neoforce.Controls.EventHandler(btnQuit_Click);

            this.lblGameOverReason = new Label(guiManager);
            this.lblGameOverReason.Init();
            this.lblGameOverReason.Parent = window;
            this.lblGameOverReason.Width = 600;
            this.lblGameOverReason.Height = 150;
            this.lblGameOverReason.Top = 80;
            this.lblGameOverReason.Left = window.Width / 2 - lblGameOverReason.Width / 2;
            // This text is overwritten in Update for every value of GameOverReasonType, so it only
            // shows until the first Update runs.
            this.lblGameOverReason.Text = "You have been abducted!";
            this.lblGameOverReason.Skin = new SkinControl(this.lblGameOverReason.Skin);
            // Unlike the score labels, this label changes the Resource of its layer's existing
            // font to the Default_Red entry of Fonts.FontsDictionary.
            this.lblGameOverReason.Skin.Layers[0].Text.Font.Resource = Fonts.FontsDictionary["Default_Red"];
            this.lblGameOverReason.Alignment = Alignment.MiddleCenter;
            this.lblGameOverReason.Alpha = 255;

            // Restart receives focus, so it is the active control when the window opens.
            btnRestart.Focused = true;

        }

        private void InitializeObject()
        {
            
        }

        void btnQuit_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            // Input is disabled before the gameplay closes and the main screen component is added,
            // so the GUI handles no further clicks during the switch.
            GUIManager.Disable();
            this.gameplay.Close();
            core.Components.Add(new MainScreen(core));
        }


        void btnRestart_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            GUIManager.Disable();
            this.gameplay.Close();
            // Follows the same order as Quit, but adds a fresh Gameplay component instead of the
            // main screen.
            core.Components.Add(new Gameplay(core));
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // The null checks keep Update from touching controls before Initialize creates them or
            // after Dispose sets them to null. Closed stops the text updates once the menu is
            // closed, while base.Update still runs in every case.
            if (!Closed && lblScore != null && lblGameOverReason != null && imgTape != null && imgSpeed != null && imgInvisibility != null)
            {
                // Rewritten on every frame from the score passed to the constructor; a score of
                // 1200 reads "Final Score: 1200".
                lblScore.Text = "Final Score: " + score.ToString();

                if(isHighScore)
                {
                    lblHighScore.Visible = true;
                }

                lblScore.Alignment = Alignment.TopCenter;
                // BoxFellApart shows the tape image, TooManyKidsAbducted shows the speed image and
                // PlayerAbducted shows the invisibility image. Nothing here hides them again.
                switch (this.gameOverReason)
                {
                    case GameOverReasonType.BoxFellApart:
                        this.lblGameOverReason.Text = "Your box fell apart!";
                        this.imgTape.Visible = true;
                        break;
                    case GameOverReasonType.TooManyKidsAbducted:
                        this.lblGameOverReason.Text = "You ran out of time!";
                        this.imgSpeed.Visible = true;
                        break;

                    case GameOverReasonType.PlayerAbducted:
                        this.lblGameOverReason.Text = "The UFOs have detected you!";
                        this.imgInvisibility.Visible = true;
                        break;
                }

            }

            base.Update(gameTime);

        }

        public override void Close()
        {
            // Removing a newly built delegate works because C# delegate equality compares the
            // target and the method, so this detaches the handlers attached in Initialize.
            btnRestart.Click -= new TomShane.Neoforce.Controls.EventHandler(btnRestart_Click);
            btnQuit.Click -= new TomShane.Neoforce.Controls.EventHandler(btnQuit_Click);

            // Close all submenus
            foreach (Menu subMenu in this.subMenus)
            {
                // Only submenus that are still open get closed, and the list is cleared
                // afterwards. Initialize creates subMenus empty, and nothing in this class adds to
                // it.
                if (!subMenu.Closed)
                {
                    subMenu.Close();
                }
            }

            this.subMenus.Clear();

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Drops the gameplay and level references, disposes each control and sets its field to
            // null, then calls the base; these null fields are what the guard in Update checks.
            gameplay = null;

            levelState = null;
            imgTitle.Dispose();
            imgTitle = null;
            imgInvisibility.Dispose();
            imgInvisibility = null;
            imgTape.Dispose();
            imgTape = null;
            imgSpeed.Dispose();
            imgSpeed = null;
            lblScore.Dispose();
            lblScore = null;
            lblHighScore.Dispose();
            lblHighScore = null;
            this.btnRestart.Dispose();
            this.btnRestart = null;
            this.lblGameOverReason.Dispose();
            this.lblGameOverReason = null;
            this.btnQuit.Dispose();
            this.btnQuit = null;
            base.Dispose(disposing);
        }

        #region Game Object Members

        private TomShane.Neoforce.Controls.ImageBox imgTitle;

        private TomShane.Neoforce.Controls.ImageBox imgInvisibility;
        private TomShane.Neoforce.Controls.ImageBox imgTape;
        private TomShane.Neoforce.Controls.ImageBox imgSpeed;

        private TomShane.Neoforce.Controls.Label lblScore;
        private TomShane.Neoforce.Controls.Label lblHighScore;

        private TomShane.Neoforce.Controls.Button btnRestart;

        private TomShane.Neoforce.Controls.Label lblGameOverReason;

        #endregion

        /// <summary>
        /// SubMenus
        /// </summary>
        List<Menu> subMenus;

        /// <summary>
        /// Set in the constructor and read on every Update to choose the text and the hint image.
        /// </summary>
        private GameOverReasonType gameOverReason;
        private TomShane.Neoforce.Controls.Button btnQuit;
        private int score;
        /// <summary>
        /// True only when the score strictly exceeds the lowest stored high score; it stays fixed
        /// for the life of the menu.
        /// </summary>
        private bool isHighScore;

        /// <summary>
        /// UFO passes BoxFellApart or TooManyKidsAbducted when a kid beam finishes, and
        /// PlayerAbducted once the player has been lifted out.
        /// </summary>
        public enum GameOverReasonType
        {
            TooManyKidsAbducted,
            BoxFellApart,
            PlayerAbducted
        }

    }
}
