/*
 * Mouse-driven editing helpers: AddShade builds a selection rectangle from a start reading and a
 * later pressed end reading, and MouseBuffer scrolls the view while the cursor is near a screen
 * edge. Both use the static iShade* fields, where zero means unset. MouseBuffer shifts a pending
 * start by each scroll step, so the selection stays on the same world point.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class Edits
    {
        private static List<Bullet> bullets = Game1.bulletsUser;
        private static List<Platform> platforms = Game1.platforms;
        private static List<Sprite> sprites = Game1.sprites;
        private static List<Enemy> enemies = Game1.enemies;
        private static List<Item> items = Game1.items;
        private static List<EnemyTrigger> enemyTriggers = Game1.enemyTriggers;

        public static int iShadeXStart = 0;
        public static int iShadeXEnd = 0;
        public static int iShadeYStart = 0;
        public static int iShadeYEnd = 0;

        /// <summary>
        /// A call with no start set stores the cursor as the start, whatever the buttons. Later
        /// calls record the end only while the left button is down. Once an end exists, the corners
        /// are swapped into order, the rectangle is built and all four fields go back to zero.
        /// Example: start (300, 200) and a press at (100, 50) give Rectangle(100, 50, 200, 150). A
        /// cursor at X 0 counts as unset.
        /// </summary>
        public static Rectangle AddShade()
        {
            MouseState mEdit = Mouse.GetState();

            if (iShadeXStart != 0)
            {
                if (mEdit.LeftButton == ButtonState.Pressed)
                {
                    iShadeXEnd = mEdit.X;
                    iShadeYEnd = mEdit.Y;
                }
            }
            else
            {
                iShadeXStart = mEdit.X;
                iShadeYStart = mEdit.Y;
            }
            if (iShadeXEnd != 0)
            {
                int temp;
                if (iShadeXStart > iShadeXEnd)
                { temp = iShadeXStart; iShadeXStart = iShadeXEnd; iShadeXEnd = temp; }
                if (iShadeYStart > iShadeYEnd)
                { temp = iShadeYStart; iShadeYStart = iShadeYEnd; iShadeYEnd = temp; }
                Rectangle recShade = new Rectangle(iShadeXStart, iShadeYStart, iShadeXEnd - iShadeXStart, iShadeYEnd - iShadeYStart);
                iShadeXStart = 0;
                iShadeXEnd = 0;
                iShadeYStart = 0;
                iShadeYEnd = 0;
                return recShade;
            }
            return new Rectangle(0,0,0,0);
        }

        /// <summary>
        /// The screen edges are taken as 1280 and 720. Inside a 100-pixel band along an edge, p
        /// (the full depth into the band) is always capped by iMax (depth / 5), so the step is a
        /// fifth of the depth and depths under 5 give no step. Example: X = 1250 is 30 deep, so the
        /// step is 6, scrollX drops by 6 and vecSpd.X is -6. X = 1180 is exactly 100 away and does
        /// not scroll.
        /// </summary>
        public static void MouseBuffer(Character chester)
        {
            Vector2 vecScroll = Vector2.Zero;
            MouseState mStat = Mouse.GetState();
            vecScroll.X = mStat.X;
            vecScroll.Y = mStat.Y;
            int iMax = 5000;
            Vector2 vecSpd = new Vector2(0,0);
            if (1280 - vecScroll.X < 100)  // RIGHT COL
            {
                iMax = (int)((100 - (1280 - vecScroll.X)) / 5);
                int p = 100 - (1280 - (int)vecScroll.X);
                if (p > iMax)p = iMax;
                Game1.scrollX -= p;
                vecSpd.X = -p;
            }
            else if (vecScroll.X < 100)  // LEFT COL
            {
                iMax = (int)((100 - vecScroll.X) / 5);
                int p = 100 - (int)vecScroll.X;
                if (p > iMax) p = iMax;
                Game1.scrollX += p;
                vecSpd.X = p;
            }

            // At the top edge scrollY decreases while vecSpd.Y is positive, and at the bottom the
            // reverse; in corners the horizontal and vertical steps combine.
            if (vecScroll.Y < 100)  // TOP ROW
            {
                iMax = (int)((100 - vecScroll.Y) / 5);
                int p = 100 - (int)vecScroll.Y;
                if (p > iMax)p = iMax;
                Game1.scrollY -= p;
                vecSpd.Y = p;
            }
            else if (720 - vecScroll.Y < 100)  // BOTTOM ROW
            {
                iMax = (int)((100 - (720 - vecScroll.Y)) / 5);
                int p = 100 - (720 - (int)vecScroll.Y);
                if (p > iMax) p = iMax;
                Game1.scrollY += p;
                vecSpd.Y = -p;
            }
            // The same step moves the character, any pending selection start and the level offset;
            // a start of zero is left alone because zero means unset.
            chester.Image.Location += vecSpd;
            if (iShadeXStart != 0)
                iShadeXStart += (int)vecSpd.X;
            if (iShadeYStart != 0)
                iShadeYStart += (int)vecSpd.Y;
            vecScroll += vecSpd;
            Global.levelOffset += vecSpd;
        }
    }
}
