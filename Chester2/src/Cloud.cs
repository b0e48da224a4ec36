/*
 * Spawns a drifting background cloud for the hub screen. A constructor picks a random scale,
 * texture, height and mirror flag, and places the cloud either at a given x or just off the left
 * edge. Update moves it right, and OffScreen reports when it has passed the 1280-pixel screen
 * width so the owner can drop it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace Chester2
{
	class Cloud
	{
		static Random rand = new Random();

		float Scale;
		Texture2D Img;

		bool flip;

		int PosY;
		int PosX;

		public Cloud(ContentManager Content)
		{
			// Only a roll of exactly 1 picks a rare texture, so the odds are 1 in 50 here and 1 in
			// 40 in the other constructor.
			int rarity = rand.Next(50);
			// NextDouble gives a value in [0, 1), so Scale lands in [0.1, 1.1) before the clamp
			// below caps it at 1.
			Scale = (float)MyMath.RandomNumber(0,1) + 0.1f;

			if (Scale > 1)
			{
				Scale = 1;
			}

			if (rarity == 1)
			{
				rarity = rand.Next(2) + 1;
				Img = Content.Load<Texture2D>("Clouds/cloudRare_" + rarity);
			}
			else
			{
				rarity = rand.Next(3) + 1;
				Img = Content.Load<Texture2D>("Clouds/cloud_" + rarity);
			}

			PosY = rand.Next(300) - 50;
			// Puts the cloud's right edge at x = 10, just inside the screen's left edge; a
			// 200-pixel texture at scale 0.5 gives PosX = 10 - 100 = -90.
			PosX = (int)(10 - Img.Width * Scale);

			rarity = rand.Next(2);

			if (rarity == 1)
			{
				flip = true;

			}
			else
			{
				flip = false;

			}
		
		}
		public Cloud(ContentManager Content, int posX)
		{
			PosY = rand.Next(300) - 50;
			PosX = posX;
			int rarity = rand.Next(40);
			Scale = (float)MyMath.RandomNumber(0,1) + 0.1f;

			if (Scale > 1)
			{
				Scale = 1;
			}

			if (rarity == 1)
			{
				rarity = rand.Next(2) + 1;
				Img = Content.Load<Texture2D>("Clouds/cloudRare_" + rarity);
			}
			else
			{
				rarity = rand.Next(3) + 1;
				Img = Content.Load<Texture2D>("Clouds/cloud_" + rarity);
			}

			rarity = rand.Next(2);

			if (rarity == 1)
			{
				flip = true;

			}
			else
			{
				flip = false;

			}
		}
		internal void Draw(SpriteBatch spriteBatch)
		{
			if (flip)
			{
				// Layer depth runs from 1.0 at scale 0.1 down to 0.91 at scale 1, so under
				// BackToFront sorting larger clouds draw over smaller ones.
				spriteBatch.Draw(Img, new Vector2(PosX, PosY), new Rectangle(0, 0, Img.Width, Img.Height), Color.White, 0, Vector2.Zero, Scale, SpriteEffects.FlipHorizontally, 1 - ((Scale / 10.0f)) + 0.01f);
			}
			else
			{
				spriteBatch.Draw(Img, new Vector2(PosX, PosY), new Rectangle(0, 0, Img.Width, Img.Height), Color.White, 0, Vector2.Zero, Scale, SpriteEffects.None, 1 - ((Scale / 10.0f)) + 0.01f);
			}
		}
		public void Update()
		{
			// Larger clouds move faster: scale 1 gives 4 pixels per call, 0.5 gives (int)2.5 = 2,
			// and 0.1 gives (int)1.3 = 1.
			PosX += (int)((3.0f * Scale) + 1);
		}
		public bool OffScreen { get { return PosX > 1280; } }
	}

}
