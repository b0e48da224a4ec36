/*
 * A platform-bound enemy driven by a state machine in SpecialUpdate, which runs each frame: run
 * toward chester, slow-turn, attack, jump, fall, and hard turn-around. Landing on a platform
 * records that platform's span, and EndPlat compares against it to see running off the edge, which
 * leads to a jump or a fall depending on chester's height. Gravity and CheckPlatforms run after
 * the state step: in landing mode while falling, in side-probe mode otherwise. SetState sets both
 * iState and the animation frames, and subclasses override it and Attack.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean {
	public class EnemyRunning : Enemy {

		/// <summary>
		/// Span of the platform last landed on, with a 5-pixel margin at each end; EndPlat compares
		/// the enemy against it.
		/// </summary>
		private int iPlatStart = 0;
		private int iPlatEnd = 0;
		private int iPlatSolid = 0;
		/// <summary>
		/// Group of the current platform; 0 turns off the edge check in EndPlat.
		/// </summary>
		private int iPlatId = 0;
		/// <summary>
		/// When set, landing on a platform of the current group is skipped, so the enemy drops
		/// through a non-solid platform toward a chester below.
		/// </summary>
		private bool bIgnoreOnPlat = false;
		/// <summary>
		/// Starts true so that a new enemy gets gravity until its first landing.
		/// </summary>
		private bool bFalling = true;

		/// <summary>
		/// Per-frame speed change in the turning states; an X of 0 means the turn has not started
		/// yet.
		/// </summary>
		private Vector2 v2SpeedMod = Vector2.Zero;
		private float fMaxSpeed = (8f);

		// state stuff
		private int iCounter = 0;
		/// <summary>
		/// Frames between attack checks while running.
		/// </summary>
		private int iAttackDelay = 60;

		// 0 is regular, 1 is turning, 2 is attacking, 3 is jumping, 4 is falling, 5 is turning around
		private int iState = 4;

		public float MaxSpeed { get { return fMaxSpeed; } set { fMaxSpeed = value; } }
		public int State { get { return iState; } set { iState = value; } }

		public EnemyRunning(Vector2 v2Location)
			: base(v2Location) {

			Type = "running";

			Image = new Sprite(Game1.t2Enemies["punk"], v2Location, 128, 128, 4, 5, 0.0025f);
			Image.Collide = true;
			Image.CollideHeight = 75;
			Image.CollideWidth = 50;
			Image.Origin = new Vector2(0, 10);
			Image.FrameLast = 4;
			Image.FrameDelay = 5;
			Image.Speed = new Vector2(-(5f), 0);

			Invincible = false;
			iStartLife = 3;
			iLife = iStartLife;

			Image.ActiveDist = 0;

			SetRaveColor();
		}

		public override void SpecialUpdate(Character chester, GameTime gameTime) {
			iCounter++;

			// Off the end of the platform: jump if the enemy's Y plus level offset, minus 55, is
			// below chester (chester is higher), otherwise fall.
			if (EndPlat()) {
				if (Image.Location.Y + Global.levelOffset.Y - 55 > chester.Image.Location.Y) {
					SetState(3);
				}
				else {
					SetState(4);	
				}
			}

			if (iState == 0) { // RUNNING
				// Moving away from chester starts a turn; otherwise, while on screen, an attack
				// starts each time the counter reaches a multiple of 60.
				if ((Image.Speed.X < 0f && Image.Location.X + Global.levelOffset.X < chester.Image.Location.X) ||
					(Image.Speed.X > 0f && Image.Location.X + Global.levelOffset.X > chester.Image.Location.X)) {
					SetState(1);
				}
				else if (Image.OnScreen && ((iCounter % iAttackDelay == 0) || (iCounter % (iAttackDelay * 2) == 0))) {
					SetState(2);
				}

				// Speed up towards the maximum speed
				if (Image.Speed.X > 0 && Image.Speed.X < fMaxSpeed) Image.Speed += new Vector2(0.2f, 0);
				else if (Image.Speed.X <= 0 && Image.Speed.X > -fMaxSpeed) Image.Speed -= new Vector2(0.2f, 0);
			}
			else if (iState == 1) { // TURNING
				// First turning frame: vertical speed is cleared, and a push of 0.14 per frame is
				// set against the current X direction.
				if (v2SpeedMod.X == 0) {
					Image.Speed *= new Vector2(1, 0);
					if (Image.Speed.X > 0) v2SpeedMod.X = -0.14f;
					else v2SpeedMod.X = 0.14f;
				}

				// Once the speed has crossed zero to match the push, the run animation comes back.
				if ((v2SpeedMod.X > 0 && Image.Speed.X > 0) || (v2SpeedMod.X < 0 && Image.Speed.X < 0)) {
					Image.FrameFirst = 0;
					Image.FrameLast = 7;
					Image.CurrentRow = 0;
				}

				Image.Speed += v2SpeedMod;

				// The turn ends once speed passes fMaxSpeed. The counter is set to 58, so it
				// reaches 60 and attacks two frames later. Then the enemy jumps if chester is
				// higher, or drops through a non-solid platform if chester is more than 50 below.
				if (Image.Speed.X > fMaxSpeed || Image.Speed.X < -fMaxSpeed) {
					v2SpeedMod = Vector2.Zero;
					SetState(0);
					iCounter = iAttackDelay - 2;

					if (Image.Location.Y + Global.levelOffset.Y - 55 > chester.Image.Location.Y) {
						SetState(3);
					}
					else if(iPlatSolid == 0 && Image.Location.Y + Global.levelOffset.Y + 50 < chester.Image.Location.Y) {
						bIgnoreOnPlat = true;
						bFalling = true;
					}
				}

				// Moving right shows the flipped sprite.
				if (Image.Speed.X > 0)
					Image.Effect = SpriteEffects.FlipHorizontally;
				else
					Image.Effect = SpriteEffects.None;
			}
			else if (iState == 2) { // ATTACKING
				// The counter moves 2 per frame here, so Attack runs when it lands on a multiple
				// of 20; the base Attack puts the enemy back into running.
				iCounter += 1;

				SlowDown(3f);

				if (iCounter % 20 == 0) {
					Attack(chester);
				}
			}
			else if (iState == 3) { // JUMPING
				if (Image.Speed.Y == -14) {
					if (Image.Speed.Y < 0) Image.Speed = new Vector2(Image.Speed.X, Image.Speed.Y + 0.2f);

					bFalling = true;
					SetState(4);
				}

				// The jump sets vertical speed to -14 and moves straight to falling. iPlatId is
				// cleared so EndPlat stays quiet until the next landing.
				Image.Speed = new Vector2(Image.Speed.X, -14f);
				SetState(4);
				iPlatId = 0;
				iCounter = 0;
			}
			else if (iState == 4) { // FALLING
				// While still rising, upward speed also drops by 0.2 per frame on top of the 0.5
				// of gravity below.
				if (Image.Speed.Y < 0) Image.Speed = new Vector2(Image.Speed.X, Image.Speed.Y + 0.2f);
				bFalling = true;
			}
			else if (iState == 5) { // TURN AROUND
				// Hard turn-around: speed is set to 6 the other way and then brought back toward 0
				// by 0.2 per frame. From -6 that takes 29 frames to reach -0.2; it is then negated
				// and handed to the slow turn in state 1.
				if (v2SpeedMod.X == 0) {
					v2SpeedMod.Y = 0f;

					if (Image.Speed.X > 0) {
						Image.Speed = new Vector2(-6, Image.Speed.Y);
						v2SpeedMod.X = 0.2f;
					}
					else {
						Image.Speed = new Vector2(6, Image.Speed.Y);
						v2SpeedMod.X = -0.2f;
					}
				}

				Image.Speed += v2SpeedMod;

				if (Image.Speed.X > -0.3f && Image.Speed.X < 0.3f) {
					v2SpeedMod = Vector2.Zero;
					Image.Speed *= new Vector2(-1, 1);
					SetState(1);
				}
			}

			// Gravity of 0.5 per frame, with landing checks, only while falling; otherwise
			// platforms are only probed ahead for walls.
			if (bFalling) {
				Image.Speed += new Vector2(0, 0.5f);
				CheckPlatforms(true);
			}
			else {
				CheckPlatforms(false);
			}
		}

		/// <summary>
		/// Checks every active platform with Solid 0 or 1 and returns the last side code handled in
		/// landing mode, or 0. Codes 4 and 3 are handled only in landing mode; codes 1, 2, 5 and 6
		/// cause a jump in side-probe mode and end the loop in landing mode.
		/// </summary>
		private int CheckPlatforms(bool bLand) {
			int iCollidesTest = 0;

			// Check for collisions with the platform sprites in the current level
			int iPlatCount = Game1.platforms.Count;
			for (int i = 0; i < iPlatCount; i++) {
				Platform platTest = Game1.platforms[i];
				if (platTest.Image.Active
					&& (platTest.Solid == 1 || platTest.Solid == 0)) {

					// Set the rectangles and test for a collision
					Rectangle rPlat = platTest.Image.BoundBox();
					Rectangle rSelf = Image.BoundBox();

					// See if it is coming from a side to adjust hitbox
					if (!bLand) {
						// In side-probe mode the box is widened by 50 in the direction of travel,
						// to see walls before touching them.
						if (Image.Speed.X > 0) rSelf.Width += 50;
						else {
							rSelf.Width += 50;
							rSelf.X -= 50;
						}
					}

					int iCollides = Phys.Collide(rSelf, rPlat);
					if (iCollides != 0) {
						// Set the player's position
						if (bLand) {
							if (iCollides == 4 
								&& (!bIgnoreOnPlat || platTest.Group != iPlatId)) {
								// Places the collision box bottom on the platform top: Y =
								// platform Y - (FrameHeight - CollideHeight) / 2 - CollideHeight,
								// so with frame 128 and box 75 that is 26 + 75 above it.
								Image.Location = new Vector2(Image.Location.X,
									platTest.Location.Y
									- ((Image.FrameHeight - Image.CollideHeight) / 2)
									- Image.CollideHeight);
								iPlatStart = (int)(platTest.Location.X - 5);
								iPlatEnd = (int)(platTest.Location.X + platTest.Size.X + 5);
								iPlatSolid = platTest.Solid;
								iPlatId = platTest.Group;
								PlatformOn = platTest.Group;
								bIgnoreOnPlat = false;
								Image.Speed *= new Vector2(1f, 0f);
								SetState(0);

								bFalling = false;
							}
							else if (iCollides == 3
								&& platTest.Solid == 1) {
								// Stops vertical motion and pushes down 5 so that the enemy leaves
								// this platform.
								Image.Speed *= new Vector2(1f, 0f);
								Image.Location += new Vector2(0, 5);	// Push down so that they jump or trun around
							}
						}

						if (iCollides == 1 || iCollides == 2 
							|| iCollides == 5 || iCollides == 6) {
							if(!bLand) {
								SetState(3);
							}
							else {
								iCollidesTest = iCollides;

								// Set another reset and a few settings
								i = iPlatCount;
								v2SpeedMod = Vector2.Zero;

								// Place on top
								if (Image.Location.Y < platTest.Location.Y) {
									Image.Location = new Vector2((Image.Location.X + Image.Speed.X), 
										platTest.Location.Y - Image.CollideHeight);
									iPlatStart = (int)(platTest.Location.X - 5);
									iPlatEnd = (int)(platTest.Location.X + platTest.Size.X + 5);
									iPlatSolid = platTest.Solid;
									iPlatId = platTest.Group;
									PlatformOn = platTest.Group;

									bFalling = false;
								}
								// Turn around in general
								else if (platTest.Solid == 1) {
									// Pushed just outside the near side (15 past the right edge,
									// or box width plus 50 before the left), then turned around
									// with state 5.
									if (Image.Speed.X + v2SpeedMod.X < 0) {
										Image.Location = new Vector2(platTest.Location.X + platTest.Size.X + 15,
											Image.Location.Y);
									}
									else {
										Image.Location = new Vector2(platTest.Location.X - Image.CollideWidth - 50,
											Image.Location.Y);
									}

									SetState(5);
								}
							}
						}
					}
				}
			}

			return iCollidesTest;
		}

		/// <summary>
		/// Removes up to 0.1 of X speed per step and snaps to 0 when less remains, so the sign
		/// never flips: 0.25 over 3 steps goes 0.15, 0.05, 0.
		/// </summary>
		private void SlowDown(float fSteps) {
			for (int j = 0; j < fSteps; j++) {
				if (Image.Speed.X < 0) {
					if (Image.Speed.X > -0.1f)
						Image.Speed = Vector2.Zero;
					else Image.Speed += new Vector2(0.1f, 0);
				}
				else if (Image.Speed.X > 0) {
					if (Image.Speed.X < 0.1f)
						Image.Speed = Vector2.Zero;
					else Image.Speed -= new Vector2(0.1f, 0);
				}
			}
		}

		public override void Draw(SpriteBatch spriteBatch, Color cOverlay) {
			base.Draw(spriteBatch, cOverlay);
		}

		/// <summary>
		/// Values other than 0-5 change nothing. States 3 and 4 also clear PlatformOn to -1, since
		/// the enemy has left its platform.
		/// </summary>
		public virtual void SetState(int destState) {
			if (destState == 0) {
				iState = 0;
				Image.FrameFirst = 0;
				Image.FrameLast = 7;
				Image.CurrentFrame = 0;
				Image.CurrentRow = 0;
			}
			else if (destState == 1) {
				iState = 1;
				Image.FrameFirst = 1;
				Image.FrameLast = 1;
				Image.CurrentFrame = 1;
				Image.CurrentRow = 1;
			}
			else if (destState == 2) {
				iState = 2;
				Image.FrameFirst = 0;
				Image.FrameLast = 0;
				Image.CurrentFrame = 0;
				Image.CurrentRow = 1;
			}
			else if (destState == 3) {
				iState = 3;
				Image.FrameFirst = 3;
				Image.FrameLast = 3;
				Image.CurrentFrame = 3;
				Image.CurrentRow = 0;

				PlatformOn = -1;
			}
			else if (destState == 4) {
				iState = 4;
				Image.FrameFirst = 3;
				Image.FrameLast = 3;
				Image.CurrentFrame = 3;
				Image.CurrentRow = 0;

				PlatformOn = -1;
			}
			else if (destState == 5) {
				iState = 5;
				Image.FrameFirst = 2;
				Image.FrameLast = 2;
				Image.CurrentFrame = 2;
				Image.CurrentRow = 1;
			}
		}

		private bool EndPlat() {
			// Uses the right edge of the collision box (X + CollideWidth) against the stored span,
			// and only while iPlatId is above 0.
			if (((Image.Location.X + Image.CollideWidth) > iPlatEnd
				||(Image.Location.X + Image.CollideWidth) < iPlatStart)
				&& iPlatId > 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Default attack just goes back to running and restarts the counter; subclasses override
		/// it to fire.
		/// </summary>
		public virtual void Attack(Character chester) { 
			SetState(0);
			iCounter = 0;
		}
	}
}
