/*
 * Creates one background cloud with a randomly chosen sheet frame, scale, height and facing,
 * placed to the right and given a leftward speed. Update moves the sprite and Draw renders it
 * without tint.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class Cloud
    {
        Sprite spImage;
        public Sprite Image
        {
            get { return spImage; }
            set { spImage = value; }
        }

        public Cloud(Dictionary<int, Texture2D> t2Sheets, int texture)
        {
            // A roll of 1 out of 50 picks one of the two 512x512 frames; otherwise one of three
            // 512x256 frames is picked with equal odds.
            int iRand = Global.random.Next(50);
            // Scale is the random value plus 0.1, clamped to at most 1.
            float fScale = (float)MyMath.RandomNumber(0, 1) + .1f;
            if (fScale > 1)
                fScale = 1;
            int iWidth;
            int iHeight;
            int iCol;
            int iRow;


            if (iRand == 1)
            {
                iRand = Global.random.Next(2) + 1;
                if (iRand == 1)
                {
                    iWidth = 512;
                    iHeight = 512;
                    iCol = 0;
                    iRow = 1;
                }
                else
                {
                    iWidth = 512;
                    iHeight = 512;
                    iCol = 1;
                    iRow = 1;
                }
            }
            else
            {
                // Next(3) gives 0, 1 or 2, and 0 falls through to the last branch.
                iRand = Global.random.Next(3);
                if (iRand == 1)
                {
                    iWidth = 512;
                    iHeight = 256;
                    iCol = 0;
                    iRow = 0;
                }
                else if (iRand == 2)
                {
                    iWidth = 512;
                    iHeight = 256;
                    iCol = 1;
                    iRow = 0;
                }
                else
                {
                    iWidth = 512;
                    iHeight = 256;
                    iCol = 0;
                    iRow = 1;
                }
            }

            // The height is picked from -50 to 249.
            int iHeightLoc = Global.random.Next(300) - 50;

            // The cloud starts at X 1536 less Global.levelOffset, with a depth of 0.
            spImage = new Sprite(t2Sheets[0], new Vector2(1024 + 512, iHeightLoc) - Global.levelOffset, iWidth, iHeight,
                iCol, iRow, 0);

            spImage.Scale = fScale;
            // Bigger clouds move faster: scale 1 gives -2.5 per update and scale 0.2 gives -1.3.
            spImage.Speed = new Vector2(-(1.5f * fScale + 1), 0);
            spImage.Shade = false;
            spImage.Sheets = t2Sheets;
            spImage.Texture = texture;
            spImage.DieAtEnd = true;

            // Even odds of drawing the cloud flipped horizontally.
            iRand = Global.random.Next(2);
            if (iRand == 1)
                spImage.Effect = SpriteEffects.None;
            else
                spImage.Effect = SpriteEffects.FlipHorizontally;
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            spImage.Draw(spriteBatch, Color.White);
        }
        public void Update()
        {
            spImage.Update();
        }
    }
}
