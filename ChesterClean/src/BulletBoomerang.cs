/*
 * Builds and steers a player projectile that flies out, slows, swings back horizontally and bends
 * vertically toward an enemy. The constructor picks frames, power, launch speed and a constant
 * horizontal acceleration by type. SpecialUpdate adds that acceleration every call. On every
 * seventh call it resets the vertical acceleration from the target found by the previous scan,
 * then rescans Game1.lstActiveEnemies before the base update runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
	public class BulletBoomerang : Bullet
	{
		/// <summary>
		/// Cap on the vertical acceleration homing may set, from 0.15 for type 0 up to 0.6 for
		/// types 3 and 4.
		/// </summary>
		private float fHomingAbility;
		/// <summary>
		/// Enemy position chosen by the last scan; Vector2.Zero means none was found.
		/// </summary>
		private Vector2 v2Target = Vector2.Zero;

		private int iCounter = 0;

		public BulletBoomerang(Vector2 location, int type, Vector2 v2Direction, int iElementType)
		{
			int FrameStart = 0;
			int FrameEnd = 0;
			int FrameDelay = 0;
			int Row = 0;
			int Width = 0;
			int Height = 0;
			int CollideWidth = 0;
			int CollideHeight = 0;
			int Speed = 0;
			Texture2D texture = Game1.t2Bullets;
			float angle = 0f;
			float ActiveDist = 0f;
			Vector2 Origin = Vector2.Zero;

			// Types 0 to 4 set all stats; any other value keeps the zero defaults above and the
			// Game1.t2Bullets texture.
			switch (type)
			{
				case 0:
					fHomingAbility = 0.15f;
					BulletPower = 2;

					FrameStart = 6;
					FrameEnd = 11;
					Row = 2;
					FrameDelay = 4;
					Width = 64;
					Height = 64;
					CollideWidth = 20;
					CollideHeight = 20;
					Speed = 10;

					HitChar = false;

					texture = Game1.t2BulletsUser;
					Origin = new Vector2((Width / 2), (Height / 2));

					// This acceleration opposes the launch and makes the bullet return: speed X
					// starts at 10·dx and drops by dx/9 per update, so it reaches zero after 90
					// updates for any nonzero dx and then reverses.
					SpeedMod = new Vector2((-v2Direction.X / 9), 0);
					strHitSound = "sound_monocleHit";
					break;
				case 1:
					fHomingAbility = 0.3f;
					BulletPower = 2;


					FrameStart = 6;
					FrameEnd = 11;
					Row = 1;
					FrameDelay = 4;
					Width = 64;
					Height = 64;
					CollideWidth = 20;
					CollideHeight = 20;
					Speed = 10;

					HitChar = false;

					texture = Game1.t2BulletsUser;
					Origin = new Vector2((Width / 2), (Height / 2));

					SpeedMod = new Vector2((-v2Direction.X / 9), 0);
					strHitSound = "sound_monocleHit";
					break;

				case 2:
					fHomingAbility = 0.3f;
					BulletPower = 2;

					FrameStart = 0;
					FrameEnd = 5;
					Row = 1;
					FrameDelay = 4;
					Width = 64;
					Height = 64;
					CollideWidth = 20;
					CollideHeight = 20;
					Speed = 15;

					HitChar = false;

					texture = Game1.t2BulletsUser;
					Origin = new Vector2((Width / 2), (Height / 2));

					// Speed 15 with a step of dx/6 also reaches zero after 90 updates, so faster
					// types travel farther but turn at the same time.
					SpeedMod = new Vector2((-v2Direction.X / 6), 0);
					strHitSound = "sound_monocleHit";

					break;
				case 3:
					fHomingAbility = 0.6f;
					BulletPower = 2;

					FrameStart = 8;
					FrameEnd = 13;
					Row = 10;
					FrameDelay = 4;
					Width = 64;
					Height = 64;
					CollideWidth = 20;
					CollideHeight = 20;
					Speed = 15;

					HitChar = false;

					texture = Game1.t2BulletsUser;
					Origin = new Vector2((Width / 2), (Height / 2));

					SpeedMod = new Vector2((-v2Direction.X / 6), 0);
					strHitSound = "sound_monocleHit";

					break;

				case 4:
					fHomingAbility = 0.6f;
					BulletPower = 3;

					FrameStart = 0;
					FrameEnd = 9;
					Row = 15;
					FrameDelay = 4;
					Width = 64;
					Height = 64;
					CollideWidth = 20;
					CollideHeight = 20;
					Speed = 15;

					HitChar = false;

					texture = Game1.t2BulletsUser;
					Origin = new Vector2((Width / 2), (Height / 2));					

					SpeedMod = new Vector2((-v2Direction.X / 6), 0);
					strHitSound = "sound_monocleHit";
					break;
			}

			Image = new Sprite(texture, location, Width, Height, FrameStart, Row, 0.002511f);
			Image.FrameLast = FrameEnd;
			Image.FrameDelay = FrameDelay;
			Image.CollideWidth = CollideWidth;
			Image.CollideHeight = CollideHeight;
			Image.DepthScroll = false;
			Image.Rotation = angle;
			Image.Origin = Origin;
			Image.ActiveDist = ActiveDist;
			Image.Speed = Speed * v2Direction;
			Image.Collide = true;

			ElementType = iElementType;

			if (Image.Speed.X > 0 && type != 4)
				Image.Effect = SpriteEffects.FlipHorizontally;
			else
				Image.Effect = SpriteEffects.None;
		}

		public override void SpecialUpdate(Character chester)
		{
			// A vertical speed beyond ±5 is set back to ±4.
			Image.Speed = Image.Speed + SpeedMod;
			if (Image.Speed.Y > 5)
				Image.Speed = new Vector2(Image.Speed.X, 4);
			else if (Image.Speed.Y < -5)
				Image.Speed = new Vector2(Image.Speed.X, -4);

			iCounter++;

			if (iCounter % 7 == 0)
			{
				if (v2Target != Vector2.Zero)
				{
					float fSpeed = 1;

					// Dividing by the larger absolute component makes it ±1. For an enemy 100
					// right and 50 below, this gives (1, 0.5); X is then dropped and 0.5 is
					// capped, so type 0 pulls down at 0.15 per update.
					Vector2 targetVector = v2Target - Image.Location;
					if (Math.Abs(targetVector.X) > Math.Abs(targetVector.Y))
						targetVector = targetVector / Math.Abs(targetVector.X);
					else
						targetVector = targetVector / Math.Abs(targetVector.Y);

					targetVector *= fSpeed;

					targetVector.X = 0;

					if (targetVector.Y > fHomingAbility)
						targetVector.Y = fHomingAbility;
					else if (targetVector.Y < -fHomingAbility)
						targetVector.Y = -fHomingAbility;

					SpeedMod = new Vector2(SpeedMod.X, targetVector.Y);
				}
				else
				{
					// With no target, the vertical acceleration left by earlier homing is nudged
					// by 0.005 per check against the vertical speed, but only once that speed
					// passes 2 in either direction.
					if (Image.Speed.Y < -2)
						SpeedMod = SpeedMod + new Vector2(0, 0.005f);
					else if (Image.Speed.Y > 2)
						SpeedMod = SpeedMod - new Vector2(0, 0.005f);
				}

				// Picks the non-invincible enemy with the smallest horizontal distance below 999.
				// It is only used for steering on the next seventh update, so homing lags one
				// scan.
				int iShortest = 999;
				int iEnemyDist = 0;

				v2Target = Vector2.Zero;
				for (int i = 0; i <= Game1.lstActiveEnemies.Count() - 1; i++)
				{
					iEnemyDist = (int)Math.Abs(Game1.lstActiveEnemies[i].Image.Location.X - Image.Location.X);

					if (iEnemyDist < iShortest)
					{
						if (Game1.lstActiveEnemies[i].Invincible == false)
						{
							iShortest = iEnemyDist;
							v2Target = Game1.lstActiveEnemies[i].Image.Location;
						}
					}

				}
			}

			base.SpecialUpdate(chester);
		}
	}
}
