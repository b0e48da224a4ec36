using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ChesterClean
{
    //A tool fixed to a wall that fires on a timer like a cannon: type 1 yellow (straight shots), 2 blue (homing shots)
    public class EnemyTool : EnemyCannon
    {
        public EnemyTool(Vector2 v2Location, int direction, float fTime, int type,
                int actionBase, List<int> actionTimes) : base(v2Location, 0, direction, fTime, actionBase, actionTimes)
        {
            bool bYellow = type == 1;
            // Any type other than 1 gives the blue tool. Replace leaves Type unchanged if the base
            // name contains no "cannon".
            Type = Type.Replace("cannon", bYellow ? "toolYellow" : "toolBlue");
            iBstPage = bYellow ? 6 : 7;
            iBulletType = bYellow ? 0 : 8;
            ElementType = bYellow ? 1 : 2;
            Image.Tint = bYellow ? Color.Yellow : Color.LightBlue;
            SetRaveColor();
        }
    }
}
