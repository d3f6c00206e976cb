using System;
using System.Collections.Generic;
using SkinControl = TomShane.Neoforce.Controls.SkinControl;
using TomShane.Neoforce.Controls;
namespace Hideout
{
    /// <summary>
    /// A HighScores Menu used throughout the game.  
    /// </summary>
    public class HighScoresMenu : Menu
    {
        #region Enums
        /// <summary>
        /// The way that the menu is set up.  The menu will either prompt for a
        /// player's name and then display, or display only.
        /// </summary>
        private enum MenuType
        {
            /// <summary>
            /// The menu is set to display only.
            /// </summary>
            DisplayOnly,

            /// <summary>
            /// The menu is set to prompt the player to enter a name and then display the
            /// menu after that.
            /// </summary>
            EnterPlayerNameAndDisplay
        }
        #endregion Enums

        ////////////////////////
        // Member variables.  //
        ////////////////////////

        // Settings.
        private MenuType menuType = MenuType.DisplayOnly;

        // GUI.
        private Button btnClose  = null;
        private Label lblTitle  = null;
        private Label lblScores = null;
        private Label lblNames = null;
        private Label lblLevels = null;

        #region Constructors

        /// <summary>
        /// Initializes a new HighScores Menu object with the parameters passed in as the starting
        /// menu.  This menu will display the high scores.
        /// </summary>
        /// <param name="parent">The parent menu of this menu.</param>
        public HighScoresMenu(Core core, Menu parent)
            : base(core, parent)
        {
            // The three-argument constructor chains here first, so this value is the default and
            // can be overwritten afterwards.
            menuType = HighScoresMenu.MenuType.DisplayOnly;
        }

        /// <summary>
        /// Initializes a new HighScores Menu object with the parameters passed in as the starting
        /// menu.  This menu will display options to enter a player's name and
        /// display the menu afterwards.
        /// </summary>
        /// <param name="parent">The parent menu of this menu.</param>
        public HighScoresMenu(Core core, Menu parent, int highScore)
            : this(core, parent)
        {
            // Runs after the chained two-argument constructor has set DisplayOnly, so this
            // assignment is the one that stays.
            menuType = HighScoresMenu.MenuType.EnterPlayerNameAndDisplay;
        }
        #endregion Constructors

        /// <summary>
        /// Initializes the menu.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Set the window size.
            window.Width = 660;
            window.Height = 480;

            window.Click += new TomShane.Neoforce.Controls.EventHandler(window_Click);
            // center the control.
            Menu.CenterControl(window);
            // The 10-pixel shift comes after centring, because centring afterwards would discard
            // it.
            window.Top += 10;

            // Set up the label for the high scores' title.
            lblTitle = new Label(guiManager);
            lblTitle.Init();
            lblTitle.Width = window.Width;
            lblTitle.Height = 40;
            lblTitle.Top = 15;
            lblTitle.Left = 0;
            lblTitle.Text = "High Scores:";
            lblTitle.Alignment = Alignment.TopCenter;
            lblTitle.Skin = new SkinControl(lblTitle.Skin);
            lblTitle.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblTitle.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;
            lblTitle.Alpha = 255;
            window.Add(lblTitle);

            // Set up the label for the names.
            lblNames = new Label(guiManager);
            lblNames.Init();
            lblNames.Left = 40;
            // The names column runs from its left edge to the window's right edge: 660 - 40 = 620
            // pixels wide.
            lblNames.Width = window.Width - lblNames.Left;
            lblNames.Height = 410;
            // Each row that Update writes starts with a newline, so the first name sits one line
            // below this Top and clears the title at Top 15.
            lblNames.Top = 25;
            lblNames.Text = "";
            lblNames.Alignment = Alignment.TopLeft;
            lblNames.Skin = new SkinControl(lblNames.Skin);
            lblNames.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblNames.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;
            lblNames.Alpha = 255;
            window.Add(lblNames);

            // This label shares the names label's left edge but is right-aligned within 420
            // pixels, so the levels column ends at 40 + 420 = 460 pixels into the window.
            lblLevels = new Label(guiManager);
            lblLevels.Init();
            lblLevels.Width = 420;
            lblLevels.Height = 410;
            lblLevels.Top = lblNames.Top;
            lblLevels.Left = lblNames.Left;
            lblLevels.Text = "";
            lblLevels.Alignment = Alignment.TopRight;
            lblLevels.Skin = new SkinControl(lblLevels.Skin);
            lblLevels.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblLevels.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;
            lblLevels.Alpha = 255;
            window.Add(lblLevels);

