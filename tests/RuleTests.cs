/*
 * Checks single rules by calling the ball, power-up, player and Menu methods directly on objects
 * taken from a fresh TestGame, with places and speeds set by hand just before each call. An
 * elapsed value of 0 is passed where the outcome must not depend on travel before the check. The
 * winner rule is checked through one game frame with both scores set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace RagPong.Tests
{
    /// <summary>
    /// The ball's rules, through ball.UpdateBall with the game's own players on its 800x600
    /// viewport. Sounds are off.
    /// </summary>
    public class BallRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own game.
        /// </summary>
        TestGame game = new TestGame();

        bool update(Vector2 center, Vector2 speed, double elapsed)
        {
            // Sets the ball's place and speed, then runs one update against both players, with the
            // right one passed first and sound off.
            game.Ball.shell.Center = new Vector3(center, 0);
            game.Ball.speed = speed;
            return game.Ball.UpdateBall(game.Graphics, game.Right, game.Left, elapsed, false);
        }

        [Fact]
        public void TopAndBottomEdgesTurnTheBallBackInside()
        {
            // From 590, moving down, the ball crosses the 600 px bottom edge. The vertical speed
            // flips, and the ball is put back so that its lower edge lies on 600.
            Assert.True(update(new Vector2(400, 590), new Vector2(200, 200), 0.1));
            Assert.Equal(new Vector2(200, -200), game.Ball.speed);
            Assert.Equal(600, game.Ball.getLowerBound());
            // The same rule holds at the top edge, where the upper edge is put back on 0.
            Assert.True(update(new Vector2(400, 10), new Vector2(200, -200), 0.1));
            Assert.Equal(new Vector2(200, 200), game.Ball.speed);
            Assert.Equal(0, game.Ball.getUpperBound());
        }

        [Fact]
        public void PaddleTurnsTheBallBackFasterAndKeepsItsVerticalDirection()
        {
            // Met 40 px from the lower end of a 100 px paddle, the bounce angle is 90 - 40 / 50 x 60
            // = 42 degrees, wherever the paddle stands.
            double magnitude = Math.Sqrt(200 * 200 + 100 * 100) * 1.149;
            // The speed before the hit is about 223.6 px/s and grows by 1.149 to about 256.9. That
            // gives about 190.9 across and 171.9 along at 42 degrees.
            float across = (float)(magnitude * Math.Cos(MathHelper.ToRadians(42)));
            float along = (float)(magnitude * Math.Sin(MathHelper.ToRadians(42)));
            // The right paddle spans 190 to 290, so a ball centred at 250 meets it 40 px above its
            // lower end.
            game.Right.pongPaddle.box = new BoundingBox(new Vector3(770, 190, 0), new Vector3(790, 290, 0));
            update(new Vector2(760, 250), new Vector2(200, 100), 0);
            Assert.Equal(-across, game.Ball.speed.X, 2);
            Assert.Equal(along, game.Ball.speed.Y, 2);
            // The ball is pushed out to one pixel left of the paddle's face at 770.
            Assert.Equal(769, game.Ball.getRightBound(), 3);

            // The left paddle spans 440 to 540, so 500 is again 40 px from its lower end, and both
            // signs come out mirrored.
            game.Left.pongPaddle.box = new BoundingBox(new Vector3(10, 440, 0), new Vector3(30, 540, 0));
            update(new Vector2(40, 500), new Vector2(-200, -100), 0);
            Assert.Equal(across, game.Ball.speed.X, 2);
            Assert.Equal(-along, game.Ball.speed.Y, 2);
            // The ball is pushed out to one pixel right of the face at 30.
            Assert.Equal(31, game.Ball.getLeftBound(), 3);
        }

        [Fact]
        public void SteepOrFlatTravelIsNudgedTowardsTheDiagonal()
        {
            // Steep travel of 50 across and 200 down has 10 moved from the vertical part to the
            // horizontal one, and the signs stay as they were.
            update(new Vector2(400, 300), new Vector2(50, 200), 0);
            Assert.Equal(new Vector2(60, 190), game.Ball.speed);
            // Flat travel is nudged the other way, and both parts stay negative.
            update(new Vector2(400, 300), new Vector2(-200, -50), 0);
            Assert.Equal(new Vector2(-190, -60), game.Ball.speed);
        }
    }

    /// <summary>
    /// The power-ups' rules, through powerUp.UpdatePowerUp and player with the game's own items.
    /// </summary>
    public class PowerUpRuleTests
    {
        TestGame game = new TestGame();

        void touch(powerUp item, player p)
        {
            item.active = true;
            // Turns the item on and centres it on the player's left face at mid-height, so the
            // update counts a pickup. Elapsed 0 keeps it from moving first.
            item.shell.Center = new Vector3(p.getLeftBound(), (p.getUpperBound() + p.getLowerBound()) / 2, 0);
            item.UpdatePowerUp(game.Graphics, game.Right, game.Left, 0);
        }

        [Fact]
        public void PickupCentresTheNewPaddleOnTheNormalOne()
        {
            player right = game.Right;
            // A 100 px paddle centred on 250.
            right.pongPaddle.box = new BoundingBox(new Vector3(770, 200, 0), new Vector3(790, 300, 0));
            touch(game.Ups[0], right);
            Assert.True(game.Ups[0].claimed);
            Assert.False(game.Ups[0].active);
            // Ups[0] swaps in a 160 px paddle, still centred on 250.
            Assert.Equal(170, right.getUpperBound());
            Assert.Equal(330, right.getLowerBound());
            // A second pickup replaces the first, and Ups[1] gives a 60 px paddle around the same
            // centre.
            touch(game.Ups[1], right);
            Assert.Equal(220, right.getUpperBound());
            Assert.Equal(280, right.getLowerBound());

            touch(game.Ups[2], game.Left);
            Assert.True(game.Left.currentPU.active);
            // Ups[2] changes speed rather than size: the left player's speed becomes 12 px, twice
            // the 6 px step seen in a match.
            Assert.Equal(new Vector2(0, 12), game.Left.getSpeed());
        }

        [Fact]
        public void TheNewPaddleExpiresAfter15000MsAndFlickersBefore()
        {
            player right = game.Right;
            touch(game.Ups[0], right);
            // This is 12999 ms of the 15000 ms lifetime.
            right.updatePowerUp(12999);
            SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
            batch.Begin();
            for (int i = 0; i < 50; i++)
                right.draw(batch);
            // No flicker shows in fifty draws before 13000 ms.
            Assert.False(flicker(right));
            // One more millisecond reaches 13000, and flicker shows within the next fifty draws.
            right.updatePowerUp(1);
            for (int i = 0; i < 50; i++)
                right.draw(batch);
            Assert.True(flicker(right));
            batch.End();

            // At 14999 ms the item is still active, and the last millisecond ends it, leaving the
            // augment's box equal to the normal paddle's.
            right.updatePowerUp(1999);
            Assert.True(right.currentPU.active);
            right.updatePowerUp(1);
            Assert.False(right.currentPU.active);
            Assert.Equal(right.pongPaddle.box, right.currentPU.augment.box);
        }

        static bool flicker(player p)
        {
            // flicker is private, so it is read by reflection.
            return (bool)typeof(player).GetField("flicker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p);
        }

        [Fact]
        public void EdgesTurnTheItemBackInside()
        {
            powerUp item = game.Ups[0];
            // With radius 16 at x 790, the item already reaches past the 800 px right edge.
            item.shell = new BoundingSphere(new Vector3(790, 100, 0), 16);
            item.speed = new Vector2(400, 400);
            item.UpdatePowerUp(game.Graphics, game.Right, game.Left, 0.1);
            // The horizontal speed flips, and the item is put back so that its right edge lies on
            // 800.
            Assert.Equal(new Vector2(-400, 400), item.speed);
            Assert.Equal(800, item.getRightBound());
            item.shell.Center = new Vector3(400, 590, 0);
            // At the bottom the vertical speed flips too, and the horizontal part keeps its -400.
            item.UpdatePowerUp(game.Graphics, game.Right, game.Left, 0.1);
            Assert.Equal(new Vector2(-400, -400), item.speed);
            Assert.Equal(600, item.getLowerBound());
        }
    }

    public class MenuAndWinnerRuleTests
    {
        [Fact]
        public void SelectionWrapsRoundBothWays()
        {
            // No font is needed, since nothing is drawn.
            Menu menu = new Menu(Color.White, Color.Red, null);
            menu.addMenuItem("First", Vector2.Zero);
            menu.addMenuItem("Last", Vector2.Zero);
            // From the first of two items, (0 + 2 - 1) % 2 = 1 selects the last, and then (1 + 1)
            // % 2 = 0 wraps forward to the first.
            menu.selectPrev();
            Assert.Equal("Last", menu.getSelectedName());
            menu.selectNext();
            Assert.Equal("First", menu.getSelectedName());
        }

        [Fact]
        public void PlayerOneWinsWhenBothReachTheLimit()
        {
            TestGame game = new TestGame();
            game.Press(Microsoft.Xna.Framework.Input.Keys.Enter);
            // Both scores sit at the default limit of 3, and the tie goes to player 1.
            game.Left.score = 3;
            game.Right.score = 3;
            // A zero-time frame is enough to end the match.
            game.Frame();
            Assert.True(game.Get<bool>("gameOver"));
            Assert.Equal("Player 1", game.Get<string>("winner"));
        }
    }
}
