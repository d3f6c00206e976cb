/*
 * Plays the game end to end through GameDriver, where each test runs its scenario against a fresh
 * Core in its own AppDomain, stepping 50 ms frames and sending keys and clicks to the game window.
 * Play is the shared path from the main menu into a level, and EndJobTests.ToGameplay, used by the
 * end-of-game and rule tests, reuses it. The tests read state through public members and also
 * through private fields fetched by name with GameDriver.Field, so a renamed field fails only when
 * the test runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using Neo = TomShane.Neoforce.Controls;
using State = Hideout.Gameplay.GameplayStateType;

namespace Hideout.Tests
{
    public class PlayJobTests
    {
        // From the main menu: Start Game -> girl box clicked (or Enter on the focused boy box) -> intro skipped -> level start.
        internal static Gameplay Play(GameDriver game, bool girl = false)
        {
            // The start menu exists only after this click, so the girl's image box is looked up
            // afterwards.
            game.Click(GameDriver.Button(game.Find<MainMenu>(), "Start Game"));
            if (girl) game.Click(GameDriver.Field<Neo.ImageBox>(game.Find<StartGameMenu>(), "imgGirl"));
            else game.Press(Keys.Enter);
            // Choosing a box replaces the main screen with the intro within the frames the click
            // (three) or key press (two) already ticked.
            Assert.NotNull(game.Find<Intro.Intro>());
            Assert.Null(game.Find<MainScreen>());
            // Twenty frames is one second of intro; Space skips it for the girl and Escape for the
            // boy, so both skip keys are covered.
            game.Tick(20);
            game.Press(girl ? Keys.Space : Keys.Escape);
            // Up to 100 frames (5 s) for the level to load, by which time the intro must be gone.
            game.Until(() => game.Find<Gameplay>() != null, 100);
            Assert.Null(game.Find<Intro.Intro>());
            return game.Find<Gameplay>();
        }

        private static object BoxArt()
        {
            // The texture bound to DiffuseMap on the box model's first mesh effect, compared by
            // reference with the texture statics to tell which box art is drawn.
            return Models.drawableModels[Models.ModelType.otr_box].Model.Meshes[0].Effects[0].Parameters["DiffuseMap"].GetValueTexture2D();
        }

        // Start Game -> Back returns; Start Game -> girl box clicked -> intro (Space skips) -> gameplay, girl's box.
        // (Enter on the focused boy box and Escape skipping run in Play, for the level and pause tests.)
        [Fact]
        public void StartGameChooseBoxIntroThenGameplay()
        {
            GameDriver.Run(game =>
            {
                MainMenu main = game.StartToMainMenu().Find<MainMenu>();
                game.Click(GameDriver.Button(main, "Start Game"));
                StartGameMenu start = game.Find<StartGameMenu>();
                // The main menu window is hidden, not removed, and Back must show that same window
                // again.
                Assert.False(main.Window.Visible);
                game.Click(GameDriver.Button(start, "Back To Main Menu"));
                Assert.True(start.Closed && main.Window.Visible);
                Play(game, true);
                Assert.Equal(PlayerInfo.BoxArtType.Girl, PlayerInfo.BoxArt);
                Assert.Same(Textures.Tx2DiffuseMapPlayerGirl, BoxArt());
            });
        }

        // Start screen 3 s -> GO -> W moves and wears the box, countdown runs; tape picked up and used;
        // two kids rescued (+100 each) -> time bonus -> level complete -> level 2 with more UFOs and kids.
        [Fact]
        public void LevelPlayRescueAndNextLevel()
        {
            GameDriver.Run(game =>
            {
                Gameplay play = Play(game.StartToMainMenu());
                HUD hud = game.Find<HUD>();
                Func<string, Neo.Control> hudPart = name => GameDriver.Field<Neo.Control>(hud, name);
                Assert.Same(Textures.Tx2DiffuseMapPlayerBoy, BoxArt());
                Assert.True(hudPart("imgInfo").Visible);
                // Both labels are joined so one check covers them: level 1, two kids to rescue.
                Assert.Equal("1 2", hudPart("lblLevelNumber").Text + " " + hudPart("lblKidsRemaining").Text);
                // 55 frames at 50 ms is 2.75 s, still the start screen; Playing must follow within
                // 10 more frames.
                game.Tick(55);
                Assert.Equal(State.LevelStart, play.GameplayState);
                game.Until(() => play.GameplayState == State.Playing, 10);
                // One more frame lets the HUD swap the info image for GO.
                game.Tick();
                Assert.True(hudPart("imgGO").Visible && !hudPart("imgInfo").Visible);

                Player player = play.Player;
                Vector3 start = player.Position;
                TimeSpan time = play.TimeUntilNbHoodAbduction;
                // Twelve held frames plus the release frame must move the box over 10 units and
                // wear it below 1.
                game.Hold(Keys.W, 12);
                Assert.True(Vector3.Distance(start, player.Position) > 10 && play.BoxCondition < 1);
                Assert.True(Vector3.Dot(player.Direction, player.CamForward) > 0.99f); // turned to the camera's forward
                Assert.True(play.TimeUntilNbHoodAbduction < time);
                game.Tick(10);
                // The countdown turned red at 1:00 and is black again at 0:59; the level number never turned red.
                game.Until(() => play.TimeUntilNbHoodAbduction.Seconds == 59, 40);
                // One frame after reaching 0:59 lets the HUD restyle the label before its font is
                // read.
                game.Tick();
                // Fonts are compared by reference: the time label is back on the skin's own font,
                // and the level label never had the red one.
                Func<string, object> font = name => ((Neo.Label)hudPart(name)).Skin.Layers[0].Text.Font.Resource;
                Assert.Same(game.Core.GuiManager.Skin.Fonts["KidNumbersBig"].Resource, font("lblTimeLeft"));
                Assert.NotSame(Fonts.FontsDictionary["KidNumbersBig_Red"], font("lblLevelNumber"));

                // The first power-up is always tape: walk onto it from 8 units away; 1 repairs the box.
                LevelState level = GameDriver.Field<LevelState>(play, "levelState");
                // The list is the live private instance, so the later check sees the tape removed
                // from it.
                List<GameObject> lying = GameDriver.Field<List<GameObject>>(GameDriver.Field<object>(level, "powerupManager"), "powerupObjects");
                GameObject tape = lying[0];
                Vector3 ahead = player.CamForward;
                // Facing the camera's forward, 8 units behind the tape at height 0, makes W walk
                // straight over it.
                player.Rotation = new Vector3(0, HMathHelper.GetAngleFromVector(ahead), 0);
                player.Position = new Vector3(tape.Position.X, 0, tape.Position.Z) - ahead * 8;
                game.Hold(Keys.W, 8);
                Assert.DoesNotContain(tape, lying);
                Assert.Equal(1, play.NumPowerups(Powerup.PowerupType.Tape));
                game.Press(Keys.D1);
                Assert.Equal(1f, play.BoxCondition);
                Assert.Equal(0, play.NumPowerups(Powerup.PowerupType.Tape));
                game.Tick(10);

                // The box put 12 units in front of each kid (as the game places it); Space rescues.
                Assert.Equal(6, level.UfoManager.Ufos.Count);
                // Level 1 has 6 UFOs (5 + 1); each pass sets the box 12 units along +Z from kid i,
                // and one tick updates the range check before Space.
                for (int i = 0; i < 2; i++)
                {
                    player.Rotation = Vector3.Zero;
                    player.Position = level.KidManager.Kids[i].Position + new Vector3(0, 0, 12);
                    game.Tick();
                    Assert.True(play.IsPlayerInRageOfRescue);
                    game.Press(Keys.Space);
                    // The score rises within the key press itself, 100 then 200, while the rescued
                    // count is awaited separately.
                    Assert.Equal(100 * (i + 1), play.Score);
                    game.Until(() => play.NumKidsRescued == i + 1, 20);
                }
                // Two rescues meet level 1's requirement, so it must complete within 5 frames.
                game.Until(() => play.GameplayState == State.LevelComplete, 5);
                LevelCompleteMenu done = game.Find<LevelCompleteMenu>();
                // The bonus is the score beyond the 200 from rescues: a score of 1450 would read
                // Time Bonus: 1250.
                Assert.Equal("Time Bonus: " + (play.Score - 200), GameDriver.Field<Neo.Label>(done, "lblTimeBonus").Text);
                game.Click(GameDriver.Button(done, "Go to Next Level!"));
                Assert.True(done.Closed && play.GameplayState == State.LevelStart);
                // Level 2: 3 kids required, 7 UFOs, rescued count reset to 0.
                Assert.Equal("2 3 7 0", play.Level + " " + play.NumKidsRequired + " " + level.UfoManager.Ufos.Count + " " + play.NumKidsRescued);
            });
        }

        // Escape pauses, Resume resumes; focus loss pauses; Quit -> "Are you sure" -> No: pause menu, Yes: main screen.
        [Fact]
        public void PauseResumeQuitAndFocusLoss()
        {
            GameDriver.Run(game =>
            {
                Gameplay play = Play(game.StartToMainMenu());
                // 70 frames (3.5 s) covers the start screen before Escape can pause.
                game.Until(() => play.GameplayState == State.Playing, 70);
                game.Press(Keys.Escape);
                Assert.Equal(State.Paused, play.GameplayState);
                PauseMenu pause = game.Find<PauseMenu>();
                game.Click(GameDriver.Button(pause, "Resume"));
                Assert.True(pause.Closed && play.GameplayState == State.Playing);

                // The form's own deactivate event, as losing focus raises it, pauses the game
                // within one frame.
                game.WindowEvent("OnDeactivate", EventArgs.Empty);
                game.Tick();
                Assert.Equal(State.Paused, play.GameplayState);
                game.WindowEvent("OnActivated", EventArgs.Empty);
                // After focus returns, Escape ends that pause and leaves no pause menu.
                game.Press(Keys.Escape);
                Assert.True(game.Find<PauseMenu>() == null && play.GameplayState == State.Playing);

                game.Press(Keys.Escape);
                pause = game.Find<PauseMenu>();
                game.Click(GameDriver.Button(pause, "Quit"));
                ConfirmationQuitMenu confirm = game.Find<ConfirmationQuitMenu>();
                // The pause window hides under the confirmation and comes back on No, still
                // paused.
                Assert.False(pause.Window.Visible);
                game.Click(GameDriver.Button(confirm, "No"));
                Assert.True(confirm.Closed && pause.Window.Visible && play.GameplayState == State.Paused);
                game.Click(GameDriver.Button(pause, "Quit"));
                game.Click(GameDriver.Button(game.Find<ConfirmationQuitMenu>(), "Yes"));
                // Two frames let the game drop gameplay and the pause menu and restore the main
                // screen and menu.
                game.Tick(2);
                Assert.True(game.Find<Gameplay>() == null && game.Find<PauseMenu>() == null);
                Assert.True(game.Find<MainScreen>() != null && game.Find<MainMenu>() != null);
            });
        }
    }
}
