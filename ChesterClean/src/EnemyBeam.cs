/*
 * Fixed emitter that projects an elemental beam in one of four directions (0 up, 1 right, 2 down,
 * 3 left) until it meets a solid platform or the screen edge. Every ten updates SpecialUpdate
 * clears bOn and re-tints, so FindEnd re-traces the path by stepping a probe rectangle in 50-pixel
 * strides. BeamCollision or FindEnd then calls SetEnd, which places the end cap and stretches the
 * beam sprite over the measured length. Every fifth update, a player who overlaps the beam and
 * whose element differs from the beam's takes Power damage. The emitter body has collision off and
 * is invincible, so the base contact and bullet checks never run for it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class EnemyBeam : Enemy
    {
        /// <summary>
        /// Beam body, stretched and recentred by SetEnd.
        /// </summary>
        protected Sprite spBeam;
        /// <summary>
        /// End cap placed where the beam stops.
        /// </summary>
        protected Sprite spEnd;
        protected int iDirection;
        /// <summary>
        /// True once an end point has been set for the current trace; SpecialUpdate clears it to
        /// force a new trace.
        /// </summary>
        protected bool bOn;
        /// <summary>
        /// Must be true for the beam to update, hurt the player or draw.
        /// </summary>
        protected bool bActive;

        /// <summary>
        /// Probe rectangle in screen coordinates (emitter location plus Global.levelOffset), moved
        /// along the beam by FindEnd.
        /// </summary>
        private Rectangle rectCheck;

        public EnemyBeam(Vector2 v2Location, int direction, int element)
            : base(v2Location)
        {
            // Life 1 and Power 20 are set below, and the body is made invincible.
            iBstPage = 33;

            iDirection = direction;
            bOn = false;
            bActive = true;
            rectCheck = new Rectangle(0, 0, 0, 0);

            spBeam = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 12, 10, 0.00252f);
            spBeam.FrameLast = 15;

            spEnd = new Sprite(Game1.t2Enemies["enemy"], v2Location, 32, 32, 24, 22, 0.00251f);
            spEnd.FrameLast = 25;
            spEnd.Collide = true;

            spBeam.Collide = true;

            iLife = 1;
            iStartLife = 1;
            // Directions 1 and 3 turn the beam about π/2 radians, so the ScaleY stretch in SetEnd
            // runs horizontally. The 16-pixel collide size is always across the beam.
            if (direction == 0)
            {
                spImage = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 14, 8, 0.0025f);
                spImage.Collide = false;
                spImage.CollideHeight = 32;
                spImage.CollideWidth = 32;
                spImage.Origin = new Vector2(16, 0);

                Type = "beamUp";

                spBeam.CollideWidth = 16;
            }
            else if (direction == 1)
            {
                spImage = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 15, 8, 0.0025f);
                spImage.Collide = false;
                spImage.CollideHeight = 32;
                spImage.CollideWidth = 32;
                spImage.Origin = new Vector2(16, 0);

                spEnd.Rotation = 1.569996f;
                spBeam.Rotation = 1.569996f;
                spBeam.CollideHeight = 16;

                Type = "beamRight";
            }
            else if (direction == 2)
            {
                spImage = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 14, 8, 0.0025f);
                spImage.Collide = false;
                spImage.CollideHeight = 32;
                spImage.CollideWidth = 32;
                spImage.Origin = new Vector2(16, 0);
                spImage.Effect = SpriteEffects.FlipVertically;
                spEnd.Effect = SpriteEffects.FlipVertically;

                spBeam.CollideWidth = 16;


                Type = "beamDown";
            }
            else if (direction == 3)
            {
                spImage = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 15, 8, 0.0025f);
                spImage.Collide = false;
                spImage.CollideHeight = 32;
                spImage.CollideWidth = 32;
                spImage.Origin = new Vector2(16,0);
                spImage.Effect = SpriteEffects.FlipHorizontally;
                // The left-facing end cap is turned about 3π/2 radians, the opposite way to the
                // right-facing one.
                spEnd.Rotation = 4.709988f;
                spBeam.Rotation = 1.569996f;
                spBeam.CollideHeight = 16;

                Type = "beamLeft";
            }

            iElementType = element;

            // Appends the element name to Type, for example beamUpFire.
            if (iElementType == 1)
                Type += "Fire";
            else if (iElementType == 2)
                Type += "Water";
            else if (iElementType == 3)
                Type += "Grass";

            SetColor();

            Image.ActiveDist = 1f;

            Power = 20;

            // Invincible together with spImage.Collide false means the emitter neither deals
            // contact damage nor takes bullet damage.
            Invincible = true;

            SetRaveColor();
        }

        /// <summary>
        /// Clears bOn so the next update re-traces, and pulls the beam and end cap back onto the
        /// emitter before the base reset.
        /// </summary>
        public override void Reset()
        {
            bOn = false;
            spBeam.Location = spImage.Location;
            spEnd.Location = spImage.Location;
            base.Reset();
        }

        /// <summary>
        /// Elements 1 to 3 get fixed tints with alpha 0. Element 0 gets random channels from 156 to
        /// 255, re-rolled every 10 updates, so a neutral beam keeps shifting colour.
        /// </summary>
        protected void SetColor()
        {
            switch (iElementType)
            {
                case 1:
                    spEnd.Tint = new Color(255, 110, 110,0);
                    spBeam.Tint = new Color(255,110,110,0);
                    break;
                case 3:
                    spEnd.Tint = new Color(110,255,110,0);
                    spBeam.Tint = new Color(110, 255, 110, 0);
                    break;
                case 2:
                    spEnd.Tint = new Color(110,110, 255,0);
                    spBeam.Tint = new Color(110, 110, 255, 0);
                    break;
                case 0:
                    {
                        int r = Global.random.Next(100) + 156;
                        int g = Global.random.Next(100) + 156;
                        int b = Global.random.Next(100) + 156;
                        spEnd.Tint = new Color(r, g, b);
                        spBeam.Tint = new Color(r, g, b);
                    }
                    break;
            }
        }

        /// <summary>
        /// Traces from the emitter along iDirection until a platform stops the beam or the screen
        /// edge is reached, leaving bOn true in either case.
        /// </summary>
        protected void FindEnd()
        {
            bool blocked = false;
            if (iDirection == 0)
            {
                rectCheck = new Rectangle((int)(spImage.Location.X + Global.levelOffset.X), (int)(spImage.Location.Y + Global.levelOffset.Y - 50), 32, 100);
                // Example, direction 0 with the emitter at screen Y 400: the probe starts at 350
                // with height 100, and the first step checks 300 to 400, then 250 to 350, and so
                // on. The loop ends when BeamCollision sets bOn or the probe reaches the top.
                while (!bOn && rectCheck.Y > 0)
                {
                    rectCheck.Y -= 50;
                    blocked = BeamCollision(rectCheck);
                }
                // With no platform hit, the end is the top screen edge in level coordinates
                // (-levelOffset.Y), provided the emitter's lower edge is below it.
                if (!blocked && Global.levelOffset.Y * -1 < spImage.Location.Y + 64)
                {
                    SetEnd((int)(Global.levelOffset.Y * -1));
                }
            }
            else if (iDirection == 2)
            {
                rectCheck = new Rectangle((int)(spImage.Location.X + Global.levelOffset.X), (int)(spImage.Location.Y + Global.levelOffset.Y + 50), 32, 100);
                // Downward trace; 720 is the screen height used for the bottom edge.
                while (!bOn && rectCheck.Y < 720)
                {
                    rectCheck.Y += 50;
                    blocked = BeamCollision(rectCheck);
                }
                if (!blocked && 720f - Global.levelOffset.Y > spImage.Location.Y)
                {
                    SetEnd((int)(720 - Global.levelOffset.Y));
                }
            }
            else if (iDirection == 1)
            {
                rectCheck = new Rectangle((int)(spImage.Location.X + Global.levelOffset.X), (int)(spImage.Location.Y + Global.levelOffset.Y), 100, 32);
                // Rightward trace; 1280 is the screen width used for the right edge.
                while (!bOn && rectCheck.X < 1280)
                {
                    rectCheck.X += 50;
                    blocked = BeamCollision(rectCheck);
                }
                if (!blocked && 1280 - Global.levelOffset.X > spImage.Location.X)
                {
                    SetEnd((int)(1280 - Global.levelOffset.X));
                }
            }
            else if (iDirection == 3)
            {
                rectCheck = new Rectangle((int)(spImage.Location.X + Global.levelOffset.X - 100), (int)(spImage.Location.Y + Global.levelOffset.Y), 100, 32);
                while (!bOn && rectCheck.X > 0)
                {
                    rectCheck.X -= 50;
                    blocked = BeamCollision(rectCheck);
                }
                if (!blocked && -Global.levelOffset.X < spImage.Location.X + 64f)
                {
                    SetEnd((int)(Global.levelOffset.X * -1));
                }
            }
        }

        /// <summary>
        /// iEnd is the level coordinate of the far end along the beam's axis. The beam is first
        /// placed at one end, then shifted by half its length because Origin is set to the frame
        /// centre.
        /// </summary>
        protected void SetEnd(int iEnd)
        {
            bOn = true;
            int iLength;
            if(iDirection == 0)
            {
                spBeam.Location = new Vector2(spImage.Location.X + 16, iEnd - 8);
                spEnd.Location = new Vector2(spImage.Location.X + 16, iEnd + 16);

                // Example, direction 0 with the emitter at Y 500 and iEnd 200: the beam starts at
                // Y 192, so its length is 500 - 192 + 64 = 372, and its centre moves to 192 + 186
                // = 378.
                iLength = (int)(spImage.Location.Y - spBeam.Location.Y) + 64;
                spBeam.CollideHeight = iLength;
                spBeam.ScaleY = iLength / spBeam.FrameHeight;
                spBeam.Origin = new Vector2(32, 32);
                spBeam.Location += new Vector2(0, iLength / 2);
            }
            else if (iDirection == 2)
            {
                spEnd.Location = new Vector2(spImage.Location.X + 16, iEnd - 32);
                spBeam.Location = spImage.Location + new Vector2(16, 0);

                iLength = (int)(iEnd - spBeam.Location.Y);
                spBeam.CollideHeight = iLength;
                spBeam.ScaleY = iLength / spBeam.FrameHeight;
                spBeam.Origin = new Vector2(32, 32);
                spBeam.Location += new Vector2(0, iLength / 2);
            }
            else
            {
                if(iDirection == 1)
                {
                    spEnd.Location = new Vector2(iEnd - 16, spImage.Location.Y + 32);
                    spBeam.Location = spImage.Location + new Vector2(-16, 32);

                    iLength = (int)(iEnd - spBeam.Location.X);
                    spBeam.CollideWidth = iLength;
                    // Horizontal beams still scale Y because the sprite is rotated a quarter turn.
                    spBeam.ScaleY = iLength / spBeam.FrameHeight;
                    spBeam.Origin = new Vector2(32, 32);

                    spBeam.Location += new Vector2(iLength / 2, 0);
                }
                else if (iDirection == 3)
                {
                    spEnd.Location = new Vector2(iEnd + 16, spImage.Location.Y + 32);
                    spBeam.Location = new Vector2(iEnd - 16, spImage.Location.Y + 32);

                    // Leftward length runs from iEnd - 64 to the emitter's X; the beam starts at
                    // iEnd - 16 and shifts right by half.
                    iLength = (int)(spImage.Location.X - (iEnd - 64));
                    spBeam.CollideWidth = iLength;
                    spBeam.ScaleY = iLength / spBeam.FrameHeight;
                    spBeam.Origin = new Vector2(32, 32);

                    spBeam.Location += new Vector2(iLength / 2, 0);

                }
            }
        }


        /// <summary>
        /// Checks active platforms whose Solid is 0 or 1. The first overlap in list order ends the
        /// beam at the platform face toward the emitter: bottom for up, top for down, left edge for
        /// right, right edge for left.
        /// </summary>
        protected bool BeamCollision(Rectangle rectCheck)
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform platCur = Game1.lstActivePlats[i];
                if (platCur.Image.Active && (platCur.Solid == 1 || platCur.Solid == 0))
                {
                    Rectangle rectTemp = platCur.Image.BoundBox();
                    int iDir = Phys.Collide(rectCheck, rectTemp);
                    if (iDir != 0)
                    {
                        if (iDirection == 0)
                            SetEnd((int)(platCur.Location.Y + platCur.Size.Y));
                        else if (iDirection == 2)
                            SetEnd((int)platCur.Location.Y);
                        else if (iDirection == 1)
                            SetEnd((int)platCur.Location.X);
                        else if (iDirection == 3)
                            SetEnd((int)(platCur.Location.X + platCur.Size.X));
                        return true;
                    }
                }
            }
            return false;
        }


        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Beam and cap animate every update, even between traces.
            spBeam.Update();
            spEnd.Update();
            if (bActive)
            {
                // Every tenth update re-tints and forces a new trace, so the beam follows moving
                // platforms and the scrolling view.
                if (iUpdateCounter % 10 == 0)
                {
                    SetColor();
                    bOn = false;
                }
                if (!bOn && spImage.Active)
                    FindEnd();
                if (iUpdateCounter % 5 == 0)
                {
                    if (bOn && spImage.Active)
                    {
                        // A player sharing the beam's element passes through unharmed; others are
                        // hit at most once every 5 updates.
                        if (chester.ElementType != iElementType && chester.Image.BoundBox().Intersects(spBeam.BoundBox()))
                        {
                            chester.Hit(Power, iElementType, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the end cap, then the beam, then the emitter through the base Draw.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            if (bOn && spImage.Active && bActive)
            {
                spEnd.Draw(spriteBatch, Color.White);
                spBeam.Draw(spriteBatch, Color.White);
            }
            base.Draw(spriteBatch,cOverlay);
        }



    }
}
