/*
 * Models rectangular level platforms that can be drawn with a texture and can swing back and forth
 * around a start point. Scroll shifts both the current location and the start point, so the swing
 * range moves along with the view. Each Update call moves the platform by Speed and reverses an
 * axis before a step would pass StartLocation plus or minus Limits. Draw renders only platforms
 * built with a texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Chester2
{
    public class Platform
    {
        public Vector2 Location;
        public Vector2 Size;
        public int Group = 0;
        public int Solid = 0;

        //Richtung in die sich die Plattform bewegen soll
        public Vector2 Speed;

        //Limit an dem sich die Plattform umdreht
        private Vector2 Limits;
        /// <summary>
        /// Centre of the swing; it stays zero for platforms without speed, which Update skips
        /// because Speed is zero.
        /// </summary>
        private Vector2 StartLocation;

        /// <summary>
        /// Set only by the constructors that receive a texture, so Draw never uses the Img that the
        /// first constructor leaves unset.
        /// </summary>
        private bool Visible;

        private Texture2D Img { get; set; }

        //Konstruktor
        public Platform(Vector2 location, Vector2 size, int solid, int group)
        {

            Location = location;
            Size = size;
            Solid = solid;
            Group = group;
            Speed = Vector2.Zero;
            Limits = Vector2.Zero;
            StartLocation = Vector2.Zero;
            Visible = false;
        }

        //Konstruktor mit Textur
        public Platform(Vector2 location, Vector2 size, int solid, int group, Texture2D img)
        {

            Location = location;
            Size = size;
            Solid = solid;
            Group = group;
            Visible = true;
            Img = img;

            Speed = Vector2.Zero;
            Limits = Vector2.Zero;
            StartLocation = Vector2.Zero;
        }

        //Konstruktor mit Textur und Speed
        public Platform(Vector2 location, Vector2 size, int solid, int group, Texture2D img, Vector2 speed,
            Vector2 limits)
        {

            Location = location;
            Size = size;
            Solid = solid;
            Group = group;
            Visible = true;
            Img = img;

            Speed = speed;
            Limits = limits;
            // The swing centre is the placed location, so the platform moves up to Limits to
            // either side of where it was put.
            StartLocation = location;
        }

        public void Scroll(int x, int y)
        {
            Location.X += x;
            Location.Y += y;
            // Shifting the start point with the location keeps the limits tied to the scrolled
            // position instead of the old coordinates.
            StartLocation.X += x;
            StartLocation.Y += y;

        }

        public void Update()
        {
            //Horizontal
            if (Speed.X != 0)
            {
                // Example: start X 100, limit 50, speed 3, location 148; 151 exceeds 150, so
                // Speed.X becomes -3 and the platform moves to 145.
                if (Speed.X > 0 && Location.X + Speed.X > StartLocation.X + Limits.X)
                {
                    Speed.X = Speed.X * -1;
                }
                else if(Speed.X < 0 && Location.X + Speed.X < StartLocation.X - Limits.X)
                {
                    Speed.X = Speed.X * -1;
                }
                Location.X += Speed.X;
            }

            //Vertikal
            if (Speed.Y != 0)
            {
                // Same rule vertically; since screen Y grows downward, Limits.Y applies above and
                // below the start.
                if (Speed.Y > 0 && Location.Y + Speed.Y > StartLocation.Y + Limits.Y)
                {
                    Speed.Y = Speed.Y * -1;
                }
                else if (Speed.Y < 0 && Location.Y + Speed.Y < StartLocation.Y - Limits.Y)
                {
                    Speed.Y = Speed.Y * -1;
                }
                Location.Y += Speed.Y;
            }
        }

        //Draw methode
        public void Draw(SpriteBatch spriteBatch) {
            // The source rectangle is the whole texture, so the image is stretched to Size.
            if (Visible)
                spriteBatch.Draw(Img, new Rectangle((int) Location.X, (int) Location.Y, (int) Size.X, (int) Size.Y),
                    new Rectangle(0, 0, Img.Width, Img.Height),
                    Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
        }
    }
}
