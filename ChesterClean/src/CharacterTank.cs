/*
 * A playable tank: the constructor sets up the hull sprite, a separate gun sprite and the movement
 * stats. Move runs each frame: it keeps the gun on the hull, counts down the fire cooldown, puffs
 * smoke every 12 frames and aims the gun by D-pad, then after base.Move adds a landing effect.
 * AttackCheck turns X and Y presses into Attack or SpecialAttack, both gated by the shared
 * iAttackCounter. SetLevel raises stats in steps, and Draw paints the gun before the hull.
 */
using System;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean {
	public class CharacterTank : Character {

		/// <summary>
		/// Gun turret, cut from the same texture as the hull; Move places and rotates it each
		/// frame.
		/// </summary>
		private Sprite spGun;
		/// <summary>
		/// Speed saved at the start of Move, so that after base.Move a fall that has just stopped
		/// can be seen as a landing.
		/// </summary>
		private Vector2 v2LastSpeed = Vector2.Zero;
		/// <summary>
		/// Where the exhaust and landing puffs spawn relative to the hull; Move switches it with
		/// facing.
		/// </summary>
		private Vector2 v2SmokeOffset = new Vector2(15, 34);
		private Vector2 v2GunOffset = new Vector2(48, 64);

		/// <summary>
		/// Fire cooldown in frames: each shot sets it to 5, Move takes one off per frame, and
		/// AttackCheck fires nothing until it is back to 0.
		/// </summary>
		private int iAttackCounter = 0;
		/// <summary>
		/// Frame counter for the exhaust smoke; it wraps to 0 at 12.
		/// </summary>
		private int iCounter = 0;

		private bool bHover = false;

		public CharacterTank(Texture2D t2Texture, int iType)
			: base(t2Texture, 0) {
			CharId = iType;
			bstPage = 9;
			t2Texture.Name = "Tank";
			strItemId = "Tank";

			LevelRow = 2;
			LevelCol = 1;
			HitSound = "chester_tankHit";

			// Hull sprite with 128x128 frames; its collision box (70x75) is smaller than the
			// frame.
			Image = new Sprite(t2Texture, Vector2.Zero, 128, 128, 1, 0, 0.0025f);
			Image.DepthScroll = false;
			Image.Scrolling = false;
			Image.Collide = true;
			Image.CollideWidth = 70;
			Image.CollideHeight = 75;
			Image.FrameLast = 3;
			Image.FrameDelay = 8;
			Image.Speed = Vector2.Zero;
			Image.CenterCol = false;
			Image.Origin = new Vector2(0, 25);

			// Gun sprite with 64x32 frames, taken from the same texture as the hull.
			spGun = new Sprite(t2Texture, Vector2.Zero, 64, 32, 0, 8, 0.0024f);
			spGun.DepthScroll = false;
			spGun.Scrolling = false;
			spGun.FrameLast = 2;
			spGun.FrameDelay = 8;
			spGun.Speed = Vector2.Zero;
			spGun.Origin = new Vector2(22, 16);

			UpdateAmmo();
			UpdateAmmoBar();

			JumpForce = 7;
			JumpHeight = 12;
			MaxSpeed = 4;
			MaxFallSpeed = 25;
			// The tank starts with no hover power; SetLevel grants it from level 2.
			HoverPowerTotal = 0;
			Hover = true;
			LifeIcon = 7;
			NameFrame = 3;
			NameRow = 20;

			// Preview sprites are spread out by type: x = iType * 90 + 75, so type 2 sits at 255,
			// starting above the screen at y -100.
			SelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 75, -100), 128, 128, 1, 0, 1.12e-06f);
			SelectPrev.Scrolling = false;

			Image.DrawRave = new Color(254, 254, 254);
		}

		public override void AttackCheck(ContInput contInput) {
			// The first X press plays the engage sound and fires; the held-X branch fires with no
			// sound, so holding X keeps shooting each time the cooldown runs out. Y fires the
			// special only when some ammo is left.
			if (contInput.Press("X", false) && iAttackCounter == 0) {
				SoundMan.PlaySound(Global.SFX, "chester_tankGunEngage");
				Attack(contInput);
			}
			else if (contInput.Press("X", true) && iAttackCounter == 0) {
				Attack(contInput);
			}
			else if (contInput.Press("Y", false) && iAttackCounter == 0 && Ammo > 0) {
				SpecialAttack(contInput);
			}
			else Attacked = false;
		}

		public override void Attack(ContInput contInput) {
			Vector2 v2LevelOffset = Global.levelOffset;

			Vector2 v2Dir = Vector2.Zero;

			// The left stick wins over the D-pad; its Y is flipped so that up on the stick becomes
			// negative screen Y, and the vector is then scaled to unit length.
			if (contInput.GamepadState.ThumbSticks.Left.X != 0 || contInput.GamepadState.ThumbSticks.Left.Y != 0) {
				v2Dir = contInput.GamepadState.ThumbSticks.Left * new Vector2(1, -1);
				v2Dir.Normalize();
			}
			else {
				// D-pad fallback: diagonals are tested before single directions, and with nothing
				// held the shot follows facing (unflipped sprite means right).
				if (contInput.PressDir("Up", true) && contInput.PressDir("Left", true))
					v2Dir = new Vector2(-0.75f, -0.75f);
				else if (contInput.PressDir("Up", true) && contInput.PressDir("Right", true))
					v2Dir = new Vector2(0.75f, -0.75f);
				else if (contInput.PressDir("Down", true) && contInput.PressDir("Right", true))
					v2Dir = new Vector2(0.75f, 0.75f);
				else if (contInput.PressDir("Down", true) && contInput.PressDir("Left", true))
					v2Dir = new Vector2(-0.75f, 0.75f);
				else if (contInput.PressDir("Up", true))
					v2Dir = new Vector2(0, -1);
				else if (contInput.PressDir("Down", true))
					v2Dir = new Vector2(0, 1);
				else if (contInput.PressDir("Left", true))
					v2Dir = new Vector2(-1, 0);
				else if (contInput.PressDir("Right", true))
					v2Dir = new Vector2(1, 0);
				else if (Image.Effect == SpriteEffects.None)
					v2Dir = new Vector2(1, 0);
				else
					v2Dir = new Vector2(-1, 0);
			}
			// The muzzle is at hull location plus (54, 64), minus the level offset to turn it into
			// screen space; Attacked takes whatever AddBullets returns.
			Attacked = Game1.AddBullets(true, 16, BulletLevel, 3,
				new Vector2((Image.Location.X + 54) - v2LevelOffset.X, (Image.Location.Y - v2LevelOffset.Y) + 64),
				v2Dir,
				ElementType
			);
			iAttackCounter = 5;
		}

		/// <summary>
		/// Thresholds add up and stats are only ever raised: level 5 ends with HoverPowerTotal 240,
		/// MaxSpeed 6 and JumpForce 10, while level 1 or lower keeps the constructor values.
		/// </summary>
		public override void SetLevel(int iNewLevel) {
			if (iNewLevel >= 2) {
				HoverPowerTotal = 60;
			}
			if (iNewLevel >= 3) {
				HoverPowerTotal = 60;
				MaxSpeed = 6;
			}
			if (iNewLevel >= 4) {
				HoverPowerTotal = 60;
				MaxSpeed = 6;
				JumpForce = 10;
			}
			if (iNewLevel >= 5) {
				HoverPowerTotal = 240;
				MaxSpeed = 6;
				JumpForce = 10;
			}
		}

		public override void Move(ContInput contInput) {
			// Captured before base.Move changes Speed; see the landing check below.
			v2LastSpeed = Speed;

			iCounter++;
			// Placed with the offset chosen in the previous call, because the offsets are only
			// updated a few lines down.
			spGun.Location = Image.Location + v2GunOffset;
			spGun.Update();

			if (iAttackCounter > 0) iAttackCounter--;

			// The gun offset comes out as (54, 64) for both facings; only the smoke point moves,
			// from x 15 to x 120 when flipped.
			if (Image.Effect == SpriteEffects.None) {
				v2GunOffset = new Vector2(48 + 6, 64);
				v2SmokeOffset = new Vector2(15, 34);
			}
			else {
				v2GunOffset = new Vector2(54, 64);
				v2SmokeOffset = new Vector2(120, 34);
			}

			// One exhaust puff every 12 frames.
			if (iCounter == 12) {
				Game1.AddEffect(16, (Image.Location - Global.levelOffset) + v2SmokeOffset);
				iCounter = 0;
			}

			// Rotations are radians in steps of about π/4, with screen Y pointing down: 4.71 ≈
			// 3π/2 is straight up and 3.925 ≈ 5π/4 is up-left. This follows the D-pad order in
			// Attack but ignores the thumbstick.
			if (contInput.PressDir("Up", true) && contInput.PressDir("Left", true)) {
				spGun.Rotation = 3.925f;
			}
			else if (contInput.PressDir("Up", true) && contInput.PressDir("Right", true)) {
				spGun.Rotation = 5.495f;
			}
			else if (contInput.PressDir("Down", true) && contInput.PressDir("Right", true)) {
				spGun.Rotation = 0.785f;
			}
			else if (contInput.PressDir("Down", true) && contInput.PressDir("Left", true)) {
				spGun.Rotation = 2.355f;
			}
			else if (contInput.PressDir("Up", true)) {
				spGun.Rotation = 4.71f;
			}
			else if (contInput.PressDir("Down", true)) {
				spGun.Rotation = 1.57f;
			}
			else if (contInput.PressDir("Left", true)) {
				spGun.Rotation = 3.14f;
			}
			else if (contInput.PressDir("Right", true)) {
				spGun.Rotation = 0;
			}
			else if (Image.Effect == SpriteEffects.None) {
				spGun.Rotation = 0;
			}
			else {
				spGun.Rotation = 3.14f;
			}

			base.Move(contInput);

			// A landing is seen when last frame fell faster than 1 and vertical speed is now 0;
			// the hull is then put back on row 0, frames 1-3, with a landing puff.
			if (v2LastSpeed.Y > 1 && Speed.Y == 0) {
				Game1.AddEffect(17, (Image.Location - Global.levelOffset) + v2SmokeOffset);

				Image.FrameFirst = 1;
				Image.CurrentFrame = 0;
				Image.FrameLast = 3;
				Image.CurrentRow = 0;
				Image.FrameCounter = 3;
			}
		}
		public override void SetAnimation(int target) {

			// In State 1 row 1 is used: a vertical speed of exactly -0.1 picks frames 2-3, any
			// other speed picks frames 0-1, and CurrentFrame is clamped into that range. Every
			// other state plays row 0, frames 1-3.
			if (State == 1) {
				if (Speed.Y == -0.1f) {
					Image.CurrentRow = 1;
					Image.FrameFirst = 2;
					Image.FrameLast = 3;
					if (Image.CurrentFrame < 2)
						Image.CurrentFrame = 2;

				}
				else {
					Image.CurrentRow = 1;
					Image.FrameFirst = 0;
					Image.FrameLast = 1;
					if (Image.CurrentFrame > 1)
						Image.CurrentFrame = 0;
				}
			}
			else {
				Image.CurrentRow = 0;
				Image.FrameFirst = 1;
				Image.FrameLast = 3;
			}
		}

		public override void SpecialAttack(ContInput contInput) {

			Vector2 v2LevelOffset = Global.levelOffset;
			Vector2 v2Dir = Vector2.Zero;

			// Level 1 fires sideways in the facing direction from (80, 30); level 2 fires straight
			// down from (80, 58). Any other level spawns no bullet here.
			switch (AttackLevel) {
				case 1:
					if (Image.Effect == SpriteEffects.None)
						v2Dir = new Vector2(1, 0);
					else
						v2Dir = new Vector2(-1, 0);
					Attacked = Game1.AddBullets(true, 17, 1, BulletLevel,
						new Vector2((Image.Location.X + 80) - v2LevelOffset.X, (Image.Location.Y + 30) - v2LevelOffset.Y),
						v2Dir,
						ElementType
					);
					iAttackCounter = 5;
					break;
				case 2:
					Attacked = Game1.AddBullets(true, 18, 1, BulletLevel,
						new Vector2((Image.Location.X + 80) - v2LevelOffset.X, ((Image.Location.Y + 58)) - v2LevelOffset.Y),
						new Vector2(0, 1),
						ElementType
					); 
					iAttackCounter = 5;
					break;
			}
			// Ammo is taken by Global.iStyleSpecialCost only when Attacked is true.
			if (Attacked) {
				Ammo -= Global.iStyleSpecialCost;
				UpdateAmmo();
			}
			base.SpecialAttack(contInput);
		}

		public override void Draw(SpriteBatch spriteBatch) {
			// The gun is drawn before the hull.
			spGun.Draw(spriteBatch, Color.White);
			base.Draw(spriteBatch);
		}
	}
}
