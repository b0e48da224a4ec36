/*
 * An invincible running enemy that can be hurt only through a small weak-spot sprite carried on
 * its front. SpecialUpdate moves the weak spot to follow the body and then runs the EnemyRunning
 * state machine. Attack fires one bullet, plays a sound, turns to face chester and returns to
 * running. WeaknessCheck tests every player bullet against the weak spot's box.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean {
	public class EnemyRobitPunk : EnemyRunning {

		/// <summary>
		/// Weak-spot sprite: SpecialUpdate repositions it, WeaknessCheck uses its box for hits, and
		/// Draw shows it only while the enemy is alive and active.
		/// </summary>
		private Sprite spWeakness;

		// state stuff
		private int iCounter = 0;

		public EnemyRobitPunk(Vector2 v2Location, bool bSave)
			: base(v2Location) {

			iBstPage = 17;
			Exp = 4;
			iStartLife = 5;
			Power = 2;
			Type = "robitPunk";
			iElementType = 1;
			Save = bSave;

			Image = new Sprite(Game1.t2Enemies["punk"], v2Location, 128, 128, 0, 0, 0.0025f);
			Image.Collide = true;
			Image.CollideHeight = 75;
			Image.CollideWidth = 50;
			Image.Origin = new Vector2(0, 10);
			Image.FrameLast = 4;
			Image.FrameDelay = 5;
			Image.Speed = new Vector2(-(5f), 0);

			// The body is flagged invincible; damage is applied by WeaknessCheck calling Hit
			// directly.
			Invincible = true;

			// Top run speed is scaled by the global enemy speed factor: 6 at a factor of 1.
			MaxSpeed = 6f * Global.fEnemySpeed;

			Image.ActiveDist = 0.40f;

			spWeakness = new Sprite(Game1.t2Enemies["punk"], v2Location, 64, 64, 0, 4, 0.0025f);
			spWeakness.Collide = true;
			spWeakness.CollideWidth = 30;
			spWeakness.CollideHeight = 30;
			spWeakness.Origin = Vector2.Zero;
			spWeakness.FrameLast = 3;
			spWeakness.FrameDelay = 9;

			// Set again because the base constructor already set life from its own start value of
			// 3.
			iLife = iStartLife;

			SetRaveColor();
		}

		public override void SpecialUpdate(Character chester, GameTime gameTime) {
			Vector2 v2Offset;

			// Unflipped the weak spot sits at (80, 15) from the body; flipped at (-10, 15).
			if (Image.Effect == SpriteEffects.None) v2Offset = new Vector2(48 + 32, 15);
			else v2Offset = new Vector2(-10, 15);

			spWeakness.Location = Image.Location + v2Offset;
			spWeakness.Update();

			base.SpecialUpdate(chester, gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch, Color cOverlay) {
			if (!Dead && Image.Active) {
				spWeakness.Draw(spriteBatch, Color.White);
			}

			base.Draw(spriteBatch, cOverlay);
		}

		/// <summary>
		/// Same frame table as EnemyRunning.SetState, except that states 3 and 4 do not reset
		/// PlatformOn to -1 here.
		/// </summary>
		public override void SetState(int destState) {
			if (destState == 0) {
				State = 0;
				Image.FrameFirst = 0;
				Image.FrameLast = 7;
				Image.CurrentFrame = 0;
				Image.CurrentRow = 0;
			}
			else if (destState == 1) {
				State = 1;
				Image.FrameFirst = 1;
				Image.FrameLast = 1;
				Image.CurrentFrame = 1;
				Image.CurrentRow = 1;
			}
			else if (destState == 2) {
				State = 2;
				Image.FrameFirst = 0;
				Image.FrameLast = 0;
				Image.CurrentFrame = 0;
				Image.CurrentRow = 1;
			}
			else if (destState == 3) {
				State = 3;
				Image.FrameFirst = 3;
				Image.FrameLast = 3;
				Image.CurrentFrame = 3;
				Image.CurrentRow = 0;
			}
			else if (destState == 4) {
				State = 4;
				Image.FrameFirst = 3;
				Image.FrameLast = 3;
				Image.CurrentFrame = 3;
				Image.CurrentRow = 0;
			}
			else if (destState == 5) {
				State = 5;
				Image.FrameFirst = 2;
				Image.FrameLast = 2;
				Image.CurrentFrame = 2;
				Image.CurrentRow = 1;
			}
		}

		public override void Attack(Character chester) {
			int iDir = 1;

			if (Image.Effect == SpriteEffects.None) {
				// The bullet parameter is 3 when the sprite is unflipped and 1 when flipped.
				iDir = 3;
			}

			Game1.AddBullets(false, 4, iDir,
				new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 32), Vector2.Zero,
				ElementType);

			SoundMan.PlaySound(SoundMan.SOUND_ENEMY, "enemy_Punk", (int)(Image.Location.X + Global.levelOffset.X));

			// The enemy's X plus the level offset is compared with chester's X; when chester is
			// further right the sprite is flipped.
			if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X) {
				Image.Effect = SpriteEffects.FlipHorizontally;
			}
			else
				Image.Effect = SpriteEffects.None;

			// Back to running with the counter at 0, which ends the attack state after this one
			// shot.
			SetState(0);
			iCounter = 0;
		}

		public override void WeaknessCheck(Character chester) {
			// Each overlapping bullet deals its BulletPower and loses one life, so several bullets
			// can hit in one call.
			for (int i = 0; i < Game1.bulletsUser.Count(); i++) {
				Bullet bulletUserTest = Game1.bulletsUser[i];

				// Test if the bullets hitbox overlaps this enemies
				if (bulletUserTest.Collides(spWeakness.BoundBox())) {
					Hit(bulletUserTest.BulletPower, chester, true, bulletUserTest.ElementType);

					// Decrease the bullet bullet life
					bulletUserTest.BulletLife -= 1;
				}
			}
		}
	}
}
