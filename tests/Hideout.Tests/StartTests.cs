/*
 * Checks the start sequence from clicking start game to the main screen. The splash must still
 * show after 70 ticks. After it, the main screen, camera, UFOs, menu music and menu must all be
 * present.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Media;
using Xunit;
using Neo = TomShane.Neoforce.Controls;

namespace Hideout.Tests
{
    public class StartTests
    {
        // Splash for about 4 s, then high scores from HighScores.sav, demo screen, music and main menu.
        [Fact]
        public void StartShowsSplashThenMainScreenWithDemoAndMenu()
        {
            GameDriver.Run(game =>
            {
                game.Start();
                game.Click(GameDriver.Field<Neo.Button>(game.Core, "btnStartGame"));
                Assert.NotNull(game.Find<SplashScreens>());
                // Written while the splash shows: the scores must be read when it ends.
                MenuJobTests.WriteScores(new HighScore { Name = "Ann", Level = 3, Score = 500 });
                // After 70 ticks the splash is still showing and no main screen exists yet.
                game.Tick(70);
                Assert.NotNull(game.Find<SplashScreens>());
                Assert.Null(game.Find<MainScreen>());
                game.Until(() => game.Find<MainScreen>() != null, 20);
                game.Tick(2);
                Assert.Null(game.Find<SplashScreens>());
                // Ann's 500 is the highest score, so it sorts to the last slot, index 9.
                Assert.Equal("Ann", game.Core.HighScoresObject.HighScoresList[9].Name);
                Assert.NotNull(game.Find<CinematicCamera>());
                Assert.Equal(15, game.Find<UFOManager>().Ufos.Count);
                // The private static menuMusic field is read by reflection so it can be compared
                // with the song the media player is actually playing.
                object menuSong = typeof(AudioHelper).GetField("menuMusic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.NotNull(menuSong);
                Assert.Same(menuSong, MediaPlayer.Queue.ActiveSong);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(game.Find<MainMenu>().Window.Visible);
            });
        }
    }
}
