using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace RagPong.Tests
{
    public class JobTests
    {
        [Fact]
        public void StartOpensTheMainMenu()
        {
            using (TestGame game = new TestGame())
            {
                Assert.Equal("E X ^ R A G S 1.0", game.Window.Title);
                Assert.True(game.Get<bool>("inMainMenu"));
                Assert.Equal("New Game", game.Get<Menu>("mainMenu").getSelectedName());
            }
        }
    }
}
