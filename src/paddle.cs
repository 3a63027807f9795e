/*
 * Holds a paddle's sprite, speed and an axis-aligned box in screen coordinates, with Min as the
 * top-left corner, Max as the bottom-right and Z fixed at 0. The bounds are read straight from the
 * box corners, and every move shifts both corners together so the size never changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RagPong
{
    class paddle
    {
        public Vector2 speed;
        public Texture2D avatar;
        public BoundingBox box;


    /// <summary>
    /// Speed becomes (0, 6) through setDefaultSpeed, and the box starts as the default box with
    /// both corners at the origin.
    /// </summary>
    public paddle(){
        setDefaultSpeed();
        box = new BoundingBox();
    }
    public paddle(float s){
        speed = new Vector2(0, s);
        box = new BoundingBox();
    }
    /// <summary>
    /// box1 becomes Min and box2 becomes Max, each with Z set to 0, so the 3D box acts as a 2D
    /// rectangle.
    /// </summary>
    public paddle(float s, Vector2 box1, Vector2 box2){
        speed = new Vector2(0, s);
        box = new BoundingBox(new Vector3(box1.X,box1.Y,0), new Vector3(box2.X,box2.Y,0));
    }
    public paddle(float s, Vector2 box1, Vector2 box2, Texture2D a){
        speed = new Vector2(0, s);
        box = new BoundingBox(new Vector3(box1.X,box1.Y,0), new Vector3(box2.X,box2.Y,0));
        avatar = a;
    }

    public float getUpperBound(){return this.box.Min.Y;}
    public float getLowerBound(){return this.box.Max.Y;}
    public float getLeftBound(){return this.box.Min.X;}
    public float getRightBound(){return this.box.Max.X;}

    public void changeX(float x){
        this.box.Min.X += x;
        this.box.Max.X += x;
    }

    public void changeY(float y){
        this.box.Min.Y += y;
        this.box.Max.Y += y;
    }

    public void changePosition(Vector2 change){
        changeX(change.X);
        changeY(change.Y);
    }
    /// <summary>
    /// BoundingBox and Vector2 are structs, so r gets its own copies of box and speed, while avatar
    /// refers to the same texture object.
    /// </summary>
    public void copyPaddle(ref paddle r){
        r.avatar = avatar;
        r.box = box;
        r.speed = speed;
    }
    public void setDefaultSpeed		(			){		speed = new Vector2(0, 6);		}
    }
}
