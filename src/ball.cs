/*
 * Moves, spins and bounces the pong ball each frame, and reports whether a point was scored.
 * UpdateBall advances the centre by speed times elapsed time. It then tests, in priority order,
 * the right paddle, the left paddle, the side walls (which score) and the top and bottom walls
 * (which bounce), and only the first match is handled. Paddle hits re-aim the velocity through
 * getBounceAngle. checkMinimumBallSpeed then shifts 10 units between the axes whenever one axis
 * falls below half of the other.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace RagPong
{
    class ball : Bounceable
    {
        public float rotationAngle;
        public float rotationDirection;        
        public SoundEffect paddleHit;
        public SoundEffect score;

        public ball()
        {
            setDefaultSpeed();
            shell = new BoundingSphere();

            resetRotation();
        }

        public ball(Vector2 s)
        {
            speed = s;
            shell = new BoundingSphere();

            resetRotation();
        }

        public ball(Vector2 s, Vector2 center, float radius)
        {
            speed = s;
            // z is fixed at 0, so the sphere acts as a circle in the screen plane.
            shell = new BoundingSphere(new Vector3(center.X, center.Y, 0.0f), radius);

            resetRotation();
        }

        public ball(Vector2 s, Vector2 center, float radius, Texture2D a)
        {
            speed = s;
            shell = new BoundingSphere(new Vector3(center.X, center.Y, 0.0f), radius);
            avatar = a;

            resetRotation();
        }

        public override void draw(SpriteBatch sB)
        {
            // The origin is the texture centre, so the sprite spins about the shell centre rather
            // than its corner.
            sB.Draw(avatar, new Vector2(shell.Center.X, shell.Center.Y),
                 null,
                 Color.White,
                 rotationAngle,
                 new Vector2(avatar.Width / 2, avatar.Height / 2),
                 new Vector2(1, 1),
                 SpriteEffects.None,
                 0);             
        }

        public bool UpdateBall(GraphicsDeviceManager graphics, player rPlayer, player lPlayer,  double elapsed, bool soundOn)
        {            
            shell.Center = new Vector3((shell.Center.X + (speed.X * (float)elapsed)), (shell.Center.Y + (speed.Y * (float)elapsed)), 0.0f);            
            
            //just to make sure the angle doesn't get overflow
            float circle = MathHelper.TwoPi;
            // Each frame the angle grows by elapsed radians, reduced modulo 2π, in the sign of
            // rotationDirection.
            rotationAngle += (float)(elapsed % circle) * rotationDirection;
            
            float leftBound = 0.0f;
            float rightBound = graphics.GraphicsDevice.Viewport.Width;
            float upperBound = 0.0f;
            float lowerBound = graphics.GraphicsDevice.Viewport.Height;

            // ret stays true unless a side wall was crossed.
            bool ret = true;

            if (Collision(rPlayer.getPaddle()))
            {
                // Worked example: paddle 100 tall, ball centre 25 above its lower end, speed
                // (200,200). The angle is 60°, the magnitude is about 283, Y becomes about 245 and
                // X about 141.5, and both are then scaled by 1.149.
                double angle = MathHelper.ToRadians(getBounceAngle(rPlayer));
                double magnitude = Math.Sqrt(Math.Pow(speed.X,2) + Math.Pow(speed.Y, 2));

                // The new vertical component keeps the sign of the incoming vertical motion. The
                // magnitude is preserved before the speed-up.
                if (speed.Y >= 0)
                    speed.Y = (float)(magnitude * Math.Sin(angle));
                else
                    speed.Y = (float)(magnitude * Math.Sin(angle))*(-1);

                speed.X = (float)(magnitude * Math.Cos(angle));

                //right player paddle
                if (speed.X > 0)
                {
                    // Forces the ball to leave leftward, away from the right paddle, whatever sign
                    // cos gave.
                    speed.X *= -1;
                }

                // Each paddle hit makes the ball about 14.9% faster.
                speed.X *= 1.149f;
                speed.Y *= 1.149f;

                // Places the ball's right edge 1 unit left of the paddle so the next frame does
                // not register the same hit again.
                changePosition(new Vector2(rPlayer.getLeftBound() - getRightBound()-1.0f, 0.0f));
                rotationDirection *= -1;

                if (soundOn)
                {
                    paddleHit.Play();
                }
            }
            else if (Collision(lPlayer.getPaddle()))
            {
                double angle = MathHelper.ToRadians(getBounceAngle(lPlayer));
                double magnitude = Math.Sqrt(Math.Pow(speed.X, 2) + Math.Pow(speed.Y, 2));

                if (speed.Y >= 0)
                    speed.Y = (float)(magnitude * Math.Sin(angle));
                else
                    speed.Y = (float)(magnitude * Math.Sin(angle))*(-1);

                speed.X = (float)(magnitude * Math.Cos(angle));

                //left player paddle
                if (speed.X < 0)
                {
                    speed.X *= -1;
                }

                speed.X *= 1.149f;
                speed.Y *= 1.149f;

                // Mirror of the right-paddle case: the left edge is placed 1 unit right of the
                // paddle.
                changePosition(new Vector2(lPlayer.getRightBound() - getLeftBound()+1.0f, 0.0f));
                rotationDirection *= -1;

                if (soundOn)
                {
                    paddleHit.Play();
                }
            }
            else if (getRightBound() > rightBound) //right wall
            {                
                lPlayer.score += 1; //left player scores
                ret = false;
                // The speed resets to (200,200) whoever scored, while the position is left where
                // it is.
                setDefaultSpeed();
                if (soundOn)
                {
                    score.Play();
                }
            }
            else if (getLeftBound() < leftBound) //left wall
            {
                rPlayer.score += 1; //right player scores
                ret = false;
                setDefaultSpeed();
                if (soundOn)
                {
                    score.Play();
                }
            }
            else if (getLowerBound() > lowerBound) //lower
            {                
                speed.Y *= -1;
                // Pushes the ball back inside by its overshoot, e.g. a lower edge at 486 on a
                // 480-high viewport moves up by 6.
                changePosition(new Vector2(0.0f, lowerBound - getLowerBound()));
                if (soundOn)
                {
                    paddleHit.Play();
                }
            }
            else if (getUpperBound() < upperBound) //upper
            {                
                speed.Y *= -1;
                changePosition(new Vector2(0.0f, upperBound - getUpperBound()));
                if (soundOn)
                {
                    paddleHit.Play();
                }
            }
            // Runs every frame, not only after a bounce.
            checkMinimumBallSpeed();

            return ret;
        }

        //returns angle of ball bounce
        protected float getBounceAngle(player p)
        {
            // With paddleEdge at 30, a hit at the paddle middle leaves at 30° or 150°, the
            // shallowest angle. A hit at either end leaves at 90°, and the horizontal part then
            // comes only from checkMinimumBallSpeed.
            float ballPosition, paddleEnd, paddleEdge = 30.0f;
            //so the ball won't go straight up and down.
            float halfHeight = (p.getLowerBound() - p.getUpperBound()) / 2.0f;

            //find the context of where the contact was made
            if (shell.Center.Y < p.getUpperBound())
            {
                // When the centre is past an end, ballPosition equals paddleEnd, giving exactly
                // 90°.
                ballPosition = p.getUpperBound();
                paddleEnd = p.getUpperBound();
            }
            else if (shell.Center.Y > p.getLowerBound())
            {
                ballPosition = p.getLowerBound();
                paddleEnd = p.getLowerBound();
            }
            else
            {
                // Measures from the nearer end. Near the top the result falls between 90° and
                // 150°, and near the bottom between 30° and 90°.
                if (p.getLowerBound() - shell.Center.Y > shell.Center.Y - p.getUpperBound())
                {
                    ballPosition = shell.Center.Y;
                    paddleEnd = p.getUpperBound();
                }
                else
                {
                    ballPosition = shell.Center.Y;
                    paddleEnd = p.getLowerBound();
                }
            }

            return 90.0f - (((paddleEnd - ballPosition) / halfHeight) * (90.0f - paddleEdge));
        }

        protected void checkMinimumBallSpeed()
        {
            // Example: (50,200) becomes (60,190). The change repeats on later frames until neither
            // axis is under half the other. A zero X counts as positive and grows rightward.
            if (Math.Abs(speed.X) < Math.Abs(speed.Y) / 2.0f) //need more horizontal movement
            {
                if (speed.X < 0)
                {
                    speed.X -= 10.0f;
                }
                else
                {
                    speed.X += 10.0f;
                }

                if (speed.Y < 0)
                {
                    speed.Y += 10.0f;
                }
                else
                {
                    speed.Y -= 10.0f;
                }
            }
            else if (Math.Abs(speed.Y) < Math.Abs(speed.X) / 2.0f) //need more vertical movement
            {
                // Mirror case: the vertical magnitude grows by 10 and the horizontal magnitude
                // shrinks by 10.
                if (speed.Y < 0)
                {
                    speed.Y -= 10.0f;
                }
                else
                {
                    speed.Y += 10.0f;
                }

                if (speed.X < 0)
                {
                    speed.X += 10.0f;
                }
                else
                {
                    speed.X -= 10.0f;
                }
            }
        }

        public override void setDefaultSpeed()
        {
            speed = new Vector2(200.0f, 200.0f);
        }

        /// <summary>
        /// Restores an unrotated sprite spinning in the positive direction.
        /// </summary>
        public void resetRotation()
        {
            rotationAngle = 0.0f;
            rotationDirection = 1;
        }
    }
}
