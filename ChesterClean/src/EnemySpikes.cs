/*
 * Builds a stationary, invincible spike hazard whose size, facing and collision box come from two
 * constructor arguments, and shoves the player away when touched. The constructor picks a long or
 * short sprite and sets the collision box and rotation or flip for the direction. SpecialCollision
 * uses the same stored direction to choose the push.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;


namespace ChesterClean
{
    public class EnemySpikes : Enemy
    {
        /// <summary>
        /// Direction code kept for SpecialCollision: 0 up, 1 right, 2 down, 3 left.
        /// </summary>
        int iDirection = 0;

        public EnemySpikes(Vector2 v2Location, int type, int direction) : base(v2Location)
        {
            iDirection = direction;

            // Type 1 gives the long spike strip; any other value gives the short 64x64 spike.
            if (type == 1)
            {
                iBstPage = 45;

                Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 256, 10, 1, 0.0025f);
                Image.Collide = true;


                // Right and left keep the strip upright with a tall, thin box (32x280); up and
                // down rotate it about a quarter turn and swap the box to 280x32.
                if (direction == 1)
                {
                    Image.Effect = SpriteEffects.FlipHorizontally;
                    Type = "spikesLongRight";

                    Image.CollideHeight = 280;
                    Image.CollideWidth = 32;
                }
                else if (direction == 2)
                {
                    Image.Rotation = -1.58f;
                    Type = "spikesLongDown";

                    Image.CollideHeight = 32;
                    Image.CollideWidth = 280;
                }
                else if (direction == 0)
                {
                    Image.Rotation = 1.58f;
                    Type = "spikesLongUp";

                    Image.CollideHeight = 32;
                    Image.CollideWidth = 280;
                    Image.CenterCol = true;
                }
                else
                {
                    Type = "spikesLongLeft";
                    Image.CollideHeight = 280;
                    Image.CollideWidth = 32;
                }
            }
            else
            {
                iBstPage = 47;

                Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 7, 2, 0.0025f);
                Image.Collide = true;
                Image.CollideHeight = 32;
                Image.CollideWidth = 32;

                if (direction == 1)
                {
                    Image.Effect = SpriteEffects.FlipHorizontally;
                    Type = "spikesRight";
                }
                else if (direction == 2)
                {
                    Image.Rotation = -1.58f;
                    Type = "spikesDown";
                }
                else if (direction == 0)
                {
                    Image.Rotation = 1.58f;
                    Type = "spikesUp";
                }
                else
                {
                    Type = "spikesLeft";
                }
            }

            Image.Speed = new Vector2(0, 0);

            Image.CenterCol = true;
            // Adds a random 0 to 0.00099 to the layer, so overlapping spikes are unlikely to share
            // the same depth.
            Image.Layer += Global.random.Next(100) / 100000f;

            Life = 1;
            Image.ActiveDist = 0;
            Power = 7;
            Invincible = true;

            SetRaveColor();
        }

        /// <summary>
        /// Sets both Speed and SpeedMod to 8 units along the spike's direction; a direction outside
        /// 0 to 3 pushes nothing.
        /// </summary>
        public override void SpecialCollision(Character chester)
        {
            switch (iDirection)
            {
                case 0:
                    chester.Speed = new Vector2(0, -8);
                    chester.SpeedMod = new Vector2(0, -8);
                    break;
                case 1:
                    chester.Speed = new Vector2(8, 0);
                    chester.SpeedMod = new Vector2(8, 0);
                    break;
                case 2:
                    chester.Speed = new Vector2(0, 8);
                    chester.SpeedMod = new Vector2(0, 8);
                    break;
                case 3:
                    chester.Speed = new Vector2(-8, 0);
                    chester.SpeedMod = new Vector2(-8, 0);
                    break;

            }
        }
    }
}
