/*
 * Drives the main menu's How To Play, High Scores and Credits windows, and the debug window's
 * Model Viewer, through real key presses and mouse clicks. Each test runs inside GameDriver.Run,
 * so it gets a fresh game. WriteScores seeds the score file before the game starts, and Enter
 * feeds one sidebar text box the way a player would. Both helpers have to be called inside a
 * scenario: GameDriver sets the current directory to the bin folder and deletes HighScores.sav
 * there just before each scenario, so a file written earlier would be gone.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using Neo = TomShane.Neoforce.Controls;

namespace Hideout.Tests
{
    public class MenuJobTests
    {
        /// <summary>Saves these scores as the game does: a ten-slot HighScoresObject, SOAP, HighScores.sav.</summary>
        internal static void WriteScores(params HighScore[] scores)
        {
            HighScoresObject table = new HighScoresObject();
            // CopyTo fills the table's HighScores array from slot 0 in the order given, without
            // sorting. Passing more scores than the array has slots throws ArgumentException.
            scores.CopyTo(table.HighScores, 0);
            // The path is relative, so the file lands in the current directory, which GameDriver
            // has set to the bin folder. File.Create overwrites any file already there.
            using (Stream s = File.Create("HighScores.sav")) new SoapFormatter().Serialize(s, table);
        }

        /// <summary>Clicks a sidebar text box, replaces its text with the typed one and presses Enter.</summary>
        internal static void Enter(GameDriver game, GuiModelViewer gui, string box, string text)
        {
            Neo.TextBox tb = GameDriver.Field<Neo.TextBox>(gui, box);
            // Clicking gives the box keyboard focus; Click first asserts that the box is visible.
            game.Click(tb);
            while (tb.Text.Length > 0) game.Press(Keys.Back);
            // Type upper-cases each character and casts it to Keys, so "3" becomes Keys.D3 and "x"
            // becomes Keys.X.
            game.Type(text);
            // Each Press spends two frames, key down then key up, so the viewer has run updates
            // after Enter before this helper returns.
            game.Press(Keys.Enter);
        }

        // By mouse: How to Play shows the keyboard picture when no pad is set up; Close returns.
        [Fact]
        public void HowToPlayShowsKeyboardPictureAndCloses()
        {
            GameDriver.Run(game =>
            {
                game.StartToMainMenu();
                MainMenu main = game.Find<MainMenu>();
                game.Click(GameDriver.Button(main, "How To Play"));
                HowToPlayMenu menu = game.Find<HowToPlayMenu>();
                Assert.False(main.Window.Visible);
                // Assert.Same checks reference identity, so the image must be the shared
                // Textures.MenusHowtoPlayMenu_windows object rather than a separately loaded copy.
                Assert.Same(Textures.MenusHowtoPlayMenu_windows, GameDriver.Field<Neo.ImageBox>(menu, "imgHowToPlay").Image);
                game.Click(GameDriver.Button(menu, "Close"));
                Assert.Null(game.Find<HowToPlayMenu>());
                Assert.True(main.Window.Visible);
                // Closing the menu hands focus back to the button that opened it.
                Assert.True(GameDriver.Button(main, "How To Play").Focused);
            });
        }

        // By keyboard: High Scores lists names, levels and scores from HighScores.sav, best first.
        [Fact]
        public void HighScoresListsSavedScoresBestFirst()
        {
            GameDriver.Run(game =>
            {
                // The scores are written out of order (500, 900, 100), so the listing below shows
                // that the menu sorts them by score.
                WriteScores(new HighScore { Name = "Ann", Level = 3, Score = 500 },
                    new HighScore { Name = "Alexandrina Longname", Level = 5, Score = 900 },
                    new HighScore { Name = "Cid", Level = 1, Score = 100 });
                game.StartToMainMenu();
                MainMenu main = game.Find<MainMenu>();
                // Two taps of Down must move focus onto High Scores before Enter opens it.
                game.Press(Keys.Down);
                game.Press(Keys.Down);
                Assert.True(GameDriver.Button(main, "High Scores").Focused);
                game.Press(Keys.Enter);
                HighScoresMenu menu = game.Find<HighScoresMenu>();
                Assert.NotNull(menu);
                game.Tick();
                // Each label starts with a newline and puts one entry per line. The 20-character
                // name is cut to its first 14 characters plus "...", and each score gets a leading
                // space.
                Assert.Equal("\nAlexandrina Lo...\nAnn\nCid", GameDriver.Field<Neo.Label>(menu, "lblNames").Text);
                Assert.Equal("\n5\n3\n1", GameDriver.Field<Neo.Label>(menu, "lblLevels").Text);
                Assert.Equal("\n 900\n 500\n 100", GameDriver.Field<Neo.Label>(menu, "lblScores").Text);
                game.Press(Keys.Enter);
                Assert.Null(game.Find<HighScoresMenu>());
                Assert.True(main.Window.Visible);
            });
        }

        // By mouse: Credits shows the credits picture; Close returns to the main menu.
        [Fact]
        public void CreditsShowsAndCloses()
        {
            GameDriver.Run(game =>
            {
                game.StartToMainMenu();
                MainMenu main = game.Find<MainMenu>();
                game.Click(GameDriver.Button(main, "Credits"));
                CreditsMenu menu = game.Find<CreditsMenu>();
                // As with How To Play, this must be the shared texture object itself.
                Assert.Same(Textures.MenusCredits, GameDriver.Field<Neo.ImageBox>(menu, "imgCredits").Image);
                game.Click(GameDriver.Button(menu, "Close"));
                Assert.Null(game.Find<CreditsMenu>());
                Assert.True(main.Window.Visible);
            });
        }

        // Debug window -> Model Viewer; W flies, R resets; sidebar rotate, rows, draw type, animations, pause, loop.
        [Fact]
        public void ModelViewerFlyCameraAndSidebar()
        {
            GameDriver.Run(game =>
            {
                // Start alone is enough here: the Model Viewer button belongs to the window that
                // StartToMainMenu clicks past.
                game.Start();
                game.Click(GameDriver.Field<Neo.Button>(game.Core, "btnModelViewer"));
                ModelViewer viewer = game.Find<ModelViewer>();
                GuiModelViewer gui = game.Find<GuiModelViewer>();
                FirstPersonCamera camera = game.Find<FirstPersonCamera>();
                Assert.NotNull(viewer);
                game.Hold(Keys.W, 10);
                // InRange is inclusive, so Z must end between 0 and 39. With R restoring (0, 0,
                // 40), this expects W to move the camera toward -Z, which is Forward.
                Assert.InRange(camera.Position.Z, 0f, 39f);
                game.Press(Keys.R);
                Assert.Equal(new Vector3(0, 0, 40), camera.Position);

                game.Click(GameDriver.Field<Neo.CheckBox>(gui, "rotateYCheckBox"));
                Assert.True(viewer.RotateYOn);
                // Ticking the box must also give a positive rotation value straight away.
                Assert.True(viewer.RotateYValue > 0);

                Enter(game, gui, "numRowsTextBox", "3");
                Assert.Equal(3, viewer.NumRows);
                // Three rows must give three entries in the viewer's private models list.
                Assert.Equal(3, GameDriver.Field<System.Collections.IList>(viewer, "models").Count);

                Neo.ComboBox drawType = GameDriver.Field<Neo.ComboBox>(gui, "drawTypeComboBox");
                Assert.Equal(new object[] { "test_model_01", "test_model_02", "test_model_03", "test_model_04", "test_model_05" }, drawType.Items);
                // The draw type selected at start offers six animations.
                Assert.Equal(6, gui.AnimationComboBox.Items.Count);
                // Item index 2 is the third name, test_model_03, which matches DrawType.HModel_03.
                drawType.ItemIndex = 2;
                Assert.Equal(ModelViewer.DrawType.HModel_03, viewer.CurrentDrawType);
                // A model with no animations empties the list and turns looping off.
                Assert.Empty(gui.AnimationComboBox.Items);
                Assert.False(viewer.IsLooping);
                drawType.ItemIndex = 1;
                // The second model lists three animations by name.
                Assert.Equal(new object[] { "Take 001", "Moving", "FallingApart" }, gui.AnimationComboBox.Items);
                // Changing draw type keeps the three rows of models.
                Assert.Equal(3, GameDriver.Field<System.Collections.IList>(viewer, "models").Count);
                // Looping comes back on for a model that has animations.
                Assert.True(viewer.IsLooping);

                game.Click(GameDriver.Field<Neo.CheckBox>(gui, "loopCheckBox"));
                Assert.False(viewer.IsLooping);
                game.Click(GameDriver.Field<Neo.CheckBox>(gui, "pauseCheckBox"));
                Assert.True(viewer.IsPaused);
                // Rebuilt models and the loop box agree; a reset leaves the rotation forwards.
                Enter(game, gui, "numRowsTextBox", "2");
                Assert.Equal(viewer.IsLooping, GameDriver.Field<Neo.CheckBox>(gui, "loopCheckBox").Checked);
                game.Click(GameDriver.Field<Neo.CheckBox>(gui, "rotateBackwardsCheckBox"));
                game.Click(GameDriver.Field<Neo.Button>(gui, "resetRotationButton"));
                Assert.True(viewer.RotateSpeed > 0);
            });
        }

        // Sidebar boxes apply on Enter: text that isn't a number and 0 give one row/col; 10000 and up are ignored.
        [Fact]
        public void ModelViewerBoxesApplyOnlyNumbersInRange()
        {
            GameDriver.Run(game =>
            {
                game.Start();
                game.Click(GameDriver.Field<Neo.Button>(game.Core, "btnModelViewer"));
                ModelViewer viewer = game.Find<ModelViewer>();
                GuiModelViewer gui = game.Find<GuiModelViewer>();
                Enter(game, gui, "numRowsTextBox", "4");
                // 10000 is refused, so NumRows keeps the 4 set by the previous Enter.
                Enter(game, gui, "numRowsTextBox", "10000");
                Assert.Equal(4, viewer.NumRows);
                Enter(game, gui, "numRowsTextBox", "x");
                // Text that is not a number gives one row.
                Assert.Equal(1, viewer.NumRows);
                Enter(game, gui, "numColsTextBox", "2");
                Enter(game, gui, "numColsTextBox", "0");
                // 0 gives one column rather than none.
                Assert.Equal(1, viewer.NumCols);
                // One row and one column leave a single model in the private list.
                Assert.Single(GameDriver.Field<System.Collections.IList>(viewer, "models"));
                Enter(game, gui, "distanceTextBox", "7");
                // 99999 is above the limit as well, so Distance keeps the 7 from the previous
                // Enter.
                Enter(game, gui, "distanceTextBox", "99999");
                Assert.Equal(7f, viewer.Distance);
            });
        }
    }
}
