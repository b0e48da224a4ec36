// STAND-IN for BloomComponent and BloomSettings of the XNA "Bloom Postprocess" sample, a shader
// post-process whose effects can't be compiled here. It keeps the settings the game gives it and
// leaves the picture as drawn; PresetSettings has one preset for each of the game's 8 styles.
using Microsoft.Xna.Framework;

namespace ChesterClean
{
    public class BloomComponent : DrawableGameComponent
    {
        public BloomSettings Settings { get; set; } = BloomSettings.PresetSettings[0];

        public BloomComponent(Game game) : base(game) { }

        public void BeginDraw() { }
    }

    public class BloomSettings
    {
        public readonly string Name;

        public BloomSettings(string name) { Name = name; }

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings("Norm"), new BloomSettings("Sketch"), new BloomSettings("Bit"), new BloomSettings("Lcd"),
            new BloomSettings("Block"), new BloomSettings("Blue"), new BloomSettings("Sprk"), new BloomSettings("End"),
        };
    }
}
