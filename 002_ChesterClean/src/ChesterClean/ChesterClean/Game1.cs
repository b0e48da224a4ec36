using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;

namespace ChesterClean
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        protected override void Update(GameTime gameTime)
        {
            iCounter++;

            if (Game1.bDrawTransition)
            {
                UpdateMenuTrans();
            }
            contInput.Update();
            switch (currentState)
            {
                case GameState.Intro:
                    UpdateIntro();
                    break;
                case GameState.PressStart:
                    UpdatePressStart();
                    break;
                case GameState.Menu:
                    if (contInput.Press("Back", false) && Guide.IsTrialMode)
                    {
                        try
                        {
                            Guide.ShowMarketplace(Global.contPlayer);
                        }
                        catch
                        {
                        }
                    }
                    UpdateAlert();
                    UpdateMenu();
                    break;
                case GameState.MenuTrans:
                    UpdateMenuTrans();
                    break;
                case GameState.Level:
                    if (contInput.Press("Back", false) && Guide.IsTrialMode)
                    {
                        try
                        {
                            Guide.ShowMarketplace(Global.contPlayer);
                        }
                        catch
                        {
                        }
                    }
                    UpdateAlert();
                    UpdateLevel(gameTime);
                    break;
                case GameState.LevelLoad:
                    if (contInput.Press("Back", false) && Guide.IsTrialMode)
                    {
                        try
                        {
                            Guide.ShowMarketplace(Global.contPlayer);
                        }
                        catch
                        {
                        }
                    }
                    UpdateLevelLoad(gameTime);
                    break;
                case GameState.Map:
                    if (contInput.Press("Back", false) && Guide.IsTrialMode)
                    {
                        try
                        {
                            Guide.ShowMarketplace(Global.contPlayer);
                        }
                        catch
                        {
                        }
                    }
                    UpdateAlert();
                    UpdateMap(gameTime, Content);
                    break;
            }
            contInput.UpdateDisable();
            base.Update(gameTime);
        }
        #region Draw
        protected override void Draw(GameTime gameTime)
        {
            bloom.BeginDraw();
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
            if (bDrawTransition)
            {
                DrawMenuTrans();
            }
            switch (currentState)
            {
                case GameState.Intro:
                    DrawIntro();
                    break;
                case GameState.PressStart:
                    GraphicsDevice.Clear(Color.White);
                    DrawPopup();
                    DrawPressStart();
                    break;
                case GameState.Menu:
                    DrawAlert(spriteBatch);
                    GraphicsDevice.Clear(Color.White);
                    DrawMenu();
                    break;
                case GameState.MenuTrans:
                    DrawMenuTrans();
                    break;
                case GameState.Level:
                    DrawAlert(spriteBatch);
                    DrawLevel(gameTime);
                    break;
                case GameState.LevelLoad:
                    DrawLevelLoad(gameTime);
                    break;
                case GameState.Map:
                    DrawAlert(spriteBatch);
                    DrawPopup();
                    if (Guide.IsTrialMode)
                    {
                        spriteBatch.Draw(t2Buy, new Vector2(395, 575), Color.White);
                    }
                    DrawMap();
                    break;
            }
            if (bLoading)
            {
                spriteBatch.Draw(t2Load, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, 910, 512), Color.White);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        private void DrawLife(SpriteBatch spriteBatch)
        {
            Vector2 v = new Vector2(57, 15);
            spLifeBar.Draw(spriteBatch, Color.White, v);
            spLifeFill.Draw(spriteBatch, Color.White, v);
            spAmmoBack.Draw(spriteBatch, Color.White, v);
            spAmmoFill.Draw(spriteBatch, charActive.AmmoFill, v);
            spAmmoBar.Draw(spriteBatch, Color.White, v);
            spXpBar.Draw(spriteBatch, Color.White, v);
            spXpFill.Draw(spriteBatch, Color.White, v);
            spXpName.Draw(spriteBatch, Color.White, v);
            spXpLev.Draw(spriteBatch, Color.White, v);
            spXpGlow.Draw(spriteBatch, Color.White, v);
            spCharIcon.Draw(spriteBatch, Color.White, v);
            spCharacterElement.Draw(spriteBatch, Color.White, v);
        }

        private void DrawSelect()
        {
            bool b = false;
            if (iStyleCounter > 0)
            {
                b = true;
                if (v2StyleBarOffset.Y > -220)
                {
                    v2StyleBarOffset.Y -= 10;
                }
                iStyleCounter--;
            }
            else if (v2StyleBarOffset.Y <= 0)
            {
                v2StyleBarOffset.Y += 10;
                b = true;
            }

            bool c = false;
            if (iCharacterCounter > 0)
            {
                c = true;
                if (v2CharacterBarOffset.Y < 220)
                {
                    v2CharacterBarOffset.Y += 10;
                }
                iCharacterCounter--;
            }
            else if (v2CharacterBarOffset.Y > 0)
            {
                v2CharacterBarOffset.Y -= 10;
                c = true;
            }

            if (b)
            {
                int i = Global.iStyle;
                spStyleBar.Draw(spriteBatch, Color.White, new Vector2(0, v2StyleBarOffset.Y));
                for (int k = 0; k < lstStyles.Count(); k++)
                {
                    Color co;
                    if (k == i)
                    {
                        String s = "";
                        if (k == 0) s = "PLAIN: Special attacks consume less ammo";
                        else if (k == 1) s = "SKETCH: Enemies fire at a slower rate";
                        else if (k == 3) s = "LCD: Platforms move at a slightly slower pace";
                        else if (k == 2) s = "BIT: Enemies move at a reduced speed";
                        else if (k == 4) s = "BLOCK: Slightly reduced falling speed";
                        else if (k == 5) s = "BLUEPRINT: Better chance enemies will drop rare items";
                        else if (k == 6) s = "SPORK: Stamps are worth a little more when collected.";
                        else if (k == 7) s = "END: Slightly faster enemies for bonus exp.";
                        spriteBatch.DrawString(font, s, new Vector2(285, 724) + v2StyleBarOffset, Color.Black);
                        co = Color.White;
                        lstStyles[k].Layer = .0000012F;
                    }
                    else
                    {
                        co = Color.DarkSlateGray;
                        lstStyles[k].Layer = .0000016F;
                    }
                    if (Global.iStyleOverride == k)
                    {
                        lstStyles[k].Draw(spriteBatch, Color.Red, v2StyleBarOffset);
                    }
                    else if (Global.iActiveStyles.Contains(k))
                        lstStyles[k].Draw(spriteBatch, co, v2StyleBarOffset);
                    else
                    {
                        spLock.Location = lstStyles[k].Location;
                        spLock.Draw(spriteBatch, Color.White, v2StyleBarOffset);
                        lstStyles[k].Draw(spriteBatch, Color.Black, v2StyleBarOffset);
                    }
                }
            }
            if (c)
            {
                int i = Global.iCharacter;
                int j = 0;
                spCharacterBar.Draw(spriteBatch, Color.White, new Vector2(0, v2CharacterBarOffset.Y));
                foreach (Character c1 in lstCharacters)
                {
                    bool b2 = true;
                    if (j == i)

                        c1.SelectPrev.Draw(spriteBatch, Color.White, v2CharacterBarOffset);
                    else if (!c1.Locked)
                        c1.SelectPrev.Draw(spriteBatch, Color.Gray, v2CharacterBarOffset);
                    else
                    {
                        b2 = false;
                        c1.SelectPrev.Draw(spriteBatch, Color.Black, v2CharacterBarOffset);
                    }

                    if (b2)
                    {
                        Vector2 v = new Vector2(22, 45);
                        if (c1.ElementType == 1)
                        {
                            spRock.Location = c1.SelectPrev.Location;
                            spRock.Draw(spriteBatch, Color.White, v2CharacterBarOffset + v);
                        }
                        else if (c1.ElementType == 2)
                        {
                            spPaper.Location = c1.SelectPrev.Location;
                            spPaper.Draw(spriteBatch, Color.White, v2CharacterBarOffset + v);
                        }
                        else if (c1.ElementType == 3)
                        {
                            spScissors.Location = c1.SelectPrev.Location;
                            spScissors.Draw(spriteBatch, Color.White, v2CharacterBarOffset + v);
                        }
                        else
                        {
                            spNoElement.Location = c1.Image.Location;
                            spNoElement.Draw(spriteBatch, Color.White, v2CharacterBarOffset + v);
                        }
                    }
                    j++;
                }
            }
        }
        #endregion
    }
}
