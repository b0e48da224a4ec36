/*
 * An enemy that moves in straight steps through a looping list of waypoints, with the version
 * picking its sprite region, frame range and collision size. Each frame SpecialUpdate moves fSpeed
 * toward v2Target. When the remaining distance is no more than one step, it snaps onto the target.
 * The frame after that, it takes the next waypoint from queuePath and re-enqueues it, so the path
 * repeats.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
	public class EnemyPathing : Enemy
	{
		private float fSpeed;
		private int iVersion = 0;
		private Vector2 v2Target = Vector2.Zero;
		private Vector2 v2Movement = Vector2.Zero;
		private Queue<Vector2> queuePath = new Queue<Vector2>();

		public EnemyPathing(Vector2 v2Location, int version)
			: base(v2Location)
		{
			iVersion = version;
			int iRow, iFrameFirst, iFrameLast, iFrameWidth, iFrameHeight, iHeight, iWidth;
			// Versions 1 to 3 are named cases; any other value falls to the small saw.
			if (iVersion == 1)
			{
				Type = "pathingSmallMine";
				iRow = 0;
				iFrameFirst = 6;
				iFrameLast = 7;
				iFrameWidth = 64;
				iFrameHeight = 64;
				iHeight = 40;
				iWidth = 40;
			}
			else if (iVersion == 2)
			{
				Type = "pathingLargeMine";
				iRow = 3;
				iFrameFirst = 0;
				iFrameLast = 2;
				iFrameWidth = 256;
				iFrameHeight = 256;
				iHeight = 190;
				iWidth = 190;
			}
			else if (iVersion == 3)
			{
				Type = "pathingLargeSaw";
				iRow = 2;
				iFrameFirst = 0;
				iFrameLast = 4;
				iFrameWidth = 128;
				iFrameHeight = 128;
				iHeight = 90;
				iWidth = 90;
			}
			else
			{
				Type = "pathingSmallSaw";
				iRow = 8;
				iFrameFirst = 9;
				iFrameLast = 13;
				iFrameWidth = 64;
				iFrameHeight = 64;
				iHeight = 40;
				iWidth = 40;
			}
			Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, iFrameWidth, iFrameHeight, iFrameFirst, iRow, 0.0025f);
			Image.Collide = true;
			Image.CollideHeight = iHeight;
			Image.CollideWidth = iWidth;
			Image.Origin = Vector2.Zero;
			Image.FrameLast = iFrameLast;
			Image.FrameDelay = 8;
			iStartLife = 1;
			Power = 1;
			iLife = iStartLife;
			SetRaveColor();
		}

		public override void SpecialUpdate(Character chester, GameTime gameTime)
		{
			v2Movement = new Vector2(v2Target.X - Image.Location.X, v2Target.Y - Image.Location.Y);
			// Example: a target 30 right and 40 down with fSpeed 2 gives length 50 and a step of
			// (1.2, 1.6).
			if (v2Movement.Length() > fSpeed)
			{
				v2Movement.Normalize();
				v2Movement *= fSpeed;
				Image.Location += v2Movement;
				if (v2Movement.X > 0)
				{
					// Version 1 plays frames 4 to 5 when its facing changes; once frame 5 is
					// shown, FrameLast drops to 3.
					if (iVersion == 1)
					{
						if (Image.Effect == SpriteEffects.None)
						{
							Image.FrameCounter = 1;
							Image.CurrentFrame = 4;
							Image.FrameLast = 5;
						}
						if (Image.CurrentFrame == 5)
							Image.FrameLast = 3;
					}
					Image.Effect = SpriteEffects.FlipHorizontally;
				}
				else
				{
					if (iVersion == 1)
					{
						if (Image.Effect == SpriteEffects.FlipHorizontally)
						{
							Image.FrameCounter = 1;
							Image.CurrentFrame = 4;
							Image.FrameLast = 5;
						}
						if (Image.CurrentFrame == 5)
							Image.FrameLast = 3;
					}
					Image.Effect = SpriteEffects.None;
				}
			}
			else
			{
				// Exact equality holds after the snap below. With an empty queue, the enemy stays
				// on its last target.
				if (v2Target == new Vector2(Image.Location.X, Image.Location.Y))
				{
					if (queuePath.Count > 0)
					{
						v2Target = queuePath.Dequeue();
						queuePath.Enqueue(v2Target);
					}
				}
				else
				{
					Image.Location = v2Target;
				}
			}
		}
    }
}
