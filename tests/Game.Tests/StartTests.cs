/*
 * Boots the game and checks that the expected log lines appear in order, from framework init
 * through the Loading and Game scenes to each system's init. It then checks that play rests on the
 * Home screen with its settings button.
 */
using Xunit;
using Play;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void IntroJumpsThroughLoadingIntoTheHomeScreen()
        {
            Boot();

            string o = Output();
            string[] order = { "PelveViaFramework Init Success!!!", "FadeOut", "scene: Loading", "scene: Game",
                "Game Init", "BallEmitter Init", "CubeEmitter Init", "Scenery Init" };
            // Each search starts where the previous line was found, so a line that appears earlier
            // fails as out of order.
            int at = 0;
            foreach (string line in order)
            {
                int i = o.IndexOf(line, at);
                Assert.True(i >= at, line + " missing or out of order");
                at = i;
            }
            Assert.StartsWith("status=Home mission=0", Session.State());
            Assert.Contains("Form/UI Main/Home/Setting Btn [button]", Session.Screen());
        }
    }
}
