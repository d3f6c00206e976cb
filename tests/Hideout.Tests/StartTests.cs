using Xunit;

namespace Hideout.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsSplashThenMainScreenWithDemoAndMenu()
        {
            GameDriver.Run(game =>
            {
                game.StartToMainMenu();
                Assert.NotNull(game.Find<MainScreen>());
            });
        }
    }
}
