/*
 * A minimal fallback game that shows an exception's message and stack trace as white text on black
 * until the first gamepad's Back button is pressed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class CrashDebugGame : Game
    {
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private readonly Exception exception;

        public CrashDebugGame(Exception exception)
        {
            this.exception = exception;

            // The manager is not stored; creating it attaches it to this Game, which is what makes
            // GraphicsDevice usable by the time LoadContent runs.
            new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            font = Content.Load<SpriteFont>("fontUnlockBody");
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Exit();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, "**** CRASH LOG ****", new Vector2(0, 0), Color.White);
            spriteBatch.DrawString(font, "Press Back to Exit", new Vector2(0, 20), Color.White);
            spriteBatch.DrawString(font, string.Format("Exception: {0}", exception.Message), new Vector2(0, 40), Color.White);
            // Each line sits 20 pixels below the last. The trace starts at y 60 and its own line
            // breaks carry it further down, so a long trace can run past the bottom of the screen.
            spriteBatch.DrawString(font, string.Format("Stack Trace:\n{0}", exception.StackTrace), new Vector2(0, 60), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
