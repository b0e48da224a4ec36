/*
 * Runs one screen of the game's menu system: it holds a list of MenuItem options, moves a
 * selection through them from controller input, and turns a confirmed option into a change of
 * global game state. Update reads ContInput once per frame and takes a target state name from
 * Back/B or from the selected option's DestState. It then passes that name to Game1, Global and
 * SoundMan, and only after that handles navigation. Menus titled "SoundTest", "DifficultySelect"
 * and "Pause" get special handling in Update and Draw, keyed on the title string. Draw adds Offset
 * to the background, headers, options and description it renders.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ChesterClean
{
    /// <summary>
    /// Callers must add at least one option before Update or Draw, since both index Options with
    /// Selection without a range check.
    /// </summary>
    public class Menu
    {
        /// <summary>
        /// Position of the sound shown and played on the sound test screen; it counts entries in
        /// SoundMan's sound table and is wrapped back into 0..NumberSounds()-1 whenever it changes.
        /// </summary>
        private int iSoundTestIndex = 0;
        /// <summary>
        /// Index into lstOptions of the highlighted option; navigation wraps it, but the Selection
        /// setter and Clear do not keep it in range.
        /// </summary>
        private int iSelection = 0;

        private Vector2 v2Offset = Vector2.Zero;

        /// <summary>
        /// Tint for the background and, on the Pause menu, for every option that is not selected.
        /// </summary>
        private Color colOffColor = Color.SlateGray;

        private String strTitle;
        /// <summary>
        /// Target state name used when Back or B is pressed.
        /// </summary>
        private String strPrevMenu;

        private Sprite spBackground;
        private Sprite spHeader;
        private Sprite spHeaderMain;
        private Sprite spRedCircle;

        private List<MenuItem> lstOptions = new List<MenuItem>();

        /// <summary>
        /// Screen position of text descriptions, shifted by Offset when drawn.
        /// </summary>
        private Vector2 v2DescLocation = new Vector2(175,590);

        public int Selection { get { return iSelection; } set { iSelection = value; } }

        public Vector2 Offset { get { return v2Offset; } set { v2Offset = value; } }
        public String Title { get { return strTitle; } set { strTitle = value; } }
        public String PrevMenu { get { return strPrevMenu; } set { strPrevMenu = value; } }
        public Sprite Background { get { return spBackground; } set { spBackground = value; } }
        public Sprite Header { get { return spHeader; } set { spHeader = value; } }
        public Sprite HeaderMain { get { return spHeaderMain; } set { spHeaderMain = value; } }
        public Color OffColor { get { return colOffColor; } set { colOffColor = value; } }
        public List<MenuItem> Options { get { return lstOptions; } }

        public Vector2 DescLocation { get { return v2DescLocation; } set { v2DescLocation = value; } }

        /// <summary>
        /// Each overload appends to the end of the list, so the order of calls is the Up/Down order
        /// on screen. This one passes a single space as the fourth argument in place of a
        /// description sprite.
        /// </summary>
        public void AddOption(String newOption, Sprite image, String destState)
        {
            lstOptions.Add(new MenuItem(newOption, image, destState, " "));
        }

        /// <summary>
        /// Gives the option an Unlock value of 0; Update compares Unlock against Global.iCash
        /// before accepting the option.
        /// </summary>
        public void AddOption(String newOption, Sprite image, String destState, Sprite desc)
        {
            lstOptions.Add(new MenuItem(newOption, image, destState, desc, 0));
        }

        public void AddOption(String newOption, Sprite image, String destState, Sprite desc, int unlock)
        {
            lstOptions.Add(new MenuItem(newOption, image, destState, desc, unlock));
        }
        /// <summary>
        /// A demoLock option is refused while Game1.bIsTrialMode is true, whatever the cash.
        /// </summary>
        public void AddOption(String newOption, Sprite image, String destState, Sprite desc, int unlock, bool demoLock)
        {
            lstOptions.Add(new MenuItem(newOption, image, destState, desc, unlock, demoLock));
        }
        

        /// <summary>
        /// Background must not be null, since its Scale is set here and Draw uses it without a
        /// check. Update checks the two headers and redCircle for null, but Draw draws redCircle
        /// unchecked on any menu not titled "Pause".
        /// </summary>
        public Menu(Sprite background, String title, String prevMenu, Color offColor, Sprite header, Sprite headerMain, Sprite redCircle)
        {
            spBackground = background;
            strTitle = title;
            strPrevMenu = prevMenu;
            colOffColor = offColor;

            spHeader = header;
            spHeaderMain = headerMain;
            spRedCircle = redCircle;

            spBackground.Scale = 1.41f;
        }

        /// <summary>
        /// An empty strState means nothing was chosen this frame. Back/B and A/Start may each set
        /// it; A/Start runs later and wins if both are pressed in the same frame. The chosen name
        /// is acted on before navigation is read, so a selection change takes effect from the next
        /// frame.
        /// </summary>
        public void Update(ContInput contInput)
        {
            String strState = "";

            if (spHeader != null)
            {
                spHeader.Update();
            }
            if (spHeaderMain != null)
            {
                spHeaderMain.Update();

            }
            if (spRedCircle != null)

            {
                spRedCircle.Update();

            }


            


            // Only the selected option's sprite is advanced, so only the highlighted item
            // animates.
            lstOptions[iSelection].Image.Update();

            // Shoulders and triggers step through the sound table with wraparound. Example with 40
            // sounds: index 0 minus one becomes 39, and 39 plus one becomes 0.
            if (strTitle.Equals("SoundTest"))
            {
                if (contInput.Press("LeftShoulder", false) || contInput.Press("LeftTrigger", false))
                {
                    iSoundTestIndex--;
                }
                else if (contInput.Press("RightShoulder", false) || contInput.Press("RightTrigger", false))
                {
                    iSoundTestIndex++;
                }

                int iNumberSounds = SoundMan.NumberSounds();

                if (iSoundTestIndex < 0)
                    iSoundTestIndex = iNumberSounds - 1;
                else if (iSoundTestIndex >= iNumberSounds)
                    iSoundTestIndex = 0;
            }

            if (contInput.Press("Back", false) || contInput.Press("B", false))
            {
                SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                strState = strPrevMenu;
            }

            if (contInput.Press("A", false) || contInput.Press("Start", false))
            {
                // An option is accepted only when cash reaches its Unlock value and it is not
                // demo-locked in trial mode. Example: Unlock 500 with iCash 300 fails, plays the
                // "invincible" cue instead, and no state change follows.
                if (Global.iCash >= lstOptions[iSelection].Unlock && (lstOptions[iSelection].DemoLock == false || Game1.bIsTrialMode == false))
                {
                    // On the difficulty screen the option Name picks the level: "D" is Expert,
                    // "Normal" Medium, "Hard" Hard, and any other name falls through to Easy.
                    if (strTitle.Equals("DifficultySelect"))
                    {
                        if (lstOptions[iSelection].Name.Equals("D"))
                        {
                            SoundMan.PlaySound(Global.SFX, "sound_difD");
                            Global.SetDifficulty((int)Global.Difficulty.Expert);
                        }
                        else if (lstOptions[iSelection].Name.Equals("Normal"))
                        {
                            SoundMan.PlaySound(Global.SFX, "sound_difMedium");
                            Global.SetDifficulty((int)Global.Difficulty.Medium);
                        }
                        else if (lstOptions[iSelection].Name.Equals("Hard"))
                        {
                            SoundMan.PlaySound(Global.SFX, "sound_difHard");
                            Global.SetDifficulty((int)Global.Difficulty.Hard);
                        }
                        else
                        {
                            SoundMan.PlaySound(Global.SFX, "sound_difEasy");
                            Global.SetDifficulty((int)Global.Difficulty.Easy);
                        }
                    }
                    else if (lstOptions[iSelection].Name.Equals("PlaySound"))
                    {
                        // Once the sound test is unlocked, the selected table entry is played;
                        // before that, the pause-off cue is played as a refusal.
                        if (Global.bSoundTestUnlocked == true)
                            SoundMan.PlaySound(iSoundTestIndex);
                        else
                            SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                    }
                    // DestState is taken for every accepted option, difficulty and PlaySound ones
                    // included, so their DestState decides where the menu goes next.
                    strState = lstOptions[iSelection].DestState;

                    // Confirmation feedback: "Back" options get the pause-off cue; PlaySound gets
                    // none here because it already played a sound above; every other option gets
                    // pause-on.
                    if (lstOptions[iSelection].Name.Equals("Back"))
                        SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                    else if (!lstOptions[iSelection].Name.Equals("PlaySound"))
                        SoundMan.PlaySound(Global.SFX, "sound_pauseOn");
                }
                else
                {
                    SoundMan.PlaySound(Global.SFX, "invincible");
                }
            }

            // A name that matches none of the cases below changes nothing.
            if (!strState.Equals(""))
            {
                


                // Each menu target switches to the Menu state, selects the active menu by key and
                // resets levelOffset to zero.
                if (strState.Equals("DifficultySelect"))
                {
                    
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Difficulty";

                    Global.levelOffset = Vector2.Zero;
                }
                else if (strState.Equals("SoundTest"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Sound";

                    Global.levelOffset = Vector2.Zero;
                }
                else if (strState.Equals("Controls"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Controls";

                    Global.levelOffset = Vector2.Zero;
                }
                else if (strState.Equals("Options"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Options";

                    Global.levelOffset = Vector2.Zero;
                }
                else if (strState.Equals("LevelSelect"))
                {
                    // Going to the map changes the music and bloom preset, resets the pitch
                    // modifier and reapplies both volume levels. It also stops the underwater and
                    // ambient loops that may still be playing from a level, then saves.
                    SoundMan.PlaySound(Global.Music, "song_rites");
                    Game1.bloom.Settings = BloomSettings.PresetSettings[6];
                    Game1.currentState = Game1.GameState.Map;

                    Global.levelOffset = Vector2.Zero;
                    SoundMan.fPitchMod = 0;
                    SoundMan.SetSongVolume();

                    SoundMan.StopSound("sound_waterUnder");
                    SoundMan.StopSound(Game1.strAmb);

                    Game1.SaveData();
                }
                else if (strState.Equals("ResumeLevel"))
                {
                    // Resuming restores the offset kept in levelTempOffset and clears the pause
                    // flag; LastCheckpoint does the same around a call to Game1.ResetLevel.
                    Game1.currentState = Game1.GameState.Level;
                    Global.levelOffset = Global.levelTempOffset;
                    Global.bPause = false;
                    SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                }
                else if (strState.Equals("LastCheckpoint"))
                {
                    Game1.currentState = Game1.GameState.Level;
                    Global.levelOffset = Global.levelTempOffset;
                    Game1.ResetLevel();
                    Global.bPause = false;
                    SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                }
                else if (strState.Equals("ToggleAuto"))
                {
                    // Each toggle flips a global flag and switches the option's sprite row so the
                    // image follows the new value: rows 8 and 9 here, 6 and 7 for the sensitive
                    // toggle.
                    Global.bAutoWalljump = !Global.bAutoWalljump;

                    if (Global.bAutoWalljump)
                    {
                        SoundMan.PlaySound(2, "sound_menuCheck");
                        lstOptions[iSelection].Image.CurrentRow = 8;
                    }
                    else
                    {
                        SoundMan.PlaySound(2, "sound_menuUncheck");
                        lstOptions[iSelection].Image.CurrentRow = 9;
                    }
                }
                else if (strState.Equals("ToggleSensitive"))
                {
                    Global.bSensitiveWalljump = !Global.bSensitiveWalljump;

                    if (Global.bSensitiveWalljump)
                    {
                        SoundMan.PlaySound(2, "sound_menuCheck");
                        lstOptions[iSelection].Image.CurrentRow = 6;
                    }
                    else
                    {
                        SoundMan.PlaySound(2, "sound_menuUncheck");
                        lstOptions[iSelection].Image.CurrentRow = 7;
                    }
                }
            }

            // Up and Left move the selection backwards. The exception is Left on the sound test,
            // which adjusts the selected volume or sound index and leaves the selection where it
            // is.
            if (contInput.PressDir("Up", false) || contInput.PressDir("Left", false))
            {
                if (contInput.PressDir("Left", false) && strTitle.Equals("SoundTest"))
                {
                    if (lstOptions[iSelection].Name.Equals("SoundLevel"))
                        SoundMan.AdjustVolume("Sound", 0);
                    else if (lstOptions[iSelection].Name.Equals("MusicLevel"))
                        SoundMan.AdjustVolume("Music", 0);
                    else if (lstOptions[iSelection].Name.Equals("PlaySound"))
                    {
                        // This path wraps only at the low end; the Right path wraps only at the
                        // high end.
                        iSoundTestIndex--;

                        int iNumberSounds = SoundMan.NumberSounds();

                        if (iSoundTestIndex < 0)
                            iSoundTestIndex = iNumberSounds - 1;
                    }

                    SoundMan.PlaySound(Global.SFX, "sound_menuTick");
                }
                else
                {
                    SoundMan.PlaySound(Global.SFX, "sound_pauseMove");

                    // Example with 4 options: moving up from 0 wraps to 3.
                    if (iSelection > 0)
                        iSelection--;
                    else
                        iSelection = lstOptions.Count() - 1;
                }
            }
            else if (contInput.PressDir("Down", false) || contInput.PressDir("Right", false))
            {
                // Mirror of the Up/Left branch: Right on the sound test raises a volume or
                // advances the sound, and Down or Right elsewhere moves forwards, wrapping from
                // the last option to 0.
                if (contInput.PressDir("Right", false) && strTitle.Equals("SoundTest"))
                {
                    if (lstOptions[iSelection].Name.Equals("SoundLevel"))
                        SoundMan.AdjustVolume("Sound", 1);
                    else if (lstOptions[iSelection].Name.Equals("MusicLevel"))
                        SoundMan.AdjustVolume("Music", 1);
                    else if (lstOptions[iSelection].Name.Equals("PlaySound"))
                    {
                        iSoundTestIndex++;

                        int iNumberSounds = SoundMan.NumberSounds();

                        if (iSoundTestIndex >= iNumberSounds)
                            iSoundTestIndex = 0;
                    }

                    SoundMan.PlaySound(Global.SFX, "sound_menuTick");
                }
                else
                {
                    SoundMan.PlaySound(2, "sound_pauseMove");
                    if (iSelection < lstOptions.Count() - 1)
                        iSelection++;
                    else
                        iSelection = 0;
                }
            }
        }

        /// <summary>
        /// The draw order sets layering: background, headers, options, selection marker,
        /// description, then the sound test text on top.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spBackground.Draw(spriteBatch, colOffColor, v2Offset);

            if (spHeader != null)
            {
                spHeader.Draw(spriteBatch, Color.White, v2Offset);
            }
            if (spHeaderMain != null)
            {
                spHeaderMain.Draw(spriteBatch, Color.White, v2Offset);
            }


            for (int i = 0; i < lstOptions.Count(); i++)
            {
                // The Pause menu marks the selection by drawing it in white with 1 as the last
                // argument, while other options use OffColor and 0.8. Other menus draw every
                // option alike and mark the selection with the red circle.
                if (strTitle.Equals("Pause"))
                {
                    if (i == iSelection)
                        lstOptions[i].Draw(spriteBatch, Color.White, v2Offset, 1f);
                    else
                        lstOptions[i].Draw(spriteBatch, colOffColor, v2Offset, .8f);
                }
                else
                {
                    lstOptions[i].Draw(spriteBatch, Color.White, v2Offset, 1f);
                    if (i == iSelection)
                    {
                        // The marker starts at the left edge of the selected image: Location minus
                        // half of FrameWidth.
                        Vector2 v2Loc = lstOptions[i].Image.Location - new Vector2(lstOptions[i].Image.FrameWidth / 2, 0);

                        if (lstOptions[i].Name.Equals("SoundLevel"))
                        {
                            // On volume rows the marker slides to the current level, 228 pixels
                            // plus 35 per step. Volume 6 puts it 228 + 210 = 438 pixels right of
                            // that edge.
                            v2Loc.X += 228 + (SoundMan.iSoundVolume * 35);
                        }
                        else if (lstOptions[i].Name.Equals("MusicLevel"))
                        {
                            v2Loc.X += 228 + (SoundMan.iMusicVolume * 35);
                        }

                        spRedCircle.Draw(spriteBatch, Color.White, v2Loc);
                    }
                }
            }

            // An empty Desc draws the option's description sprite; any other text, even a single
            // space, is drawn with Game1.font at DescLocation.
            if (lstOptions[iSelection].Desc.Equals(""))
                lstOptions[iSelection].DescSprite.Draw(spriteBatch, Color.White, v2Offset);
            else
                spriteBatch.DrawString(Game1.font, lstOptions[iSelection].Desc, v2DescLocation + v2Offset, Color.Black);

            // The sound test shows the name of the current table entry, or a locked notice until
            // Global.bSoundTestUnlocked is set.
            if (strTitle.Equals("SoundTest"))
            {
                if (Global.bSoundTestUnlocked == true)
                    spriteBatch.DrawString(Game1.fontSound, SoundMan.SoundName(iSoundTestIndex), new Vector2(570, 440), Color.Black);
                else
                {
                    spriteBatch.DrawString(Game1.fontSound, "-SOUNDTEST LOCKED-", new Vector2(570, 430), Color.Black);
                    spriteBatch.DrawString(Game1.fontSound, "You can unlock the soundtest in the shop", new Vector2(570, 460), Color.Black);
                }
            }
        }
        /// <summary>
        /// Removes every option but keeps Selection, so Selection must be brought back into range
        /// before the menu is updated or drawn again.
        /// </summary>
        internal void Clear()
        {
            lstOptions.Clear();
        }
    }
}
