/*
 * Switches the game's visual style and its active playable character at runtime, and turns XML
 * level elements into records of raw strings. SwitchStyle pushes one style index into the bloom
 * preset, the filter and background sprites, every listed sprite, platform image and cloud, then
 * sets a shake and calls UpdateStyle. SwitchCharacter copies the current character's movement,
 * health and effect state onto the chosen one before making it active, so the swap keeps position
 * and progress. The Load* readers each pull a fixed set of child elements by name and return their
 * text unparsed, leaving conversion to callers.
 */
#region using statements

using System;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion
namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game
    {
        public enum GameState { Intro, Menu, MenuTrans, Level, LevelLoad, PressStart, Map };
        
        public static bool bIsTrialMode = false;
        public static bool bIsVisible = false;

        /// <summary>
        /// iSetStyle serves both as an index into BloomSettings.PresetSettings and as the sheet
        /// index for every sprite it touches, so it must be valid for both.
        /// </summary>
        public static void SwitchStyle(int iSetStyle)
        {
            // While Character.bDeity or Sprite.bRave is set, the bloom preset is left alone so
            // that mode keeps its own bloom look; the sheet changes, sound and shake below still
            // happen.
            if(!Character.bDeity && !Sprite.bRave)
                bloom.Settings = BloomSettings.PresetSettings[iSetStyle];

            spFilter.ChangeSheet(iSetStyle);
            spBg.ChangeSheet(iSetStyle);
            Global.iStyle = iSetStyle;
            SoundMan.PlaySound(Global.SFX, "explode");
            
            // Sprites, platform images and clouds all get the same sheet index; the loops walk the
            // lists as they stand now, so anything added afterwards is not switched by this call.
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].ChangeSheet(iSetStyle);
            }

            for (int i = 0; i < platforms.Count; i++)
            {
                platforms[i].Image.ChangeSheet(iSetStyle);
            }

            for (int i = 0; i < lstClouds.Count; i++)
                lstClouds[i].ChangeSheet(iSetStyle);

            // Assigning rather than adding means each switch restarts the shake at 20 on both
            // axes, whatever shake was already running.
            v2Shake = new Vector2(20, 20);
            UpdateStyle(iSetStyle);
        }

        public static void SwitchCharacter(int iSelectedCharacter, int iLastChar)
        {

            lstCharacters[iSelectedCharacter].Image.AfterImage = charActive.Image.AfterImage;
            lstCharacters[iSelectedCharacter].Image.Effect = charActive.Image.Effect;
            // Shifts the new character by the difference in ChangeOffset so it lines up with the
            // old one. For example, location (100,200), old offset (0,10) and new offset (0,4)
            // give (100,200) - (0,6) = (100,194).
            lstCharacters[iSelectedCharacter].Image.Location = charActive.Image.Location -  (charActive.ChangeOffset - lstCharacters[iSelectedCharacter].ChangeOffset);
            // NextLoc takes the old location without the offset adjustment made on the line above.
            lstCharacters[iSelectedCharacter].NextLoc = charActive.Image.Location;                                                           
            lstCharacters[iSelectedCharacter].JumpDisable = charActive.JumpDisable;
            lstCharacters[iSelectedCharacter].JumpCount = charActive.JumpCount;
            lstCharacters[iSelectedCharacter].Ouch = charActive.Ouch;
            // Life, Speed and jump state carry over, so switching neither heals nor resets
            // movement.
            lstCharacters[iSelectedCharacter].Life = charActive.Life;
            lstCharacters[iSelectedCharacter].Speed = charActive.Speed;
            lstCharacters[iSelectedCharacter].JumpCount = charActive.JumpCount;            
            // Spawns effect 15 at the old character's centre in screen space: location minus
            // Global.levelOffset plus half the frame size. For example, location (300,400),
            // levelOffset (100,0) and a 32x48 frame give (216,424).
            AddEffect(15, charActive.Image.Location - Global.levelOffset + new Vector2(charActive.Image.FrameWidth / 2, charActive.Image.FrameHeight / 2));             
            charActive = lstCharacters[iSelectedCharacter];                      
            // These refreshes run on the new charActive, after the copied values are in place, so
            // the exp, life bar and ammo display reflect them.
            charActive.UpdateExp(0);
            charActive.UpdateLifebar();
            charActive.UpdateAmmo();
            // Global.iCharacter and iSelectedChar are both set so the two selection indices agree
            // after a switch.
            Global.iCharacter = iSelectedCharacter;
            iSelectedChar = iSelectedCharacter;                                           
        } //SwitchCharacter


        #region LEVEL LOADING

        /// <summary>
        /// XElement.Element returns null for a missing child, so any of these 13 elements being
        /// absent makes .Value throw a NullReferenceException; names are matched case-sensitively
        /// and the text is kept as a string.
        /// </summary>
        static SpriteInfo<string, string, string, String, String, String, String, String, String,
            String, String, String, String> LoadSprite(XElement sprite)
        {
            return new SpriteInfo<String, String, String, String, String, String, String, String,
             String, String, String, String, String>(
             sprite.Element("Txtr").Value,
             sprite.Element("Width").Value,
             sprite.Element("Height").Value,
             sprite.Element("FrameFirst").Value,
             sprite.Element("FrameLast").Value,
             sprite.Element("Row").Value,
             sprite.Element("Layer").Value,
             sprite.Element("FrameDelay").Value,
             sprite.Element("Shade").Value,
             sprite.Element("DepthScroll").Value,
             sprite.Element("QuickScroll").Value,
             sprite.Element("AlwaysUpdate").Value,
             sprite.Element("Static").Value);

        }

        /// <summary>
        /// Reads nine required children; an empty element yields an empty string rather than an
        /// error, and numeric fields are not parsed here.
        /// </summary>
        static EnemyInfo<string, string, string, String, String, String, String, String,
            String> LoadEnemy(XElement enemy)
        {
            return new EnemyInfo<String, String, String, String, String, String, String,
              String, String>(
            enemy.Element("Type").Value,
            enemy.Element("Width").Value,
            enemy.Element("Height").Value,
            enemy.Element("Frame").Value,
            enemy.Element("Row").Value,
            enemy.Element("Effect").Value,
            enemy.Element("OriginX").Value,
            enemy.Element("OriginY").Value,
            enemy.Element("Rotation").Value);

        }

        /// <summary>
        /// All 26 children are required, and they are passed in the record's positional order, so
        /// adding a platform field means changing the XML, this call and PlatformInfo together.
        /// </summary>
        static PlatformInfo<String, String, String, String, String, String, String,
            String, String, String, String, String, String, String,
            String, String, String, String, String, String,
            String, String, String, String, String, String> LoadPlatform(XElement platform)
        {
            return new PlatformInfo<String, String, String, String, String, String, String,
              String, String, String, String, String, String, String,
              String, String, String, String, String, String,
              String, String, String, String, String, String>(
            platform.Element("X").Value,
            platform.Element("Y").Value,
            platform.Element("Width").Value,
            platform.Element("Height").Value,
            platform.Element("Frame").Value,
            platform.Element("FrameLast").Value,
            platform.Element("Row").Value,
            platform.Element("Layer").Value,
            platform.Element("Solid").Value,
            platform.Element("Group").Value,
            platform.Element("Txtr").Value,
            platform.Element("Speed").Value,
            platform.Element("Vanish").Value,
            platform.Element("TimeOffset").Value,
            platform.Element("SlideX").Value,
            platform.Element("SlideY").Value,
            platform.Element("Slip").Value,
            platform.Element("Dest").Value,
            platform.Element("Life").Value,
            platform.Element("Orbit").Value,
            platform.Element("Activ").Value,
            platform.Element("Deactivate").Value,
            platform.Element("OrbitRad").Value,
            platform.Element("ActDelay").Value,
            platform.Element("Loop").Value,
            platform.Element("Ground").Value
            );
        }

        /// <summary>
        /// The XML must use lowercase moveX and moveY, because element names are case-sensitive
        /// even though the record properties are MoveX and MoveY.
        /// </summary>
        static PlatMoveInfo<String, String, String> LoadPlatMove(XElement platMove)
        {
            return new PlatMoveInfo<String, String, String>(
            platMove.Element("moveX").Value,
            platMove.Element("moveY").Value,
            platMove.Element("Group").Value  );
        }


        /// <summary>
        /// Reads 14 required children; the three tint channels arrive as separate strings and are
        /// not combined into a colour here.
        /// </summary>
        static SpriteSetInfo<String, String, String, String, String, String,
            String, String, String, String, String, String, String,
            String> LoadSpriteSet(XElement sprite)
        {
            return new SpriteSetInfo<String, String, String, String, String, String,
            String, String, String, String, String, String, String,
            String>(
           sprite.Element("X").Value,
           sprite.Element("Y").Value,
           sprite.Element("Width").Value,
           sprite.Element("Height").Value,
           sprite.Element("Layer").Value,
           sprite.Element("Scale").Value,
           sprite.Element("Effect").Value,
           sprite.Element("Txtr").Value,
           sprite.Element("ScrollVal").Value,
           sprite.Element("SpeedX").Value,
           sprite.Element("SpeedY").Value,
           sprite.Element("TintR").Value,
           sprite.Element("TintG").Value,
           sprite.Element("TintB").Value );

        }


        /// <summary>
        /// Reads 20 required children in the same order as SpriteSetSpriteInfo's parameters,
        /// including Plat, which LoadItemSet also reads for items.
        /// </summary>
        static SpriteSetSpriteInfo<String, String, String, String, String, String,
           String, String, String, String, String, String,
           String, String, String, String, String, String, String, String
           > LoadSpriteSetSprite(XElement sprite)
        {
            return new SpriteSetSpriteInfo<String, String, String, String, String, String,
           String, String, String, String, String, String,
           String, String, String, String, String, String, String,String
            >(
          sprite.Element("X").Value,
          sprite.Element("Y").Value,
          sprite.Element("Width").Value,
          sprite.Element("Height").Value,
          sprite.Element("Frame").Value,
          sprite.Element("Row").Value,
          sprite.Element("FrameFirst").Value,
          sprite.Element("FrameLast").Value,
          sprite.Element("FrameDelay").Value,
          sprite.Element("Shade").Value,
          sprite.Element("DepthScroll").Value,
          sprite.Element("QuickScroll").Value,
          sprite.Element("Scrolling").Value,
          sprite.Element("Layer").Value,
          sprite.Element("Rotation").Value,
          sprite.Element("Scale").Value,
          sprite.Element("Effect").Value,
          sprite.Element("Txtr").Value,
          sprite.Element("AlwaysUpdate").Value,
			sprite.Element("Plat").Value
           );

        }

        /// <summary>
        /// Reads four required children: position, Type and Time, all kept as text.
        /// </summary>
        static EnemySetInfo<String, String, String, String> LoadEnemySet(XElement enemy)
        {
            return new EnemySetInfo<String, String, String, String>(
            enemy.Element("X").Value,
            enemy.Element("Y").Value,
            enemy.Element("Type").Value,
			enemy.Element("Time").Value
            );
        }

        /// <summary>
        /// Reads seven required children; SpawnLoc and Delay are returned as raw strings, with no
        /// check on their format.
        /// </summary>
        static TrigSetInfo<String, String, String, String, String, String, String> LoadTrigSet(XElement trig)
        {
            return new TrigSetInfo<String, String, String, String, String, String, String>(
              trig.Element("X").Value,
              trig.Element("Y").Value,
              trig.Element("Width").Value,
              trig.Element("Height").Value,
              trig.Element("Type").Value,
              trig.Element("SpawnLoc").Value,
              trig.Element("Delay").Value
            );
        }

        /// <summary>
        /// Text keeps the element's full string value, including an empty string when the element
        /// has no content.
        /// </summary>
        static ItemSetInfo<String, String, String, String, String> LoadItemSet(XElement item)
        {
            return new ItemSetInfo<String, String, String, String, String>(
              item.Element("X").Value,
              item.Element("Y").Value,
              item.Element("Type").Value,
              item.Element("Plat").Value,
              item.Element("Text").Value
            );
        }
        #endregion

    } //Game1

    //Records the Load* readers above return: one type argument per XML element, in order
    public record SpriteInfo<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(
        T1 Txtr, T2 Width, T3 Height, T4 FrameFirst, T5 FrameLast, T6 Row, T7 Layer, T8 FrameDelay, T9 Shade,
        T10 DepthScroll, T11 QuickScroll, T12 AlwaysUpdate, T13 Static);
    /// <summary>
    /// Positional records give value equality and deconstruction, so two enemies read from
    /// identical XML compare equal.
    /// </summary>
    public record EnemyInfo<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T1 Type, T2 Width, T3 Height, T4 Frame, T5 Row, T6 Effect, T7 OriginX, T8 OriginY, T9 Rotation);
    /// <summary>
    /// Each reader passes String for all 26 type arguments, so every platform property holds
    /// unparsed text until a caller converts it.
    /// </summary>
    public record PlatformInfo<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, T21, T22, T23, T24, T25, T26>(
        T1 X, T2 Y, T3 Width, T4 Height, T5 Frame, T6 FrameLast, T7 Row, T8 Layer, T9 Solid,
        T10 Group, T11 Txtr, T12 Speed, T13 Vanish, T14 TimeOffset, T15 SlideX, T16 SlideY, T17 Slip, T18 Dest,
        T19 Life, T20 Orbit, T21 Activ, T22 Deactivate, T23 OrbitRad, T24 ActDelay, T25 Loop, T26 Ground);
    /// <summary>
    /// Group here holds the same raw text as PlatformInfo.Group, which allows a move to be matched
    /// to platforms by string comparison.
    /// </summary>
    public record PlatMoveInfo<T1, T2, T3>(T1 MoveX, T2 MoveY, T3 Group);
    public record SpriteSetInfo<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(
        T1 X, T2 Y, T3 Width, T4 Height, T5 Layer, T6 Scale, T7 Effect, T8 Txtr, T9 ScrollVal,
        T10 SpeedX, T11 SpeedY, T12 TintR, T13 TintG, T14 TintB);
    public record SpriteSetSpriteInfo<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20>(
        T1 X, T2 Y, T3 Width, T4 Height, T5 Frame, T6 Row, T7 FrameFirst, T8 FrameLast, T9 FrameDelay,
        T10 Shade, T11 DepthScroll, T12 QuickScroll, T13 Scrolling, T14 Layer, T15 Rotation, T16 Scale, T17 Effect, T18 Txtr,
        T19 AlwaysUpdate, T20 Plat);
    /// <summary>
    /// Time stays a string like every other field; any ordering by time has to parse it first.
    /// </summary>
    public record EnemySetInfo<T1, T2, T3, T4>(T1 X, T2 Y, T3 Type, T4 Time);
    public record TrigSetInfo<T1, T2, T3, T4, T5, T6, T7>(T1 X, T2 Y, T3 Width, T4 Height, T5 Type, T6 SpawnLoc, T7 Delay);
    public record ItemSetInfo<T1, T2, T3, T4, T5>(T1 X, T2 Y, T3 Type, T4 Plat, T5 Text);
}