            // Set up the label for the scores.
            lblScores = new Label(guiManager);
            lblScores.Init();
            // Right-aligned within 565 pixels from Left 40, so the scores column ends at 605,
            // which is 55 pixels short of the 660-wide window's right edge.
            lblScores.Width = 565;
            lblScores.Height = 410;
            lblScores.Top = lblLevels.Top;
            lblScores.Left = lblLevels.Left;
            lblScores.Text = "";
            lblScores.Alignment = Alignment.TopRight;
            lblScores.Skin = new SkinControl(lblScores.Skin);
            lblScores.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblScores.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;
            lblScores.Alpha = 255;
            window.Add(lblScores);

            // Set up the close button.
            btnClose = new Button(guiManager);
            btnClose.Init();
            btnClose.Text = "Close";
            // The button joins the window through Parent rather than window.Add, so it is not
            // among the controls that window_Click re-adds.
            btnClose.Parent = window;
            btnClose.Enabled = true;
            btnClose.Top = 430;
            // Centres the button horizontally: (660 - button width) / 2.
            btnClose.Left = window.Width / 2 - btnClose.Width / 2;
            btnClose.Click += new TomShane.Neoforce.Controls.EventHandler(btnClose_Click);
            btnClose.Focused = true;
        }

        /// <summary>
        /// Re-adds the four labels to the window on every click of the window. It is subscribed in
        /// Initialize and unsubscribed in Close.
        /// </summary>
        void window_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            window.Add(lblScores);
            window.Add(lblLevels);
            window.Add(lblTitle);
            window.Add(lblNames);
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        /// <param name="gameTime">The GameTime of the game.</param>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The null checks cover calls made before Initialize creates the labels and after
            // Dispose sets them to null.
            if (!Closed && lblNames != null && lblLevels != null && lblScores != null)
            {
                // Get the list of players' names.
                lblNames.Text = "";
                lblLevels.Text = "";
                lblScores.Text = "";
                // Rebuilds all three columns every frame, walking the list from last to first so
                // the last entry is shown at the top.
                for (int i = core.HighScoresObject.HighScoresList.Count - 1; i > -1; i--)
                {
                    // An entry with a null Name is skipped in all three columns, which keeps the
                    // rows aligned.
                    if (core.HighScoresObject.HighScoresList[i].Name != null)
                    {
                        string temp = core.HighScoresObject.HighScoresList[i].Name;
                        if (temp.Length > 15)
                        {
                            // Names longer than 15 characters keep their first 14 plus "...". For
                            // example, a 20-character name becomes 17 characters.
                            temp = temp.Substring(0, 14) + "...";
                        }
                        lblNames.Text += "\n" + temp;
                        lblLevels.Text += "\n" + core.HighScoresObject.HighScoresList[i].Level;
                        lblScores.Text += "\n " + core.HighScoresObject.HighScoresList[i].Score;
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Closes the menu.
        /// </summary>
        public override void Close()
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            window.Click -= new TomShane.Neoforce.Controls.EventHandler(window_Click);
            btnClose.Click -= new TomShane.Neoforce.Controls.EventHandler(btnClose_Click);

            base.Close();
        }

        /// <summary>
        /// Closes the menu if the close button is clicked.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The event arguements of this event being triggered.</param>
        private void btnClose_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            // The labels are removed from the manager before Close runs, which unsubscribes the
            // handlers.
            guiManager.Remove(lblTitle);
            guiManager.Remove(lblNames);
            guiManager.Remove(lblScores);
            guiManager.Remove(lblLevels);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Requires Initialize to have run, because these controls are created there and are
            // used here without a null check.
            btnClose.Dispose();
            btnClose = null;
            lblTitle.Dispose();
            lblTitle = null;
            lblScores.Dispose();
            lblScores = null;
            lblNames.Dispose();
            lblNames = null;
            lblLevels.Dispose();
            lblLevels = null;
            base.Dispose(disposing);
        }
    }
}
