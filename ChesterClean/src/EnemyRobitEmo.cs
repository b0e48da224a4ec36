/*
 * Builds a running enemy whose constructor sets its stats, 128-pixel sprite, collision box,
 * animation and starting speed. SetState turns numeric state codes into this class's state
 * constants, and Die releases bullets from the sprite centre before the base death handling runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class EnemyRobitEmo : EnemyRunning
    {
        const int STATE_RUNNING = 0, STATE_TURNING = 1, STATE_ATTACKING = 2, STATE_JUMPING = 3, STATE_FALLING = 4, STATE_TURN_AROUND = 5; //EnemyRunning.State

     public EnemyRobitEmo(Vector2 v2Location, bool bSave)
            :
            base(v2Location)
        {
            iBstPage = 19; //emo
            Exp = 3;
            iStartLife = 3;
            Power = 2;
            iElementType = 2; //Dark

            Save = bSave;
            Type = "robitEmo";            
            Image = new Sprite(Game1.t2Enemies["emo"], v2Location, 128, 128, 0, 0, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 75;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(0, 10);
            Image.FrameLast = 7;
            Image.FrameDelay = 5;
            // A negative x speed starts it moving left.
            Image.Speed = new Vector2(-5, 0);
            Invincible = false;

            // Scaled by the global enemy speed factor, so a factor of 1.5 gives a cap of 9.
            MaxSpeed = 6 * Global.fEnemySpeed;
            Image.ActiveDist = 0.4F;

            // Life is copied from iStartLife only after that is set above, so changing starting
            // life needs only the earlier line.
            iLife = iStartLife;
            SetRaveColor();
        }

        public override void SetState(int destState)
        {
            // Each constant equals its code, so codes 0 to 5 map to themselves and any other code
            // leaves State unchanged.
            if (destState == 0)
                State = STATE_RUNNING;
            else if(destState == 1)
                State = STATE_TURNING;
            else if(destState == 2)
                State = STATE_ATTACKING;
            else if(destState == 3)
                State = STATE_JUMPING;
            else if(destState == 4)
				State = STATE_FALLING;
            else if (destState == 5)
                State = STATE_TURN_AROUND;
        }

        public override void Die(Character chester)
        {
            // Bullets spawn at the frame centre: with 128 by 128 frames that is Location plus (64,
            // 64).
            Game1.AddBullets(false, 5, 3, Image.Location + new Vector2(Image.FrameWidth / 2, Image.FrameHeight / 2), Vector2.Zero, ElementType);
            base.Die(chester);
        }


    } //EnemyRobitEmo
}
