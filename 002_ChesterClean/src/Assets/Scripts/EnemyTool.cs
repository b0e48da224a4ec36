using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    //A tool fixed to a wall that fires on a timer: type 1 yellow (straight shots), 2 blue (homing shots)
    public class EnemyTool : Enemy
    {
        List<int> lstActionTime = new List<int>();
        int iActionBase, iDirection;
        int iActionOffset = 0;
        int iBulletType;

        public EnemyTool(Vector2 v2Location, int direction, float fTime, int type,
                int actionBase, List<int> actionTimes) : base(v2Location)
        {
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 4, 3, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 50;
            Image.CollideWidth = 50;
            Image.Speed = new Vector2(0, 0);
            Image.FrameLast = 5;

            iLife = 5;
            iStartLife = 5;
            Aura = false;

            if (type == 1)
            {
                iBstPage = 6;
                iBulletType = 0;
                Type = "toolYellow";
                ElementType = 1;
                Image.Tint = Color.Yellow;
            }
            else
            {
                iBstPage = 7;
                iBulletType = 8;
                Type = "toolBlue";
                ElementType = 2;
                Image.Tint = Color.LightBlue;
            }

            lstActionTime = actionTimes;

            iActionBase = (int)(actionBase * Global.fSpawnRate);

            for (int i = 0; i < lstActionTime.Count(); i++)
            {
                lstActionTime[i] = (int)(lstActionTime[i] * Global.fSpawnRate);
            }

            TimeOffset = fTime;

            iActionOffset = (int)((iActionBase - lstActionTime[0]) * (fTime / 2.0f));

            Power = 1;

            Image.ActiveDist = 0.5f;

            iDirection = direction;

            if (iDirection == 1)
            {
                Type += "Right";
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = Vector2.Zero;
            }
            else if (iDirection == 2)
            {
                Type += "Down";
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(32, 32);
            }
            else if (iDirection == 0)
            {
                Type += "Up";
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(32, 32);
            }
            else
            {
                Type += "Left";
                Image.Origin = Vector2.Zero;
            }

            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            Vector2 v2Origin;

            foreach (var time in lstActionTime)
            {
                if ((Game1.iCounter + iActionOffset) % (int)(iActionBase *
                    Global.fStyleFiringRate) == (int)(time * Global.fStyleFiringRate))
                {
                    v2Origin = new Vector2(Image.Location.X + Image.CollideWidth / 2,
                        Image.Location.Y + Image.CollideHeight / 2);

                    if (Game1.AddBullets(false, iBulletType, iDirection, v2Origin, Vector2.Zero,
                        ElementType))
                    {
                        if (Image.OnScreen)
                            Game1.AddEffect(20, v2Origin);
                        SoundMan.PlaySound((int)SoundMan.SoundCategory.enemy, "enemy_cannon",
                            (int)(Image.Location.X + Global.levelOffset.X));
                    }
                }
            }
        }
    }
}
