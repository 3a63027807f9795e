/*
 * Drives the whole game through TestGame. Each test builds a fresh Game1 that has already run one
 * frame, feeds it key presses or timed frames, and reads or sets its private fields by name to
 * check the result. Press holds each key for one frame and lets it go on the next, so each press
 * acts once. A Frame given milliseconds is the only way time passes. The tests rely on the main
 * menu order New Game, Controls, Options, Credits, Exit, and on the highlight staying where it was
 * when Home leads back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace RagPong.Tests
{
    /// <summary>
    /// One test for each job of the game, each through Game1 as Program starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartOpensTheMainMenu()
        {
            // The constructor's single frame has already run Initialize and LoadContent, so the
            // title and the main menu are in place without another frame.
            TestGame game = new TestGame();
            Assert.Equal("E X ^ R A G S 1.0", game.Window.Title);
            Assert.True(game.Get<bool>("inMainMenu"));
            Assert.Equal("New Game", game.Get<Menu>("mainMenu").getSelectedName());
        }

        [Fact]
        public void MainMenuDownMovesTheHighlightAndEnterOpensTheItem()
        {
            TestGame game = new TestGame();
            Menu menu = game.Get<Menu>("mainMenu");
            // From New Game at index 0 the steps go to 1, 2, 1 and 2, ending on Options, the third
            // item.
            game.Press(Keys.Down, Keys.Down, Keys.Up, Keys.Down);
            Assert.Equal("Options", menu.getSelectedName());
            game.Press(Keys.Enter);
            Assert.True(game.Get<bool>("inOptions"));
            Assert.False(game.Get<bool>("inMainMenu"));
            game.Press(Keys.Enter);
            // The first Options item is the score limit, and Enter moves it from the default 3 to
            // 5, the next value in its cycle.
            Assert.Equal(5, game.Get<int>("scoreLimit"));
        }

        [Fact]
        public void NewGameStartsAFreshMatch()
        {
            TestGame game = new TestGame();
            game.Left.score = 2;
            game.Right.score = 1;
            game.Left.currentPU.active = true;
            game.Set("timer", 5000.0);
            game.Set("scrollY", -300f);
            // As a match left with HOME would be: the ball fast and mid-flight, a paddle moved and an
            // item on the field.
            game.Ball.shell.Center = new Vector3(100, 100, 0);
            game.Ball.speed = new Vector2(400, -300);
            game.Right.changePosition(new Vector2(0, -100));
            game.Ups[1].active = true;
            game.Set("powerIndex", 1);
            // New Game is still highlighted from the start, so one Enter begins a match, and that
            // must clear every value set above.
            game.Press(Keys.Enter);
            Assert.False(game.Get<bool>("inMainMenu"));
            Assert.Equal(0, game.Left.score);
            Assert.Equal(0, game.Right.score);
            Assert.False(game.Left.currentPU.active);
            Assert.False(game.Ups[1].active);
            // 400, 300 is the centre of the default 800x600 viewport.
            Assert.Equal(new Vector3(400, 300, 0), game.Ball.shell.Center);
            // Abs makes the check hold whichever way the serve points.
            Assert.Equal(new Vector2(200, 200), new Vector2(Math.Abs(game.Ball.speed.X), Math.Abs(game.Ball.speed.Y)));
            // 250 is the 300 px middle minus half of the 100 px paddle, where the right paddle
            // starts.
            Assert.Equal(250, game.Right.getUpperBound());
            Assert.Equal(0.0, game.Get<double>("timer"));
            Assert.Equal(0f, game.Get<float>("millisecondsLastPowerup"));
            // The wait before the first item is expected to fall between 10000 and 19999 ms.
            Assert.InRange(game.Get<float>("millisecondsUntilPowerup"), 10000, 19999);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // New Game rewinds to 0, and the gameplay frame after it scrolls 5 px up.
            Assert.Equal(-5f, game.Get<float>("scrollY"));
            Assert.Equal(game.Get<float>("backgroundHeight") - 5, game.Get<float>("scrollY2"));
        }

        [Fact]
        public void PaddlesMoveByTheirSpeedAndStopAtTheEdges()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Enter);
            Assert.Equal(250, game.Left.getUpperBound());
            game.Frame(Keys.W);
            // One frame of W moves the left paddle 6 px up with no time elapsed, so the step is
            // per frame.
            Assert.Equal(244, game.Left.getUpperBound());
            for (int i = 0; i < 50; i++)
                game.Frame(Keys.W);
            // Fifty more steps would reach -56, so the paddle must stop at the top edge.
            Assert.Equal(0, game.Left.getUpperBound());
            game.Frame(Keys.Down);
            // The right paddle's lower end starts at 350, and one frame of Down moves it to 356.
            Assert.Equal(356, game.Right.getLowerBound());
            for (int i = 0; i < 50; i++)
                game.Frame(Keys.Down);
            // It stops at the 600 px bottom edge.
            Assert.Equal(600, game.Right.getLowerBound());
        }

        [Fact]
        public void BallMovesAndSpinsAndAPointPutsEverythingBack()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Enter);
            ball b = game.Ball;
            Vector2 speed = b.speed;
            // Half a second moves the ball by half its speed on each axis from the centre and sets
            // rotationAngle to 0.5.
            game.Frame(500);
            Assert.Equal(400 + speed.X / 2, b.shell.Center.X, 3);
            Assert.Equal(300 + speed.Y / 2, b.shell.Center.Y, 3);
            Assert.Equal(0.5f, b.rotationAngle, 3);

            // Moving the left paddle away checks that a point also puts the paddles back.
            game.Left.changePosition(new Vector2(0, -100));
            // At 400 px/s, a 16 ms frame carries the ball 6.4 px from 790 towards the right edge,
            // and the test expects this to score for the left player.
            b.shell.Center = new Vector3(790, 100, 0);
            b.speed = new Vector2(400, 100);
            game.Frame(16);
            Assert.Equal(1, game.Left.score);
            Assert.Equal(0, game.Right.score);
            Assert.Equal(new Vector3(400, 300, 0), b.shell.Center);
            Assert.Equal(new Vector2(200, 200), new Vector2(Math.Abs(b.speed.X), Math.Abs(b.speed.Y)));
            Assert.Equal(250, game.Left.getUpperBound());
        }

        [Fact]
        public void PowerUpAppearsDriftsAndChangesThePaddleThatTouchesIt()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Enter);
            float wait = game.Get<float>("millisecondsUntilPowerup");
            // The two 16 ms frames below bring the timer up to the whole-number part of the wait.
            // The first leaves it 16 ms short and spawns nothing, and the second reaches it.
            game.Set("timer", (double)(int)wait - 32);
            game.Frame(16);
            Assert.DoesNotContain(game.Ups, p => p.active);
            game.Frame(16);
            // powerIndex tells which of the items was put on the field.
            powerUp item = game.Ups[game.Get<int>("powerIndex")];
            Assert.True(item.active);
            // It starts in the middle and has drifted 400 px/s for 16 ms on each axis.
            Assert.Equal(6.4f, Math.Abs(item.shell.Center.X - 400), 3);
            Assert.Equal(6.4f, Math.Abs(item.shell.Center.Y - 300), 3);

            player right = game.Right;
            // Placing the item on the right paddle's left face lets a zero-time frame count a
            // touch without moving anything.
            item.shell.Center = new Vector3(right.getLeftBound(), 300, 0);
            game.Frame();
            Assert.False(item.active);
            Assert.True(right.currentPU.active);
            Assert.Same(item.augment.avatar, right.currentPU.augment.avatar);
            // The paddle takes the item's image, its height follows that image, and it stays
            // centred on the 300 px middle.
            Assert.Equal(item.augment.avatar.Height, right.getLowerBound() - right.getUpperBound());
            Assert.Equal(300, (right.getUpperBound() + right.getLowerBound()) / 2);

            // After 15000 ms the paddle goes back to its normal one.
            game.Frame(15000);
            Assert.False(right.currentPU.active);
            Assert.Same(right.pongPaddle, right.getPaddle());
        }

        [Fact]
        public void ReachingTheScoreLimitEndsTheMatchAndHomeLeadsToAFreshOne()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Enter);
            game.Right.score = 2;
            // Moving left at 400 px/s from 15, a 16 ms frame takes the ball past the left edge.
            // That gives the right player a third point, which meets the default limit of 3.
            game.Ball.shell.Center = new Vector3(15, 100, 0);
            game.Ball.speed = new Vector2(-400, 100);
            game.Frame(16);
            // gameOver is read only after one more frame has run.
            game.Frame();
            Assert.True(game.Get<bool>("gameOver"));
            Assert.Equal("Player 2", game.Get<string>("winner"));
            game.Press(Keys.Home);
            Assert.True(game.Get<bool>("inMainMenu"));
            game.Press(Keys.Enter);
            Assert.False(game.Get<bool>("gameOver"));
            Assert.Equal(0, game.Right.score);
            // Enter on New Game clears gameOver and the score, and the 100 ms frame shows the ball
            // moving again rather than held at the centre.
            game.Frame(100);
            Assert.NotEqual(new Vector3(400, 300, 0), game.Ball.shell.Center);
        }

        [Fact]
        public void InTheMatchNAndMToggleSoundAndMusicAndHomeGoesBack()
        {
            TestGame game = new TestGame();
            // Enter starts the match, and N then turns sound off.
            game.Press(Keys.Enter, Keys.N);
            Assert.False(game.Get<bool>("soundOn"));
            Assert.Equal("Off", game.Get<string>("currentSoundState"));
            // N turns sound back on, then M stops the music through MediaPlayer.
            game.Press(Keys.N, Keys.M);
            Assert.True(game.Get<bool>("soundOn"));
            Assert.False(game.Get<bool>("musicOn"));
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            game.Press(Keys.M);
            Assert.True(game.Get<bool>("musicOn"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // Leaving the match with Home also stops the music.
            game.Press(Keys.Home);
            Assert.True(game.Get<bool>("inMainMenu"));
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }

        [Fact]
        public void ControlsAndCreditsOpenAndHomeGoesBack()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Down, Keys.Enter);
            Assert.True(game.Get<bool>("inControls"));
            game.Press(Keys.Home);
            Assert.True(game.Get<bool>("inMainMenu"));
            // The highlight is still on Controls after Home, so two Downs reach Credits, the
            // fourth item.
            game.Press(Keys.Down, Keys.Down, Keys.Enter);
            Assert.True(game.Get<bool>("inCredits"));
            game.Press(Keys.Home);
            Assert.True(game.Get<bool>("inMainMenu"));
            Assert.False(game.Get<bool>("inCredits"));
        }

        [Fact]
        public void OptionsChangeEachSetting()
        {
            TestGame game = new TestGame();
            game.Press(Keys.Down, Keys.Down, Keys.Enter);
            // Each Enter on the score limit item moves the limit one step along 3, 5, 7, 10, 15
            // and then back to 3.
            foreach (int limit in new[] { 5, 7, 10, 15, 3 })
            {
                game.Press(Keys.Enter);
                Assert.Equal(limit, game.Get<int>("scoreLimit"));
            }
            // The second Options item toggles sound.
            game.Press(Keys.Down, Keys.Enter);
            Assert.False(game.Get<bool>("soundOn"));
            Assert.Equal("Off", game.Get<string>("currentSoundState"));
            // Enter turns sound back on, then the third item toggles music off.
            game.Press(Keys.Enter, Keys.Down, Keys.Enter);
            Assert.True(game.Get<bool>("soundOn"));
            Assert.Equal("Off", game.Get<string>("currentMusicState"));
            // Enter turns music back on, and Down moves to the resolution item.
            game.Press(Keys.Enter, Keys.Down);
            Assert.Equal("On", game.Get<string>("currentMusicState"));
            foreach (Point size in new[] { new Point(1024, 768), new Point(1280, 1024), new Point(800, 600) })
            {
                // Each Enter switches to the next resolution. The right paddle is placed again 10
                // px from the new right edge and centred on the new height.
                game.Press(Keys.Enter);
                Assert.Equal(size.X, game.GraphicsDevice.Viewport.Width);
                Assert.Equal(size.Y, game.GraphicsDevice.Viewport.Height);
                Assert.Equal(size.X - 10, game.Right.getRightBound());
                Assert.Equal(size.Y / 2 - 50, game.Right.getUpperBound());
            }
            // The fifth item toggles full screen, between Yes and No.
            game.Press(Keys.Down, Keys.Enter);
            Assert.True(game.Graphics.IsFullScreen);
            Assert.Equal("Yes", game.Get<string>("fullScreenState"));
            game.Press(Keys.Enter);
            Assert.Equal("No", game.Get<string>("fullScreenState"));
            // The last item leads back to the main menu.
            game.Press(Keys.Down, Keys.Enter);
            Assert.True(game.Get<bool>("inMainMenu"));
            Assert.False(game.Get<bool>("inOptions"));
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            TestGame game = new TestGame();
            // Four Downs reach Exit, the fifth item, and highlighting it alone does not exit.
            game.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down);
            Assert.False(game.ShouldExit);
            game.Press(Keys.Enter);
            Assert.True(game.ShouldExit);
        }
    }
}
