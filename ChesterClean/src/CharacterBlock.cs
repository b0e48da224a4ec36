using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
	/// <summary>
	/// Playable character whose jump count grows with its level.
	/// </summary>
	public class CharacterBlock : Character
	{
		bool bTripleJump = false;

		public CharacterBlock(Texture2D t2Texture, int iType) : base(t2Texture, 0)
		{
			CharId = iType;
			bstPage = 4;

			t2Texture.Name = "Block";

			strItemId = "Block";

			//Set the picture in the level setup menu to the right one
			LevelRow = 6;
			LevelCol = 0;

			JumpForce = 9;

			JumpHeight = 8;
			StepCount = 5; //How many frames are between for each character's walk animation
			StandDelay = 5;
			RunDelay = 3;
			JumpDelay = 5;
			RunFrame = 9;
			MaxFallSpeed = 15;

			StandardBullet = 11;
			NameFrame = 3;
			NameRow = 24;
			LifeIcon = 3;

			MaxSpeed = 4f;
			
			HitSound = "chester_blockHit";

			// Preview boxes are 90 pixels apart; iType 2 puts this one at x 255.
			SelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 75, -100), 105, 105, 0, 0, 1.12e-06f);
			SelectPrev.Scrolling = false;

			Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, 0.0025f); //105 x 105
			Image.DepthScroll = false;
			Image.Scrolling = false;
			Image.Collide = true;
			Image.CollideWidth = 40; //smaller value is larger
			Image.CollideHeight = 65; //smaller value is larger
			Image.Speed = Vector2.Zero;
			Image.CenterCol = false; //if it's NOT centercol, the col dimension is the TOP of the sprite to measure in
			Image.Origin = new Vector2(0, 15);

			AmmoFill = Color.Yellow;
			UpdateAmmo();
			UpdateAmmoBar();

			// This replaces the 4f set above and is the value in effect.
			MaxSpeed = 6f;

			JumpMax = 1; //only 1 jump for block until we level him up!

			Image.DrawRave = new Color(254, 254, 254);
		}

		#region Update

		public override void SpecialAttack(ContInput contInput)
		{
			// Ammo is only spent when the bullet is actually added.
			if (Game1.AddBullets(true, 33, CurrentLevel, 1,
				Image.Location - Global.levelOffset + new Vector2(50, 50), Vector2.Zero, ElementType)) //starting location on level
			{
				Ammo -= Global.iStyleSpecialCost;
				UpdateAmmo();
			}

			// Runs whether or not the bullet was spawned.
			base.SpecialAttack(contInput);
		}

		/// <summary>
		/// Levels 2 to 4 give two jumps and level 5 gives three. Any other value leaves JumpMax as
		/// it was, so it never drops back to 1.
		/// </summary>
		public override void SetLevel(int lev)
		{
			if (lev == 2)
			{
				JumpMax = 2; //double jump
			}
			else if (lev == 3)
			{
				JumpMax = 2;
			}
			else if (lev == 4)
			{
				JumpMax = 2;
			}
			else if (lev == 5)
			{
				JumpMax = 3; //triple jump
			}
		}

		#endregion
	}
}
