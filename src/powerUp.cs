/*
 * A collectible that moves by speed times elapsed, bounces off the viewport edges and, on touching
 * either player's current paddle, passes itself to that player and stops drawing. The same class
 * also serves as a player's held power-up. There, active marks the effect as running and
 * expirationTime is its remaining time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace RagPong
{
    class powerUp:Bounceable
    {
        public float expirationTime;
        public bool active;
        public bool claimed;
        public paddle augment;
        public SoundEffect collect;
        
        public powerUp(){
            setDefaultSpeed	();
            setDefaultExpirationTime	();
            active = true;
            claimed = false;
            this.shell = new BoundingSphere();
        }
        public void UpdatePowerUp( GraphicsDeviceManager graphics, player rPlayer, player lPlayer, double elapsed){
            // The centre advances by speed times elapsed. At the default speed of 400, an elapsed
            // value of 0.5 moves it 200 on each axis.
            this.shell.Center	= new Vector3(this.shell.Center.X + (speed.X*(float)elapsed), this.shell.Center.Y + (speed.Y*(float)elapsed), 0);
            float rightBound =	graphics.GraphicsDevice.Viewport.Width;
            float leftBound =		0;
            float lowerBound =	graphics.GraphicsDevice.Viewport.Height;
            float upperBound =	0;
            // Only one branch runs per call. The right player is checked first, so if both paddles
            // touch it the right player gets the power-up.
            if(Collision(rPlayer.getPaddle())){
                rPlayer.applyNewPowerUp(this);
                active = false;
                collect.Play();
            }
            else if(Collision(lPlayer.getPaddle())){
                lPlayer.applyNewPowerUp(this);
                active = false;
                collect.Play();
            }	
            else if(this.getRightBound		()	>	rightBound		){
                this.speed.X = this.speed.X * -1;
                this.changePosition(new Vector2(rightBound-getRightBound(), 0));
                return;
            }		
            else if(this.getLeftBound		()	<	leftBound			){
                this.speed.X = this.speed.X * -1;
                this.changePosition(new Vector2(leftBound-getLeftBound(), 0));
                return;
            }
            else if(this.getLowerBound	()	>	lowerBound		){
                this.speed.Y = this.speed.Y * -1;
                this.changePosition(new Vector2(0, lowerBound-getLowerBound()));
                return;
            }
            else if(this.getUpperBound	()	<	upperBound			){
                this.speed.Y = this.speed.Y * -1;
                this.changePosition(new Vector2(0, upperBound-getUpperBound()));
            }		
        }

        public void setDefaultExpirationTime(	)	{	this.expirationTime = 15000;	}
        public override void setDefaultSpeed(			)	{speed = new Vector2(400, 400);		}

        

        /// <summary>
        /// Once collected, active is false, so the power-up on the field disappears.
        /// </summary>
        public override void draw(SpriteBatch sB)
        {
            if (active)
                base.draw(sB);
        }
    }
}
