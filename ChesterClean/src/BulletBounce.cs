/*
 * Sets up a bouncing projectile whose sprite, speed, damage, remaining bounces and target side are
 * all chosen from a numeric type in the constructor. Each time PlatCollision runs, it walks
 * Game1.lstActivePlats and counts each qualifying platform contact against BulletLife. When the
 * count runs out it spawns an end effect; otherwise it reflects or resets the sprite's speed, adds
 * the platform's own movement, and plays a bounce effect and sound. Every counted contact also
 * damages the platform. BulletLife, iBounceForce and Image are shared between the constructor and
 * the collision pass, so the constructor's choices decide how every later bounce behaves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
	/// <summary>
	/// Extends BulletPlain with per-type settings and its own platform collision, which rebounds
	/// instead of simply stopping.
	/// </summary>
	public class BulletBounce : BulletPlain
	{
        /// <summary>
        /// Public access to iBounceForce, so other code can change how top and bottom bounces
        /// behave after construction.
        /// </summary>
        public int BounceForce
        {
            get { return iBounceForce; }
            set { iBounceForce = value; }
        }
        /// <summary>
        /// A value of 0 means a top or bottom bounce mirrors the incoming vertical speed. Any other
        /// value replaces it with a fixed magnitude: a bullet falling at Y = 5 with force 9 leaves
        /// a top bounce at Y = -9. Types that never set it keep 0.
        /// </summary>
        private int iBounceForce = 0;
        /// <summary>
        /// Name of the sound played on every bounce; only type 1 replaces this default.
        /// </summary>
        protected string strBounceSound = "bounce";

        //Initialize Bullet Bounce
		public BulletBounce(Vector2 location, int type, Vector2 v2Direction, int iElementType)
			: base(location, type, v2Direction, iElementType)
		{
			// These locals start at zero, and any type that skips one keeps that zero. rotation is
			// never changed in the switch, so every bullet is built with rotation 0. A type
			// outside 0–25 matches no case and gets a Sprite with zero size, zero speed and a zero
			// collision box.
			int row = 0;
			int frameFirst = 0;
			int frameLast = 0;
            int frameDelay = 0;
            int width = 0;
            int height = 0;
            int collidewidth = 0;
            int collideheight = 0;
            int speed = 0;
			// Default texture. Types 0–17 switch to t2BulletsUser, while the character-hitting
			// types 18–25 never assign it and keep t2Bullets.
			Texture2D bulletImage = Game1.t2Bullets;
			float rotation = 0;
			float activeDist = 0;
			Vector2 v2BulletOrigin = Vector2.Zero;
			//Based on the type of bullet, load the correct image/sounds/speeds/etc
			switch (type)
			{
				//Hop Bullet
				case (0):
					// Hop Bullet: hits enemies only, survives one counted contact (life 2 drops to
					// 1), and is forced to vertical speed 9 on every top or bottom bounce.
					frameFirst = 0;
					frameLast = 5;
					row = 3;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 50;
					collideheight = 40;
					speed = 7;
					HitChar = false;
					HitEnemy = true;
					BulletPower = 3;
					BulletLife = 2;
					iBounceForce = 9;
					// Player bullets on the user sheet; width/2 and height/2 below put the origin
					// at the sprite's centre, e.g. 64 gives (32,32).
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					SpeedMod = new Vector2(0f, 0.4f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Frisbee Bullet (Old Beanball?)
				case (1):
					// Only this type overrides both sound names, so its bounces and impacts use
					// their own sounds.
					strBounceSound = "chegami_riceballBounce";
					strHitSound = "chegami_riceballImpact";
					BulletPower = 3;
					frameFirst = 0;
					frameLast = 5;
					row = 2;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 25;
					collideheight = 25;
					speed = 13;
					HitChar = false;
					HitEnemy = true;
					BulletLife = 5;
					iBounceForce = 3;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					SpeedMod = new Vector2(0f, 0.2f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Slice
				case (2):
					// Slice, like types 3, 4 and 10–11, leaves BulletLife as the base class set
					// it, so its bounce count is not chosen here.
					BulletPower = 2;
					frameFirst = 12;
					frameLast = 17;
					row = 6;
					frameDelay = 4;
					width = 32;
					height = 32;
					collidewidth = 20;
					collideheight = 20;
					speed = 10;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = new Vector2(0f, 0.5f);
					break;

				//Hop Throw
				case (3):
					BulletPower = 3;
					frameFirst = 14;
					frameLast = 14;
					row = 0;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 30;
					collideheight = 30;
					// speed 1 makes Image.Speed equal to the direction itself, and SpeedMod is
					// also taken from the direction: (1,0)/6 gives about (0.167,0).
					speed = 1;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = v2Direction / 6;
					break;

				//Hop Throw Up
				case (4):
					BulletPower = 2;
					frameFirst = 6;
					frameLast = 11;
					row = 2;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 20;
					collideheight = 20;
					speed = 11;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					// Both direction components are negated, with different divisors: direction
					// (1,-1) gives SpeedMod (-0.167, 0.25). Type 4 is also the one type excluded
					// from horizontal flipping below.
					SpeedMod = new Vector2(-v2Direction.X / 6, -v2Direction.Y / 4);
					break;

				//Orb Bullet
				case (5):
					// Orb Bullet sets no SpeedMod, BulletLife or iBounceForce, so those keep
					// whatever values they held before this switch.
					BulletPower = 2;
					frameFirst = 0;
					frameLast = 7;
					row = 10;
					frameDelay = 5;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 12;
					HitChar = false;
					HitEnemy = true;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//2-Way Orb Bullet
				case (6):
					BulletPower = 3;
					frameFirst = 0;
					frameLast = 7;
					row = 10;
					frameDelay = 5;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 12;
					BulletLife = 3;
					// The multi-way orbs set iBounceForce to 0, so their top and bottom bounces
					// mirror the incoming vertical speed instead of using a fixed value.
					iBounceForce = 0;

					HitChar = false;
					HitEnemy = true;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//3-Way Orb Bullet
				case (7):
					BulletPower = 3;
					frameFirst = 0;
					frameLast = 7;
					row = 11;
					frameDelay = 5;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 15;
					BulletLife = 3;
					iBounceForce = 0;

					HitChar = false;
					HitEnemy = true;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//4-Way Orb Bullet
				case (8):
					BulletPower = 3;
					frameFirst = 0;
					frameLast = 7;
					row = 11;
					frameDelay = 5;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 15;
					BulletLife = 5;
					iBounceForce = 0;

					HitChar = false;
					HitEnemy = true;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//5-Way Orb Bullet
				case (9):
					BulletPower = 4;
					frameFirst = 0;
					frameLast = 7;
					row = 12;
					frameDelay = 5;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 15;
					BulletLife = 5;
					iBounceForce = 0;

					HitChar = false;
					HitEnemy = true;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Hop Throw Small
				case (10):
					BulletPower = 2;
					BulletLife = 1;
					// Life 1 means the first counted contact already brings BulletLife to 0, so
					// this type ends without ever bouncing despite its force of 9.
					iBounceForce = 9;
					frameFirst = 12;
					frameLast = 12;
					row = 7;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 30;
					collideheight = 30;
					speed = 1;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = v2Direction / 6;
					break;

				//Hop Throw Large
				case (11):
					BulletPower = 4;
					BulletLife = 3;
					iBounceForce = 0;
					frameFirst = 15;
					frameLast = 15;
					row = 6;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 30;
					collideheight = 30;
					speed = 2;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					// Larger divisor than type 3: direction (1,0) gives SpeedMod (0.2,0).
					SpeedMod = v2Direction / 5;
					break;

				//Hop Throw Up 2
				case (12):
					frameFirst = 6;
					frameLast = 11;
					row = 14;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 50;
					collideheight = 40;
					speed = 7;
					HitChar = false;
					HitEnemy = true;
					BulletPower = 2;
					BulletLife = 3;
					iBounceForce = 9;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					SpeedMod = new Vector2(0f, 0.4f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Hop Throw Up 3
				case (13):
					frameFirst = 6;
					frameLast = 11;
					row = 13;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 50;
					collideheight = 40;
					speed = 9;
					HitChar = false;
					HitEnemy = true;
					BulletPower = 2;
					BulletLife = 3;
					iBounceForce = 9;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					SpeedMod = new Vector2(0f, 0.4f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Hop Bullet Down 3
				case (14):
					frameFirst = 0;
					frameLast = 5;
                    // Same frames as type 0 but row 13 and speed 9, with more bounces (life 5).
                    row = 13;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 50;
					collideheight = 40;
					speed = 9;
					HitChar = false;
					HitEnemy = true;
					BulletPower = 2;
					BulletLife = 5;
					iBounceForce = 9;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					SpeedMod = new Vector2(0f, 0.4f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Hop Throw Down 3
				case (15):
					frameFirst = 0;
					frameLast = 5;
					row = 14;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 50;
					collideheight = 40;
					speed = 9;
					HitChar = false;
					HitEnemy = true;
					BulletPower = 3;
					BulletLife = 5;
					iBounceForce = 9;
					bulletImage = Game1.t2BulletsUser;
					activeDist = 0;
					SpeedMod = new Vector2(0f, 0.4f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				//Short Slice
				case (16):
					BulletPower = 3;
					BulletLife = 3;
					// Force 4 gives a smaller fixed rebound than the hop types' 9.
					iBounceForce = 4;
					frameFirst = 8;
					frameLast = 15;
					row = 12;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 10;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = new Vector2(0f, 0.5f);
					break;

				//Long Slice
				case (17):
					BulletPower = 3;
					BulletLife = 5;
					iBounceForce = 4;
					frameFirst = 8;
					frameLast = 15;
					row = 11;
					frameDelay = 4;
					width = 64;
					height = 64;
					collidewidth = 40;
					collideheight = 40;
					speed = 10;
					HitChar = false;
					bulletImage = Game1.t2BulletsUser;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = new Vector2(0f, 0.5f);
					break;

				//SONG: Darkness Return
				#region Song Darkness Return Beam Shot
				case (18):
					// From here to type 25 the flags are reversed (HitEnemy false, HitChar true),
					// so these bullets target the character rather than enemies.
					BulletPower = 2;
					BulletLife = 5;
					iBounceForce = 3;
					frameFirst = 4;
					frameLast = 5;
					row = 2;
					frameDelay = 5;
					width = 64;
					height = 64;
					collidewidth = 20;
					collideheight = 20;
					speed = 2;
					HitEnemy = false;
					HitChar = true;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = new Vector2(0f, 0.1f);
					break;

				case (19):
					BulletPower = 2;
					BulletLife = 3;
					iBounceForce = 0;
					frameFirst = 8;
					frameLast = 15;
					row = 7;
					frameDelay = 5;
					width = 32;
					height = 32;
					collidewidth = 20;
					collideheight = 20;
					speed = 10;
					HitEnemy = false;
					HitChar = true;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				case (20):
					BulletPower = 2;
					BulletLife = 3;
					iBounceForce = 0;
					frameFirst = 6;
					frameLast = 11;
					row = 9;
					frameDelay = 3;
					width = 64;
					height = 64;
					collidewidth = 20;
					collideheight = 20;
					speed = 8;
					HitEnemy = false;
					HitChar = true;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				case (21):
					BulletPower = 2;
					BulletLife = 2;
					iBounceForce = 0;
					frameFirst = 8;
					frameLast = 11;
					row = 0;
					frameDelay = 3;
					width = 64;
					height = 64;
					collidewidth = 20;
					collideheight = 20;
					speed = 12;
					HitEnemy = false;
					HitChar = true;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				case (22):
					BulletPower = 2;
					// Life 0: the first counted contact takes it to -1, which still passes the <=
					// 0 test, so this bullet never bounces.
					BulletLife = 0;
					iBounceForce = 0;
					frameFirst = 14;
					frameLast = 19;
					row = 3;
					frameDelay = 5;
					width = 32;
					height = 32;
					collidewidth = 20;
					collideheight = 20;
					speed = 5;
					HitEnemy = false;
					HitChar = true;
					SpeedMod = new Vector2(0f, 0.15f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;
				#endregion

				//SONG: Second Day
				#region Second Day Ice Shot
				case (23):
					// iBounceForce is not assigned here, so it keeps its field default of 0 and
					// mirrors vertical speed on bounces.
					BulletPower = 1;
					BulletLife = 3;
					frameFirst = 8;
					frameLast = 15;
					row = 7;
					frameDelay = 5;
					width = 32;
					height = 32;
					collidewidth = 20;
					collideheight = 20;
					speed = 10;
					HitEnemy = false;
					HitChar = true;
					SpeedMod = new Vector2(0f, 0.01f);
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					break;

				case (24):
					BulletPower = 2;
					BulletLife = 1;
					iBounceForce = 0;
					frameFirst = 8;
					frameLast = 11;
					row = 0;
					frameDelay = 3;
					width = 64;
					height = 64;
					collidewidth = 20;
					collideheight = 20;
					speed = 6;
					HitEnemy = false;
					HitChar = true;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					SpeedMod = new Vector2(0f, 0.2f);
					break;

				case (25):
					BulletPower = 2;
					BulletLife = 1;
					iBounceForce = 0;
					frameFirst = 8;
					frameLast = 11;
					row = 0;
					frameDelay = 3;
					width = 64;
					height = 64;
					collidewidth = 20;
					collideheight = 20;
					speed = 6;
					HitEnemy = false;
					HitChar = true;
					v2BulletOrigin = new Vector2(width / 2, height / 2);
					// Matches type 24 except for a larger SpeedMod.Y (0.35 versus 0.2).
					SpeedMod = new Vector2(0f, 0.35f);
					break;
				#endregion
			}
			// The sprite starts on frameFirst of the chosen row; the float argument is passed as
			// given.
			Image = new Sprite(bulletImage, location, width, height, frameFirst, row, 0.002511f);
			Image.FrameLast = frameLast;
			Image.FrameDelay = frameDelay;
			// The collision box is 1.5 times the listed size, truncated to int: 40 becomes 60, and
			// 25 becomes 37 (from 37.5).
			Image.CollideWidth = (int)(collidewidth * 1.5f);
			Image.CollideHeight = (int)(collideheight * 1.5f);
			Image.DepthScroll = false;
			Image.Rotation = rotation;
			Image.Origin = v2BulletOrigin;
			Image.ActiveDist = activeDist;
			// Launch velocity is speed times direction: speed 7 with direction (-1,0) gives
			// (-7,0).
			Image.Speed = speed * v2Direction;
            Image.Collide = true;
            ElementType = iElementType;
			// A sprite moving right (X > 0) is flipped horizontally, except type 4. A leftward or
			// zero X leaves it unflipped.
			if (Image.Speed.X > 0 && type != 4)
				Image.Effect = SpriteEffects.FlipHorizontally;
			else
				Image.Effect = SpriteEffects.None;
		}

		/// <summary>
		/// Adds nothing to the base update; it exists only as an override point.
		/// </summary>
		public override void SpecialUpdate(Character chester)
		{
			base.SpecialUpdate(chester);
		}

		/// <summary>
		/// Can be called repeatedly while a bullet overlaps a platform. The direction checks in
		/// each case keep an already-reversed bullet from being flipped back.
		/// </summary>
		public override void PlatCollision()
		{
			for (int p = 0; p < Game1.lstActivePlats.Count; p++)
			{
				Platform plat = Game1.lstActivePlats[p];
				// Solid 1 blocks from every side and Solid 0 only from above. Inactive platforms
				// and any other Solid value are skipped.
				if (plat.Image.Active && (plat.Solid == 1 || plat.Solid == 0))
				{
					Rectangle rectPlat = plat.Image.BoundBox();
					// The result codes follow the case comments below: 4 top, 3 bottom, 2 left
					// side, 1 right side, and 0 for no contact.
					int iCollision = Phys.Collide(this.Image.BoundBox(), rectPlat);
					// A Solid 0 platform only counts a top contact while the bullet falls: Speed.Y
					// = 4 counts, Speed.Y = -3 passes through. Every counted contact lowers life
					// and damages the platform, even when the direction check inside the switch
					// then skips the bounce.
					if ((iCollision != 0 && plat.Solid == 1) || (iCollision == 4 && plat.Solid == 0 && this.Image.Speed.Y > 0))
					{
						//Lower bullet life
						BulletLife--;

						//Destroy bullet if it lowers below 0, else bounce
						if (BulletLife <= 0)
							Game1.AddEffect(0, new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10));
						else
						{
							// The effect and sound position is the sprite location plus Offset,
							// shifted 10 pixels down.
							Vector2 bounceLocation;
							switch (iCollision)
							{
								//Bounce Off Top
								case (4):
									{
										// Only a bullet still moving down is rebounded, so a
										// second contact while already rising changes nothing.
										if (this.Image.Speed.Y > 0)
										{
											bounceLocation = new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10);
											// With force 0, speed (7,5) on a platform moving (2,0)
											// becomes (9,-5). With force 9 it becomes (9,-9).
											if (iBounceForce == 0)
												this.Image.Speed = new Vector2(this.Image.Speed.X, -this.Image.Speed.Y) + plat.v2Movement;
											else
												this.Image.Speed = new Vector2(this.Image.Speed.X, -iBounceForce) + plat.v2Movement;

											// The effect id differs per side (7 top, 9 bottom, 8
											// left, 6 right). The sound gets the bounce X plus
											// Global.levelOffset.X, cast to int.
											Game1.AddEffect(7, bounceLocation);
											SoundMan.PlaySound(Global.SFX, strBounceSound, (int)(bounceLocation.X + Global.levelOffset.X));
										}
									}
									break;

								//Bounce Off Bottom
								case (3):
									{
										// Hitting a platform's underside only rebounds a bullet
										// that is still moving up.
										if (this.Image.Speed.Y < 0)
										{
											bounceLocation = new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10);
											// Here a nonzero force is applied as positive Y,
											// sending the bullet downward at that fixed speed.
											if (iBounceForce == 0)
												this.Image.Speed = new Vector2(this.Image.Speed.X, -this.Image.Speed.Y) + plat.v2Movement;
											else
												this.Image.Speed = new Vector2(this.Image.Speed.X, iBounceForce) + plat.v2Movement;

											Game1.AddEffect(9, bounceLocation);
											SoundMan.PlaySound(Global.SFX, strBounceSound, (int)(bounceLocation.X + Global.levelOffset.X));
										}
									}
									break;

								//Bounce Off Left Side
								case (2):
									{
										// Sides ignore iBounceForce; only X is mirrored. Speed
										// (6,-2) on a still platform becomes (-6,-2).
										if (this.Image.Speed.X > 0)
										{
											bounceLocation = new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10);
											this.Image.Speed = this.Image.Speed * new Vector2(-1, 1) + plat.v2Movement;
											Game1.AddEffect(8, bounceLocation);
											SoundMan.PlaySound(Global.SFX, strBounceSound, (int)(bounceLocation.X + Global.levelOffset.X));
										}
									}
									break;

								//Bounce Off Right Side
								case (1):
									{
										// Mirror of the left-side case, for a bullet moving left
										// into a platform's right side.
										if (this.Image.Speed.X < 0)
										{
											bounceLocation = new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10);
											this.Image.Speed = this.Image.Speed * new Vector2(-1, 1) + plat.v2Movement;
											Game1.AddEffect(6, bounceLocation);
											SoundMan.PlaySound(Global.SFX, strBounceSound, (int)(bounceLocation.X + Global.levelOffset.X));
										}
									}
									// After the switch, plat.Hit applies BulletPower on every
									// counted contact, including the one that ends the bullet.
									// Several platforms overlapped in one call each lower
									// BulletLife.
									break;
							}
						}

						//Do Damage
						plat.Hit(BulletPower);
					}
				}
			}
		}
	}
}
