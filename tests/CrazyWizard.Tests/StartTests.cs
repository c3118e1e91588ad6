/*
 * Checks with xUnit that pressing A in a new Play moves from the ControllerDetect screen, shown
 * first, to the Menu screen.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CrazyWizard.Tests
{
    public class StartTests
    {
        [Fact]
        public void ButtonOnStartScreenOpensMenu()
        {
            // The using block disposes Play even when an assertion fails.
            using (Play play = new Play())
            {
                Assert.True(play.Shown<ControllerDetect>());
                Assert.False(play.Shown<Menu>());

                play.Press(Keys.A);

                Assert.Null(play.Screen<ControllerDetect>());
                Assert.True(play.Shown<Menu>());
            }
        }
    }
}
