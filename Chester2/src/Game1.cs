/*
 * Runs the game at 1280x720 as a small state machine: Intro waits for A, Hub runs the playable
 * scene, and Enter or Start toggles between Hub and Pause. LoadContent loads every texture, fills
 * the static platform list and seeds five clouds before any Update call. Each frame, Update
 * dispatches on currentState to the matching Update method, then Draw dispatches to the matching
 * Draw method. The static counter counts frames and paces cloud spawning, cloud movement and the
 * life-meter blink. All drawing goes through one SpriteBatch sorted BackToFront, so the layerDepth
 * argument of each Draw call decides what appears in front.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Chester2
{
	public class Game1 : Game
	{
		/// <summary>
		/// Level has no update or draw work in either switch, and the Y button returns any state to
		/// Intro.
		/// </summary>
		enum GameState
		{
			Intro,
			Hub,
			Level,
			Pause
		};
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		SpriteFont font;

		Texture2D chesterTxtr;
		Texture2D bg;
		Texture2D boris;
		Texture2D life;
		Texture2D hub;
		Texture2D shop;
		Texture2D block;
		Texture2D shadeOne;
		Texture2D intro;
		Texture2D pause;

		/// <summary>
		/// Shared by Hub and Pause so one press of Enter or Start switches state only once; it
		/// stays set until both inputs are released.
		/// </summary>
		static bool startDisable = false;

		/// <summary>
		/// Counts Draw calls spent in Pause and drives the overlay blink; it is reset when leaving
		/// Pause.
		/// </summary>
		static int pauseDrawCount = 0;

		GameState currentState;

		Level curLevel;
		Character chester = new Character();
		List<Cloud> clouds = new List<Cloud>();
		/// <summary>
		/// Public and static, so code outside this class can reach the same list built in
		/// LoadContent.
		/// </summary>
		public static List<Platform> platforms = new List<Platform>();

		int borisHeight = 170;
		int borisMax = 160;
		int borisMin = 180;
		bool borisDir = true;
		/// <summary>
		/// Incremented once per Update call and tested with modulo checks for timing.
		/// </summary>
		public static int counter = 0;
		public static int bufferSide = 500;
		public static int scrollX = 0;
		public static int scrollY = 0;
		public Game1()
		{
			graphics = new GraphicsDeviceManager(this);
			graphics.PreferredBackBufferHeight = 720;
			graphics.PreferredBackBufferWidth = 1280;
			Content.RootDirectory = "Content";
		}


		protected override void Initialize()
		{
			base.Initialize();
		}


		protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch(GraphicsDevice);
			intro = Content.Load<Texture2D>("intro");
			chesterTxtr = Content.Load<Texture2D>("chesterSheet");
			bg = Content.Load<Texture2D>("bg");
			boris = Content.Load<Texture2D>("boris");
			life = Content.Load<Texture2D>("life_SHEET");
			hub = Content.Load<Texture2D>("hubLand");
			shop = Content.Load<Texture2D>("shopDone");
			block = Content.Load<Texture2D>("collision");
			shadeOne = Content.Load<Texture2D>("Shade2/bgShade01");
			pause = Content.Load<Texture2D>("PAUSED");

			font = Content.Load<SpriteFont>("font");

			//Platforms

			//Main Mountain

			platforms.Add(new Platform(new Vector2(551, 445), new Vector2(61, 50), 1, 1));
			platforms.Add(new Platform(new Vector2(588, 429), new Vector2(97, 50), 1, 1));
			platforms.Add(new Platform(new Vector2(665, 419), new Vector2(111, 50), 1, 1));
			platforms.Add(new Platform(new Vector2(721, 412), new Vector2(127, 50), 1, 1));
			platforms.Add(new Platform(new Vector2(799, 400), new Vector2(210, 50), 1, 1));
			platforms.Add(new Platform(new Vector2(1004, 402), new Vector2(280, 50), 1, 1));
			platforms.Add(new Platform(new Vector2(1190, 390), new Vector2(75, 50), 1, 1));

			//Branch
			platforms.Add(new Platform(new Vector2(868, 333), new Vector2(59, 87), 0, 2));
			platforms.Add(new Platform(new Vector2(943, 344), new Vector2(78, 21), 0, 2));
			platforms.Add(new Platform(new Vector2(1110, 328), new Vector2(75, 21), 0, 2));

			//Top
			platforms.Add(new Platform(new Vector2(935, 252), new Vector2(231, 50), 0, 3));
			platforms.Add(new Platform(new Vector2(972, 214), new Vector2(138, 57), 0, 4));

			//Left
			platforms.Add(new Platform(new Vector2(350, 600), new Vector2(100, 21), 0, 5, block, new Vector2(0,5), new Vector2(100,100)));
			platforms.Add(new Platform(new Vector2(150, 500), new Vector2(100, 21), 0, 5, block, new Vector2(0, 6), new Vector2(100, 100)));
			platforms.Add(new Platform(new Vector2(-50, 400), new Vector2(100, 50), 0, 5, block, new Vector2(0, 15), new Vector2(100, 100)));
			platforms.Add(new Platform(new Vector2(-250, 300), new Vector2(100, 21), 0, 5, block, new Vector2(0, 8), new Vector2(100, 100)));
			platforms.Add(new Platform(new Vector2(-550, 500), new Vector2(100, 21), 0, 5, block, new Vector2(3, 3), new Vector2(150, 150)));
			platforms.Add(new Platform(new Vector2(-750, 500), new Vector2(100, 21), 0, 5, block, new Vector2(3, 3), new Vector2(100, 150)));

			//right
			platforms.Add(new Platform(new Vector2(1300, 600), new Vector2(200, 21), 0, 5, block, new Vector2(5, 0), new Vector2(100, 100)));
			platforms.Add(new Platform(new Vector2(1600, 400), new Vector2(150, 21), 0, 5, block, new Vector2(4, 0), new Vector2(100, 100)));
			platforms.Add(new Platform(new Vector2(1900, 500), new Vector2(120, 21), 0, 5, block, new Vector2(4, 0), new Vector2(120, 100)));


			//Long Inv
			platforms.Add(new Platform(new Vector2(700, 100), new Vector2(20, 600), 2, 0, block));

			//Ladder
			platforms.Add(new Platform(new Vector2(830, 141), new Vector2(10, 29), 0,6));
			platforms.Add(new Platform(new Vector2(837, 150), new Vector2(10, 29), 0,6));
			platforms.Add(new Platform(new Vector2(845, 161), new Vector2(49, 48), 0,6));
			// Random x in 0..1079 spreads the first five clouds across the screen instead of
			// starting them all at the left edge.
			Random rand = new Random();

			for(int i = 0; i < 5; i ++)
			{
				int posX = rand.Next(1080);
				clouds.Add(new Cloud(Content, posX));
			}

			// The game always begins on the intro screen.
			currentState = GameState.Intro;
		}


		protected override void UnloadContent()
		{
		}


		protected override void Update(GameTime gameTime)
		{
			counter++;
			// Back exits at once, before any state logic runs.
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
				Exit();
			
			if(GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Pressed)
			{
				currentState = GameState.Intro;
			}
			switch (currentState)
			{
				case GameState.Intro:
					UpdateIntro();
					break;
				case GameState.Hub:
					UpdateHub();
					break;
				case GameState.Level:
					break;
				case GameState.Pause:
					UpdatePause();
					break;
			}
			base.Update(gameTime);
		}


		protected override void Draw(GameTime gameTime)
		{

			// BackToFront draws higher layerDepth first, so 1.0 is the farthest back and 0.09 the
			// nearest.
			spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
			switch (currentState)
			{
				case GameState.Intro:
					GraphicsDevice.Clear(Color.CornflowerBlue);
					DrawIntro();
					break;
				case GameState.Hub:
					GraphicsDevice.Clear(Color.CornflowerBlue);
					DrawHub();
					break;
				case GameState.Level:
					break;
				// Pause draws only the blinking overlay and, unlike Intro and Hub, does not clear
				// the screen first.
				case GameState.Pause:
					DrawPause();
					break;
			}
			spriteBatch.End();
			
			base.Draw(gameTime);
		}

		void DrawPause()
		{
			// The overlay is drawn only when the count is a multiple of 3 and at most 60, so it
			// blinks on counts 0, 3, ..., 60 (21 draws) and then stays hidden.
			if(pauseDrawCount <= 60 )
			{
				if (pauseDrawCount % 3 == 0)
				{
					
					spriteBatch.Draw(pause, Vector2.Zero, Color.White);
				}

			}
			
			pauseDrawCount++;
			
		}

		void UpdatePause()
		{
			KeyboardState state = Keyboard.GetState();
			GamePadState gpState = GamePad.GetState(PlayerIndex.One);

			// Clears the lock once Enter and Start are both released; if the lock is already
			// clear, it simply stays clear.
			if ((state.IsKeyUp(Keys.Enter) && gpState.Buttons.Start == ButtonState.Released) || startDisable == false)
			{
				startDisable = false;
			}

			// Setting the lock here stops a held button from toggling straight back to Hub on the
			// next frame.
			if ((state.IsKeyDown(Keys.Enter) || gpState.Buttons.Start == ButtonState.Pressed) && startDisable == false)
			{
				currentState = GameState.Hub;
				startDisable = true;
				// Restarting the count makes the next pause blink again from the start.
				pauseDrawCount = 0;
			}
		}

		void DrawHub()
		{
			// The sky sits at depth 1.0 and the two shade layers at 0.966 and 0.933 (one
			// mirrored), so clouds at 0.91 to 1.0 can fall between them.
			spriteBatch.Draw(bg, Vector2.Zero, new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1.0f);
			spriteBatch.Draw(shadeOne, Vector2.Zero, new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0.933f);
			spriteBatch.Draw(shadeOne, Vector2.Zero, new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.966f);
			for (int i = 0; i < clouds.Count; i++)
			{
				clouds[i].Draw(spriteBatch);
			}

			// Shop and hub land shift by scrollX and sit in front of every cloud, at depths 0.85
			// and 0.9.
			spriteBatch.Draw(shop, new Vector2(820 + scrollX, 100), new Rectangle(0, 0, shop.Width, shop.Height), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.85f);
			spriteBatch.Draw(hub, new Vector2(535 + scrollX, 295), new Rectangle(0, 0, hub.Width, hub.Height), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);

			for (int i = 0; i < platforms.Count; i++)
			{
				platforms[i].Draw(spriteBatch);
			}
			DrawLife(spriteBatch, life, chester.Life());
			chester.Draw(spriteBatch, chesterTxtr);
			// These strings use the default depth 0, so they draw over everything else.
			spriteBatch.DrawString(font, "Direction: " + chester.Direction(), new Vector2(450, 25), Color.Black);
			spriteBatch.DrawString(font, "OnLadder: " + chester.OnLadder(), new Vector2(450, 50), Color.Black);

		}



		void UpdateIntro()
		{
			KeyboardState state = Keyboard.GetState();
			GamePadState gpState = GamePad.GetState(PlayerIndex.One);

			if (state.IsKeyDown(Keys.A) || gpState.Buttons.A == ButtonState.Pressed)
			{
				currentState = GameState.Hub;
			}
		}
		void DrawIntro()
		{
			spriteBatch.Draw(intro, Vector2.Zero, Color.White);
		}

		void UpdateHub()
		{
			KeyboardState state = Keyboard.GetState();
			GamePadState gpState = GamePad.GetState(PlayerIndex.One);

			if ((state.IsKeyUp(Keys.Enter) && gpState.Buttons.Start == ButtonState.Released) || startDisable == false)
			{
				startDisable = false;
			}

			if((state.IsKeyDown(Keys.Enter) || gpState.Buttons.Start == ButtonState.Pressed) && startDisable == false)
			{
				currentState = GameState.Pause;
				startDisable = true;
			}

			// Adds a new cloud from the left edge every 120 frames.
			if (counter % 120 == 0)
			{
				clouds.Add(new Cloud(Content));
			}
			chester.Heal();
			chester.KeyInput();
			chester.Move();
			chester.Attack();
			
			// Clouds move only on even frames, halving their speed, and off-screen ones are
			// removed right after moving.
			if(counter % 2 == 0)
			{
				for (int i = 0; i < clouds.Count; i++)
				{
					clouds[i].Update();
				}
				clouds.RemoveAll(c => c.OffScreen);

			}
			// Platforms update every frame, unlike clouds.
			for (int i = 0; i < platforms.Count; i++)
			{
				platforms[i].Update();
			}
		}

		void DrawLife(SpriteBatch spriteBatch, Texture2D lifeTxtr, int life)
		{
			// At 0 life the frame is always red; at 1 to 4 it turns red for 5 frames out of every
			// 20 * (life + 1), so life 2 gives red on counter % 60 in 0..4 and lower life blinks
			// more often.
			if(life == 0 || (life <= 4 && (counter % (20 * (life + 1)) == 0 || counter % (20 * (life + 1)) == 1 || counter % (20 * (life + 1)) == 2 || counter % (20 * (life + 1)) == 3 || counter % (20 * (life + 1)) == 4)))
				spriteBatch.Draw(lifeTxtr, new Vector2(60, 40), new Rectangle(0, 0, lifeTxtr.Width, 176), Color.Red, 0, Vector2.Zero, 1, SpriteEffects.None, 0.1f);
			else
				spriteBatch.Draw(lifeTxtr, new Vector2(60, 40), new Rectangle(0, 0, lifeTxtr.Width, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.1f);
			// Each life point from 1 to 10 adds one 30-pixel slice from the sheet's second row at
			// its own screen x; values above 10 add nothing more.
			if(life >= 1)
				spriteBatch.Draw(lifeTxtr, new Vector2(215, 52), new Rectangle(0, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 2)
				spriteBatch.Draw(lifeTxtr, new Vector2(222, 52), new Rectangle(30, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 3)
				spriteBatch.Draw(lifeTxtr, new Vector2(236, 52), new Rectangle(61, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 4)
				spriteBatch.Draw(lifeTxtr, new Vector2(248, 52), new Rectangle(92, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 5)
				spriteBatch.Draw(lifeTxtr, new Vector2(259, 52), new Rectangle(123, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 6)
				spriteBatch.Draw(lifeTxtr, new Vector2(270, 52), new Rectangle(154, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 7)
				spriteBatch.Draw(lifeTxtr, new Vector2(284, 52), new Rectangle(184, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 8)
				spriteBatch.Draw(lifeTxtr, new Vector2(296, 52), new Rectangle(214, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 9)
				spriteBatch.Draw(lifeTxtr, new Vector2(314, 52), new Rectangle(245, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
			if (life >= 10)
				spriteBatch.Draw(lifeTxtr, new Vector2(339, 52), new Rectangle(275, 176, 30, 176), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.09f);
		}

	}
}
