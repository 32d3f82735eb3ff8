/*
 * A textured rectangle that glides toward a destination at a fixed speed per update. Positions and
 * sizes are given as fractions of the viewport, so viewset must run before intial scales them into
 * pixels. update moves each axis toward moveto and copies the position into size, which draw uses
 * as the destination rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Doped
{
    class sprite
    {
        public Vector2 position;
        public Texture2D picture;
        public Vector2 moveto;
        public float speedX;
        public float speedY;
        /// <summary>
        /// update does nothing while this is false; draw does not check it.
        /// </summary>
        public bool live;
        public Vector2 viewports;
        public Rectangle size;

        /// <summary>
        /// With viewports of 800 by 600, posx 0.5 gives x 400 and sizex 0.1 gives width 80; spedx
        /// is divided by 100, so 250 means 2.5 pixels per update.
        /// </summary>
        public void intial(float posx, float posy, float movx, float movy, float spedx, float spedy, float sizex, float sizey)
        {
            position.X = posx * viewports.X;
            position.Y = posy * viewports.Y; 
            moveto.X = movx * viewports.X; 
            moveto.Y = movy * viewports.Y; 
            speedX = spedx / 100f;
            speedY = spedy / 100f;
            size.Width = (int)(sizex * viewports.X);
            size.Height =(int)(sizey * viewports.Y);
            size.X = (int)position.X;
            size.Y = (int)position.Y;
            live = true;
        }

        public void update()
        {
            float diff;
            if (live)
            {
                if (position.X > moveto.X)
                {
                    diff = position.X - moveto.X;
                    // Within one step of the target the axis snaps onto it, so it never overshoots
                    // and stops exactly at moveto.
                    if (diff < speedX)
                    {
                        position.X = moveto.X;
                    }
                    else
                    {
                        position.X = position.X - speedX;
                    }
                }
                if (position.X < moveto.X)
                {
                    diff = moveto.X - position.X;
                    if (diff < speedX)
                    {
                        position.X = moveto.X;
                    }
                    else
                    {
                        position.X = position.X + speedX;
                    }
                }
                if (position.Y > moveto.Y)
                {
                    diff = position.Y - moveto.Y;
                    if (diff < speedY)
                    {
                            position.Y = moveto.Y; 
                    }
                    else
                    {
                             position.Y = position.Y - speedY;     
                    }
                }
                if (position.Y < moveto.Y)
                {
                    diff = moveto.Y - position.Y;
                    if (diff < speedY)
                    {
                        position.Y = moveto.Y;
                    }
                    else
                    {
                        position.Y = position.Y + speedY;
                    }
                }
                // Rectangle coordinates are truncated to whole pixels and follow position only
                // through update and intial.
                size.X = (int)position.X;
                size.Y = (int)position.Y;
            }
        }

        public void draw(SpriteBatch Sbatch)
        {
            Sbatch.Draw(picture, size, Color.White);
        }

        public void viewset(float vp1, float vp2)
        {
            viewports.X = vp1;
            viewports.Y = vp2;
        }



    }
}
