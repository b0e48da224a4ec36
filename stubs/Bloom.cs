// STAND-IN for BloomComponent and BloomSettings of the XNA "Bloom Postprocess" sample (a shader
// post-process whose .fx effects can't be built here). This BloomComponent keeps its Settings and
// leaves the picture as drawn. PresetSettings holds the sample's six presets plus two more, so that
// every style 0..7 has one.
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
        public readonly float BloomThreshold, BlurAmount, BloomIntensity, BaseIntensity, BloomSaturation, BaseSaturation;

        public BloomSettings(string name, float bloomThreshold, float blurAmount, float bloomIntensity,
            float baseIntensity, float bloomSaturation, float baseSaturation)
        {
            Name = name;
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings("Default", 0.25f, 4, 1.25f, 1, 1, 1),
            new BloomSettings("Soft", 0, 3, 1, 1, 1, 1),
            new BloomSettings("Desaturated", 0.5f, 8, 2, 1, 0, 1),
            new BloomSettings("Saturated", 0.25f, 4, 2, 1, 2, 0),
            new BloomSettings("Blurry", 0, 2, 1, 0.1f, 1, 1),
            new BloomSettings("Subtle", 0.5f, 2, 1, 1, 1, 1),
            new BloomSettings("Extra6", 0.25f, 4, 1.25f, 1, 1, 1),
            new BloomSettings("Extra7", 0.25f, 4, 1.25f, 1, 1, 1),
        };
    }
}
