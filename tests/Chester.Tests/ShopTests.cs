using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChesterClean;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // The Stamp Shop and the Bestiary as popups over the world map (opened with strPopup "shop"/"bestiary" and Load).
    [Collection("ChesterClean")]
    public class ShopTests
    {
        readonly ChesterCleanGame g;
        public ShopTests(ChesterCleanGame game) { g = game; }

        static readonly Type GLOBAL = typeof(Game1).Assembly.GetType("ChesterClean.Global"); // internal class
        static int Cash { get { return Get<int>(GLOBAL, "iCash"); } set { Set(GLOBAL, "iCash", value); } }

        // A fresh shop and bestiary from the shipped data, open over the map and drawn once.
        Shop OpenShop(string strPopup)
        {
            // A new shop and bestiary are made from the shipped data, so that earlier purchases
            // don't change prices or pages.
            Game1.shop = new Shop(g.Game.Content);
            Game1.bst = new Bestiary(g.Game.Content);
            g.State = Game1.GameState.Map;
            Game1.strPopup = strPopup;
            if (strPopup == "shop") Game1.shop.Load(g.Game.Content); else Game1.bst.Load(g.Game.Content);
            Frames(g.Game, 1);
            return Game1.shop;
        }

        // One press read the way the game reads it: the input, the open popup's Update, then the released key.
        void Press(Action<ContInput> update, Keys key)
        {
            ContInput ci = Get<ContInput>(g.Game, "contInput");
            // Only the popup's own Update runs between the input updates, not a whole game frame;
            // the released half makes the next press a new one.
            Hold(key); ci.Update(); update(ci); ci.UpdateDisable();
            Hold(); ci.Update(); ci.UpdateDisable();
        }

        [Fact]
        public void TheShopSellsACharacterRerollsAnElementChangesShopAndClosesWithB()
        {
            Shop shop = OpenShop("shop");
            Game1.lstCharacters[2].Locked = true;
            Cash = 1000;
            Assert.Equal(5, shop.iCurrentPrice); // eight characters for sale: the first costs 5 stamps

            Press(shop.Update, Keys.X); // Bit, the first item
            Assert.False(Game1.lstCharacters[2].Locked);
            // 1000 - 5 = 995, and the next character costs 250.
            Assert.Equal(995, Cash);
            Assert.Contains(2, Game1.bst.getLstUnlocked()[0]);
            Assert.Equal(250, shop.iCurrentPrice);

            Press(shop.Update, Keys.RightShift); // elements shop
            Press(shop.Update, Keys.Right);      // Bit's element
            int iElement = Game1.lstCharacters[2].ElementType;
            Press(shop.Update, Keys.X);
            // After a frame the element has changed, and the cash has gone from 995 to 495.
            Frames(g.Game, 1);
            Assert.NotEqual(iElement, Game1.lstCharacters[2].ElementType);
            Assert.Equal(495, Cash);

            Press(shop.Update, Keys.X); // the message goes away
            Press(shop.Update, Keys.S);
            Assert.Equal("", Game1.strPopup);
        }

        [Fact]
        public void TheBestiaryShowsItsBooksUnlocksEntriesOnceAndClosesWithB()
        {
            OpenShop("bestiary");
            Bestiary bst = Game1.bst;
            // UnlockEntry returns true only the first time it unlocks a page.
            Assert.True(bst.UnlockEntry(0, 0));
            Assert.False(bst.UnlockEntry(0, 0));
            Frames(g.Game, 1); // Chester's page, unlocked

            Press(bst.Update, Keys.RightShift);
            // Left from the first enemy page wraps to the last one, entry 49 of book 1.
            Press(bst.Update, Keys.Left);
            Frames(g.Game, 1); // the last enemy page, locked
            Assert.Equal(1, Get<int>(bst, "iActiveBst"));
            Assert.Equal(49, Get<int[]>(bst, "iActiveEntry")[1]);

            Press(bst.Update, Keys.S);
            Assert.Equal("", Game1.strPopup);
            Assert.False(bst.isLoaded());
        }

        [Fact]
        public void TheMapShowsTheHintOnlyWhileTheStampsReachThePrice()
        {
            // Map.Draw (the map's own Draw, called here as DrawMap will) with its hint strip painted white
            Shop shop = OpenShop("");
            GraphicsDevice gd = g.Game.GraphicsDevice;
            // The map items texture is swapped for a white 640×256 one, so that the hint strip
            // draws pure white at the sampled pixel (400, 80).
            Texture2D t2Items = Get<Texture2D>(Game1.mapMain, "t2MapItems"), t2White = new Texture2D(gd, 640, 256);
            t2White.SetData(Enumerable.Repeat(Color.White, 640 * 256).ToArray());
            Set(Game1.mapMain, "t2MapItems", t2White);
            Func<int, Color> hint = iCash =>
            {
                Cash = iCash;
                using (RenderTarget2D rt = new RenderTarget2D(gd, 1280, 720))
                using (SpriteBatch sb = new SpriteBatch(gd))
                {
                    gd.SetRenderTarget(rt);
                    gd.Clear(Color.Transparent);
                    sb.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
                    Game1.mapMain.Draw(sb);
                    sb.End();
                    gd.SetRenderTarget(null);
                    Color[] c = new Color[1];
                    rt.GetData(0, new Rectangle(400, 80, 1, 1), c, 0, 1);
                    return c[0];
                }
            };
            // The hint shows when the stamps equal the price and not when they are one short.
            Assert.Equal(Color.White, hint(shop.iCurrentPrice));
            Assert.NotEqual(Color.White, hint(shop.iCurrentPrice - 1));
            Set(Game1.mapMain, "t2MapItems", t2Items);
        }

        [Fact]
        public void ThePurchaseRulesRefuseWhatIsTooDearOrAlreadyBought()
        {
            Shop shop = OpenShop("shop");
            Game1.lstCharacters[2].Locked = true;
            Game1.lstCharacters[3].Locked = true;

            // 4 stamps are less than the price of 5.
            Cash = 4; // too dear: Bit costs 5
            Press(shop.Update, Keys.X);
            Assert.True(Game1.lstCharacters[2].Locked);
            Assert.Equal(4, Cash);

            Cash = 1000; // already bought
            Press(shop.Update, Keys.X);
            // The second press on the bought item takes nothing more.
            Press(shop.Update, Keys.X);
            Assert.Equal(995, Cash);

            Press(shop.Update, Keys.RightShift); // a locked character's element can't be re-rolled
            Press(shop.Update, Keys.Right);
            Press(shop.Update, Keys.Right);
            Press(shop.Update, Keys.X);
            Assert.Equal(995, Cash);

            Press(shop.Update, Keys.C); // Chaguru waits for every level beaten on D:
            Press(shop.Update, Keys.Left);
            Game1.lstCharacters[11].Locked = true;
            // With lstD emptied, Chaguru's goal is not reached.
            Get<List<int>>(GLOBAL, "lstD").Clear();
            Press(shop.Update, Keys.X);
            Assert.True(Game1.lstCharacters[11].Locked);
        }

        [Fact]
        public void EveryMiscItemSellsOnceItsGoalIsReachedAndActsOnlyOnce()
        {
            Shop shop = OpenShop("shop");
            FieldInfo[] fields = GLOBAL.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
            // Lists are copied because the test changes them in place. Every writable static field
            // of Global is put back in the finally block.
            object[] saved = fields.Select(f => f.GetValue(null) is List<int> l ? new List<int>(l) : f.GetValue(null)).ToArray();
            try
            {
                List<int> lstLevels = Get<List<int>>(GLOBAL, "lstLevels"); // every level beaten on every difficulty, every piece collected
                foreach (string s in new[] { "lstEasy", "lstMedium", "lstHard", "lstD" }) Set(GLOBAL, s, new List<int>(lstLevels));
                foreach (string s in new[] { "lstShips", "lstSporks", "lstFrosting" }) Set(GLOBAL, s, new List<int>());
                Game1.lstCharacters[10].Locked = Game1.lstCharacters[11].Locked = true;
                Cash = 100000;
                // Two presses of RightShift reach the misc items.
                Press(shop.Update, Keys.RightShift);
                Press(shop.Update, Keys.RightShift);
                // 24 presses are two rounds over the 12 items; in the second round only item 1
                // sells again.
                for (int i = 0; i < 24; i++)
                {
                    if (i == 3) // one enemy and one other page bought
                        Assert.True(Game1.bst.getLstUnlocked()[1].Count == 1 && Game1.bst.getLstUnlocked()[2].Count == 1);
                    if (i == 11) // Deity Mode also wants every bestiary page: every character's, every enemy's and every other
                    {
                        foreach (Character c in Game1.lstCharacters) Game1.bst.UnlockEntry(0, c.bstPage);
                        for (int b = 1; b < 3; b++)
                            for (int k = 0; k < Game1.bst.getNumberEntries(b); k++) Game1.bst.UnlockEntry(b, k);
                    }
                    int iCash = Cash;
                    Press(shop.Update, Keys.X);
                    bool bSold = i < 12 || i == 13; // an enemy page sells again (it may pick one you have); an other page no longer once all are had
                    Assert.True(bSold == (Cash < iCash), "item " + i % 12);
                    Assert.True(bSold == (Get<string>(shop, "strMessage") != ""), "item " + i % 12);
                    Press(shop.Update, Keys.X);
                    Press(shop.Update, Keys.Right);
                    // Right moves to the next item, and a frame draws it.
                    Frames(g.Game, 1);
                }
                Assert.True(Get<bool>(GLOBAL, "bDeityUnlocked") && Get<List<int>>(GLOBAL, "lstUnlockedStyles").Contains(6));
                Assert.False(Game1.lstCharacters[10].Locked || Game1.lstCharacters[11].Locked);
            }
            finally
            {
                for (int i = 0; i < fields.Length; i++) fields[i].SetValue(null, saved[i]);
            }
        }
    }
}
