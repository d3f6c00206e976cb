using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using Xunit;
using Neo = TomShane.Neoforce.Controls;

namespace Hideout.Tests
{
    /// <summary>Game over, a new high score, the crash screen.</summary>
    public class EndJobTests
    {
        /// <summary>Main menu -> Start Game -> boy box -> intro skipped -> the level plays.</summary>
        internal static Gameplay ToGameplay(GameDriver game)
        {
            game.StartToMainMenu();
            Gameplay gameplay = PlayJobTests.Play(game);
            game.Until(() => gameplay.GameplayState == Gameplay.GameplayStateType.Playing, 400);
            return gameplay;
        }

        /// <summary>Lets the countdown run out in long (500 ms) frames until a menu of type T is up.</summary>
        static T RunOutOfTime<T>(GameDriver game) where T : Menu
        {
            game.Core.TargetElapsedTime = TimeSpan.FromMilliseconds(500);
            game.Until(() => game.Find<T>() != null, 300);
            game.Core.TargetElapsedTime = TimeSpan.FromMilliseconds(50);
            game.Tick();
            return game.Find<T>();
        }

        static string Text(Menu menu, string label)
        {
            return GameDriver.Field<Neo.Label>(menu, label).Text;
        }

        // The countdown runs out -> game over menu with reason and score -> Restart: a new game at level 1, score 0.
        [Fact]
        public void TimeRunningOutEndsGameAndRestartStartsANewOne()
        {
            GameDriver.Run(game =>
            {
                Gameplay first = ToGameplay(game);
                GameOverMenu menu = RunOutOfTime<GameOverMenu>(game);
                Assert.Equal("You ran out of time!", Text(menu, "lblGameOverReason"));
                Assert.Equal("Final Score: 0", Text(menu, "lblScore"));
                // The reason's red font is its own: other labels keep the default font.
                Assert.NotSame(Fonts.FontsDictionary["Default_Red"], game.Core.GuiManager.Skin.Controls["Label"].Layers[0].Text.Font.Resource);

                game.Click(GameDriver.Button(menu, "Restart"));
                game.Until(() => game.Find<Gameplay>() != first && game.Find<Gameplay>().GameplayState == Gameplay.GameplayStateType.Playing, 200);
                Assert.Equal(1, game.Find<Gameplay>().Level);
                Assert.Equal(0, game.Find<Gameplay>().Score);
                Assert.DoesNotContain(first, game.Core.Components);
                Assert.Null(game.Find<GameOverMenu>());
            });
        }

        // A worn box falls apart while moving -> a UFO takes it -> "Your box fell apart!" -> Quit: main screen.
        [Fact]
        public void BoxFallingApartEndsGameAndQuitGoesToMainScreen()
        {
            GameDriver.Run(game =>
            {
                Gameplay gameplay = ToGameplay(game);
                gameplay.Player.BoxCondition = 0.02f; // most of the wear already done
                game.Hold(Keys.W, 40);
                Assert.Equal(0f, gameplay.BoxCondition);
                game.Until(() => game.Find<GameOverMenu>() != null, 400);
                game.Tick();
                GameOverMenu menu = game.Find<GameOverMenu>();
                Assert.Equal("Your box fell apart!", Text(menu, "lblGameOverReason"));

                game.Click(GameDriver.Button(menu, "Quit"));
                game.Until(() => game.Find<MainMenu>() != null, 300);
                Assert.NotNull(game.Find<MainScreen>());
                Assert.Null(game.Find<Gameplay>());
            });
        }

        // A UFO over the moving box detects it fully and beams it up -> "The UFOs have detected you!".
        [Fact]
        public void UfoDetectingTheMovingBoxEndsGame()
        {
            GameDriver.Run(game =>
            {
                Gameplay gameplay = ToGameplay(game);
                UFO ufo = game.Find<UFOManager>().Ufos[0];
                ufo.Position = new Microsoft.Xna.Framework.Vector3(gameplay.Player.Position.X, ufo.Position.Y, gameplay.Player.Position.Z);
                game.Hold(Keys.W, 80);
                game.Until(() => game.Find<GameOverMenu>() != null, 400);
                game.Tick();
                Assert.Equal("The UFOs have detected you!", Text(game.Find<GameOverMenu>(), "lblGameOverReason"));
            });
        }

