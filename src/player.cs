/*
 * Tracks one side's score and paddle, plus a held power-up whose augment paddle stands in for the
 * base paddle in bounds, size, speed, collision and drawing while it is active. applyNewPowerUp
 * copies a collected power-up's sprite and speed into the player's own powerUp and builds the
 * augment box around the base paddle. updatePowerUp counts the remaining time down and calls
 * unApplyPowerUp at zero, which puts the augment box back onto the base box. changePosition moves
 * both paddles, so the augment is already in place whenever it takes over.
 */
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RagPong
{
    class player
    {   
        public int score;
        public paddle pongPaddle;
        public powerUp currentPU;
        /// <summary>
        /// flicker picks which sprite draw shows near expiry, and flickerCount counts draw calls
        /// toward the next switch.
        /// </summary>
        private bool flicker;
        private int flickerCount;
        public player()
        {
            score = 0;
            pongPaddle = new paddle	();
            currentPU = new powerUp	();
            currentPU.active = false;
        }
        /// <summary>
        /// These four getters and the size and speed getters all read the augment while the
        /// power-up is active and the base paddle otherwise.
        /// </summary>
        public float		getUpperBound	(						)	{if(currentPU.active	)	return	currentPU.augment.getUpperBound	();	else	return	pongPaddle.getUpperBound	();	}
        public float		getLeftBound	(						)	{if(currentPU.active	)	return	currentPU.augment.getLeftBound	();	else	return	pongPaddle.getLeftBound		();	}
        public float		getRightBound	(						)	{if(currentPU.active	)	return	currentPU.augment.getRightBound	();	else	return	pongPaddle.getRightBound	();	}
        public float		getLowerBound	(						)	{if(currentPU.active	)	return	currentPU.augment.getLowerBound	();	else	return	pongPaddle.getLowerBound	();	}
        /// <summary>
        /// Only the sprite and speed are taken from pUp; the timer restarts at its default, and the
        /// box is rebuilt from the base paddle so the augment stays on this player's side.
        /// </summary>
        public void			applyNewPowerUp	(powerUp pUp	)
        {
            pUp.claimed = true;
            this.currentPU.active = true;
            this.currentPU.augment.avatar = pUp.augment.avatar;
            this.currentPU.augment.speed = pUp.augment.speed;
            this.currentPU.setDefaultExpirationTime();
            this.flicker = false;
            this.flickerCount = 0;
            float x1, y1, x2, y2;
                // Both branches keep the left and right edges and centre the augment vertically on
                // the base paddle. Example: with an augment 100 high and a paddle 60 high, the top
                // moves up 20 and the bottom moves down 20. An odd difference such as 45 gives
                // 22.5, because of the division by 2f.
                if(currentPU.augment.avatar.Height >= this.pongPaddle.avatar.Height)
                {
                    x1 = this.pongPaddle.box.Min.X;
                    y1 = this.pongPaddle.box.Min.Y - ((currentPU.augment.avatar.Height-this.pongPaddle.avatar.Height)/2f);
                    x2 = this.pongPaddle.box.Max.X;
                    y2 = this.pongPaddle.box.Max.Y + ((currentPU.augment.avatar.Height-this.pongPaddle.avatar.Height)/2f);
                    currentPU.augment.box = new BoundingBox(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0));
                }
                else
                {
                    x1 = this.pongPaddle.box.Min.X;
                    y1 = this.pongPaddle.box.Min.Y + ((this.pongPaddle.avatar.Height-currentPU.augment.avatar.Height)/2f);
                    x2 = this.pongPaddle.box.Max.X;
                    y2 = this.pongPaddle.box.Max.Y - ((this.pongPaddle.avatar.Height-currentPU.augment.avatar.Height)/2f);
                    currentPU.augment.box = new BoundingBox(new Vector3(x1, y1, 0), new Vector3(x2, y2, 0));
                }
        }
        /// <summary>
        /// elapsed must be in the same units as expirationTime, which starts at 15000.
        /// </summary>
        public void updatePowerUp(float elapsed)
        {
            if(this.currentPU.active)
            {
                this.currentPU.expirationTime -= elapsed;
                if(this.currentPU.expirationTime <= 0)
                    unApplyPowerUp();
            }
        }
        public void unApplyPowerUp()
        {
            this.currentPU.active = false;
            this.flicker = false;
            this.flickerCount = 0;
            // Matching the augment box to the base box lets the next applyNewPowerUp start from
            // the current paddle position.
            this.currentPU.augment.box = new BoundingBox(this.pongPaddle.box.Min	,	this.pongPaddle.box.Max);
        }
        /// <summary>
        /// Moving both boxes keeps them aligned, whichever one getPaddle and the bound getters
        /// currently return.
        /// </summary>
        public void changePosition(Vector2 change)
        {
            this.currentPU.augment.changePosition(change);
            this.pongPaddle.changePosition(change);
        }
        public float getHeight	()	{ if (this.currentPU.active) return this.currentPU.augment.avatar.Height	;		
                                                                else return this.pongPaddle.avatar.Height	;
                                  }
        public float	getWidth	() { if(this.currentPU.active)	return this.currentPU.augment.avatar.Width	;		
                                                                else return this.pongPaddle.avatar.Width	;
                                  }

        /// <summary>
        /// A drawn-but-inactive power-up, or one in its flicker phase, shows the base paddle.
        /// Otherwise the augment is shown, and counting starts once 2000 or less remains.
        /// </summary>
        public void draw(SpriteBatch sB){
            if(!flicker && this.currentPU.active){
                sB.Draw(this.currentPU.augment.avatar, new Vector2(this.currentPU.augment.box.Min.X, this.currentPU.augment.box.Min.Y), Color.White);
                if(this.currentPU.expirationTime <= 2000){
                    flickerCount++;
                    // flickerCount is reset only in applyNewPowerUp and unApplyPowerUp. After it
                    // first reaches 50, every later call flips flicker, so the augment and base
                    // sprites alternate on each call until expiry.
                    if(flickerCount >= 50)
                        flicker = true;
                }
            }
            else{
                sB.Draw(this.pongPaddle.avatar, new Vector2(this.pongPaddle.box.Min.X, this.pongPaddle.box.Min.Y), Color.White);
                if(this.currentPU.active){
                    flickerCount++;
                    if(flickerCount >= 50)
                        flicker = false;
                }
            }
        }
        /// <summary>
        /// Returns the live paddle object, not a copy, so collision checks see the box currently in
        /// use.
        /// </summary>
        public paddle getPaddle(){
            if(currentPU.active)
                return currentPU.augment;
            else 
                return pongPaddle;
        }
        public Vector2 getSpeed(){
            if(currentPU.active)
                return currentPU.augment.speed;
            else
                return pongPaddle.speed;
        }
    }
}
