/*
 * A beam that runs on a repeating schedule and, at each scheduled time, either toggles itself on
 * and off or moves to its next element. The constructor scales the period and every scheduled time
 * by the spawn rate, derives a phase offset from timeOffset, and picks a Type string from the
 * direction and the mode. SpecialUpdate compares the global counter against each scheduled time on
 * every update before the base beam update runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChesterClean
{
    public class EnemyBeamTimed : EnemyBeam
    {
        protected bool bOnOff;
        protected int iActionBase;
        protected List<int> lstActionTime = new List<int>();
        protected int iActionOffset = 0;

        public EnemyBeamTimed(Vector2 v2Location, int direction, int element, bool onOff, float timeOffset, int actionBase, List<int> actionTimes)
            : base(v2Location, direction, element)
        {
            bOnOff = onOff;
            // The caller's list itself is kept, and its entries are scaled in place, so passing
            // the same list to two beams scales its values twice.
            lstActionTime = actionTimes;
            iActionBase = (int)(actionBase * Global.fSpawnRate);
            for (int i = 0; i < lstActionTime.Count(); i++)
            {
                lstActionTime[i] = (int)(lstActionTime[i] * Global.fSpawnRate);
            }
            TimeOffset = timeOffset;
            // Reads the first scheduled time, so the list must not be empty. For example, a base
            // of 100, a first time of 20 and a timeOffset of 1 give (100 - 20) * 0.5 = 40.
            iActionOffset = (int)((iActionBase - lstActionTime[0]) * (timeOffset / 2.0f));
            if (bOnOff)
            {
                if (iDirection == 0)
                    Type = "beamUpOnOff";
                else if (iDirection == 1)
                    Type = "beamRightOnOff";
                else if (iDirection == 2)
                    Type = "beamDownOnOff";
                else
                    Type = "beamLeftOnOff";
            }
            else
            {
                if (iDirection == 0)
                    Type = "beamUpChange";
                else if (iDirection == 1)
                    Type = "beamRightChange";
                else if (iDirection == 2)
                    Type = "beamDownChange";
                else
                    Type = "beamLeftChange";
            }
            SetRaveColor();
        }

        protected void ChangeElement()
        {
            // Cycles 1 to 2 to 3 and back to 1. A starting value of 0 moves to 1.
            iElementType++;
            if (iElementType > 3)
                iElementType = 1;
            SetColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            foreach (int time in lstActionTime)
            {
                // A time fires when the counter plus the offset, taken modulo the period, equals
                // that time. Both sides are scaled by the style firing rate and truncated; with a
                // period of 120, a time of 30 and a rate of 1, it fires at counter plus offset of
                // 30, 150, 270. A truncated period of 0 makes this modulo throw.
                if ((Game1.iCounter + iActionOffset) % (int)(iActionBase * Global.fStyleFiringRate) == (int)(time * Global.fStyleFiringRate))
                {
                    if (bOnOff)
                    {
                        // Two times per period give one on stretch and one off stretch. bOn is
                        // cleared at every toggle.
                        bActive = !bActive;
                        bOn = false;
                    }
                    else
                        ChangeElement();
                }
            }

            base.SpecialUpdate(chester, gameTime);
        }

    }
}
