/*
 * Models a moving round game object as a BoundingSphere in screen coordinates, plus a velocity and
 * a texture. The bound getters turn the centre and radius into edge positions, and the collision
 * and wall tests compare against those edges. changePosition moves only x and y.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RagPong
{
    class Bounceable
    {
        public Vector2 speed;
        public Texture2D avatar;
        public BoundingSphere shell;

        public Bounceable()
        {
            // setDefaultSpeed is virtual, so a subclass override runs here, before the subclass
            // constructor body.
            setDefaultSpeed();
            shell = new BoundingSphere();
        }

        //all distances from edge of shell to cartesian plane point
        public float getUpperBound()
        {
            return shell.Center.Y - shell.Radius;
        }

        public float getRightBound()
        {
            return shell.Center.X + shell.Radius;
        }

        public float getLowerBound()
        {
            return shell.Center.Y + shell.Radius;
        }

        public float getLeftBound()
        {
            return shell.Center.X - shell.Radius;
        }

        public void changePosition(Vector2 change)
        {
            shell.Center.X += change.X;
            shell.Center.Y += change.Y;
        }

        public virtual bool Collision(paddle p)
        {
            return shell.Intersects(p.box);
        }

        public virtual void draw(SpriteBatch sB)
        {
            // The texture is drawn from the top-left corner of the circle's bounding square, so a
            // texture 2*Radius wide lines up with the shell.
            sB.Draw(avatar, new Vector2(shell.Center.X - shell.Radius,shell.Center.Y - shell.Radius), Color.White);
        }

        public virtual void setDefaultSpeed()
        {
            speed = new Vector2(100.0f, 100.0f);
        }
    }
}
