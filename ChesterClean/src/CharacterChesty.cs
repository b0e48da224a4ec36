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
	/// Playable character whose special attack fires bullet type 31.
	/// </summary>
	public class CharacterChesty : Character
	{
		private int iCharge = 0;

		public CharacterChesty(Texture2D t2Texture, int iType) : base(t2Texture, 0)
		{
			CharId = iType;
			bstPage = 6;

			t2Texture.Name = "Chesty";

			strItemId = "Chesty";

			//Set the picture in the level setup menu to the right one
			LevelRow = 7;
			LevelCol = 0;

			JumpForce = 10;

			JumpHeight = 12;
			StepCount = 5; //How many frames are between for each character's walk animation
			StandDelay = 5;
			RunDelay = 4;
			JumpDelay = 5;
			RunFrame = 9;
			AttackLoop = false;

			StandardBullet = 7;
			LifeIcon = 8;

			NameFrame = 3;
			NameRow = 22;

			MaxSpeed = 5f;

			HitSound = "chester_normHit";

			// Preview boxes are 90 pixels apart; iType 1 puts this one at x 165.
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

			// This replaces the 5f set above and is the value in effect.
			MaxSpeed = 6f;

			Image.DrawRave = new Color(254, 254, 254);
		}

		#region Update

		public override void SpecialAttack(ContInput contInput)
		{
			// Ammo is only spent when the bullet is actually added.
			if (Game1.AddBullets(true, 31, CurrentLevel, 1,
				Image.Location - Global.levelOffset + new Vector2(65, 50), Vector2.Zero, ElementType))
			{
				Ammo -= Global.iStyleSpecialCost;
				UpdateAmmo();
			}

			// Runs whether or not the bullet was spawned.
			base.SpecialAttack(contInput);
		}

		#endregion
	}
}