        // A rescue (+100) then a game over beats the empty table -> name typed -> HighScores.sav (SOAP) -> game over menu -> name in High Scores.
        [Fact]
        public void NewHighScoreIsSubmittedSavedAndListed()
        {
            GameDriver.Run(game =>
            {
                Gameplay gameplay = ToGameplay(game);
                RescueNearestKid(game, gameplay);
                Assert.Equal(100, gameplay.Score);

                SubmitScoreMenu submit = RunOutOfTime<SubmitScoreMenu>(game);
                game.Type("Ann");
                game.Click(GameDriver.Button(submit, "Submit"));
                game.Tick();
                GameOverMenu over = game.Find<GameOverMenu>();
                Assert.True(submit.Closed);
                Assert.True(GameDriver.Field<Neo.Label>(over, "lblHighScore").Visible);

                HighScoresObject saved;
                using (FileStream file = File.OpenRead("HighScores.sav"))
                    saved = (HighScoresObject)new SoapFormatter().Deserialize(file);
                HighScore entry = saved.HighScoresList.Single(h => h.Name != null);
                Assert.Equal("ann", entry.Name);
                Assert.Equal(100, entry.Score);
                Assert.Equal(1, entry.Level);

                game.Click(GameDriver.Button(over, "Quit"));
                game.Until(() => game.Find<MainMenu>() != null, 300);
                game.Tick(2);
                game.Click(GameDriver.Button(game.Find<MainMenu>(), "High Scores"));
                game.Tick();
                Assert.Contains("ann", Text(game.Find<HighScoresMenu>(), "lblNames"));
            });
        }

        /// <summary>Steers the box with W/A/S/D (camera-relative) to the nearest kid until it is in range, then presses Space.</summary>
        static void RescueNearestKid(GameDriver game, Gameplay gameplay)
        {
            Player box = gameplay.Player;
            Kid kid = game.Find<KidManager>().Kids.Cast<Kid>().OrderBy(k => (k.Position - box.Position).Length()).First();
            for (int i = 0; i < 100 && !gameplay.IsPlayerInRageOfRescue; i++)
            {
                Microsoft.Xna.Framework.Vector3 to = kid.Position - box.Position, fwd = box.CamForward;
                float ahead = to.X * fwd.X + to.Z * fwd.Z, left = to.X * fwd.Z - to.Z * fwd.X;
                game.Hold(Math.Abs(ahead) > Math.Abs(left) ? (ahead > 0 ? Keys.W : Keys.S) : (left > 0 ? Keys.A : Keys.D), 2);
            }
            game.Press(Keys.Space);
        }

        // The map file is missing -> the exception escapes the game -> CrashDebugGame draws the message and stack trace.
        [Fact]
        public void MissingMapShowsCrashScreen()
        {
            string map = Path.Combine(GameDriver.BinDirectory, "Content", "Maps", "AlphaTest.xml");
            File.Move(map, map + ".aside");
            try
            {
                GameDriver.Run(game =>
                {
                    Exception crash = Record.Exception(() => game.StartToMainMenu());
                    Assert.IsType<ArgumentOutOfRangeException>(crash);
                    Assert.Contains("neighbourhood does not exist", crash.Message);
                    game.Core.Dispose(); // as Program.Main's using block does
                    game.Core = null;

                    using (CrashDebugGame crashGame = new CrashDebugGame(crash))
                    {
                        crashGame.Tick();
                        Bitmap screen = crashGame.GraphicsDevice.BackBuffer;
                        Assert.True(Lit(screen, 140, 400), "message line not drawn");
                        Assert.True(Lit(screen, 180, 100), "stack trace not drawn");
                    }
                });
            }
            finally
            {
                File.Move(map + ".aside", map);
            }
        }

        /// <summary>Whether any pixel right of x in the 16 rows from y is not black.</summary>
        static bool Lit(Bitmap screen, int y, int x)
        {
            for (int row = y; row < y + 16; row++)
                for (int col = x; col < screen.Width; col++)
                    if ((screen.GetPixel(col, row).ToArgb() & 0xFFFFFF) != 0) return true;
            return false;
        }
    }
}
