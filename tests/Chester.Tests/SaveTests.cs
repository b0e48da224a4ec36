/*
 * Checks that progress saved by Game1.SaveData comes back through Game1.LoadData. Each test swaps
 * Global.SaveDevice for a PCSaveDevice on a new temporary folder, reaching Global's internal
 * members through the Harness Get/Set/Call helpers. The round-trip test sets progress, saves,
 * resets each value to a start-of-game value that differs from the saved one, loads, and asserts
 * every value. A missed field therefore fails its own assertion. The tests change static state of
 * Game1, Global and SoundMan that other test classes also use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ChesterClean;
using EasyStorage;
using Microsoft.Xna.Framework;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    /// <summary>
    /// Test classes in the same xUnit collection never run in parallel, which these static-state
    /// tests need.
    /// </summary>
    [Collection("ChesterClean")]
    public class SaveTests
    {
        readonly ChesterCleanGame g;
        readonly Type tGlobal = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        public SaveTests(ChesterCleanGame game) { g = game; }

        // runs a test with Global.SaveDevice on an empty temporary folder, then puts the game's device back
        void WithTempSaveFolder(Action test)
        {
            // The old device is read before the swap so the finally block can put it back even
            // when the test throws.
            object oldDevice = Get<object>(tGlobal, "SaveDevice");
            // Each call creates a new, empty, uniquely named directory.
            string strDir = Directory.CreateTempSubdirectory().FullName;
            Set(tGlobal, "SaveDevice", new PCSaveDevice { RootDirectory = strDir });
            try { test(); }
            finally { Set(tGlobal, "SaveDevice", oldDevice); Directory.Delete(strDir, true); }
        }

        /// <summary>
        /// Element 0 of the shop's dictItems array is the dictionary the test reads character items
        /// from by name.
        /// </summary>
        Dictionary<string, ShopItem> ShopCharacters { get { return Get<Dictionary<string, ShopItem>[]>(Game1.shop, "dictItems")[0]; } }

        [Fact]
        public void ProgressMadeInOneRunIsThereAfterTheGameStartsAgain()
        {
            WithTempSaveFolder(() =>
            {
                // a new game: only Chester unlocked, nothing bought (other tests leave their purchases behind)
                for (int i = 1; i < Game1.lstCharacters.Count; i++)
                    Game1.lstCharacters[i].Locked = true;
                Game1.shop = new Shop(g.Game.Content);
                Game1.bst = new Bestiary(g.Game.Content);
                // one run: Hard chosen, level 1 completed and level 2 selected on the map, stamps earned, Lcd bought
                // the way the shop buys it, an enemy page unlocked, a checkpoint (stored as -location: fractional), volumes
                Call(tGlobal, "SetDifficulty", 2);
                Game1.mapMain.SetSelection(0);
                Game1.mapMain.Unlock();
                // The entry for the current map is set to 1 before selecting index 1; after
                // loading, the selection must be 1 again.
                Game1.mapMain.getLstSelected()[Game1.mapMain.MapNumber] = 1;
                Game1.mapMain.SetSelection(1);
                // The stored cash is 500, which is what the load must restore.
                Set(tGlobal, "iCash", 1500 - 1000);
                Call(tGlobal, "UnlockCharacter", 3);
                // The price is recomputed from the new unlock and captured, so the later
                // comparison shows the load recomputes prices from the restored state.
                Game1.shop.SetCharacterPrices();
                int iPrice = Game1.shop.iCurrentPrice;
                Game1.bst.UnlockEntry(1, 2);
                // Negative, fractional coordinates show that sign and fraction both survive being
                // written and read back.
                Call(tGlobal, "AddCheckpoint", "level1", new Vector2(-1234.5f, -678.25f));
                SoundMan.iSoundVolume = 3;
                SoundMan.iMusicVolume = 9;
                Game1.SaveData();
                // volumes stored as fractions (as a float volume is written) read back whole
                string strFile = Path.Combine(((PCSaveDevice)Get<object>(tGlobal, "SaveDevice")).RootDirectory, Get<string>(tGlobal, "containerName"), Get<string>(tGlobal, "fileName_options"));
                // If 3.5 read back as 3.5, the volume could not equal 3; a rounding read would
                // also give 4, so 3 means the fraction is dropped.
                File.WriteAllText(strFile, File.ReadAllText(strFile).Replace("<fSoundVolume>3<", "<fSoundVolume>3.5<"));

                // closed: a new start has LoadContent's objects and Global's first values
                Call(tGlobal, "SetDifficulty", 1);
                foreach (string str in new[] { "lstEasy", "lstMedium", "lstHard", "lstD", "lstUnlockedLevels" })
                    Get<List<int>>(tGlobal, str).Clear();
                Get<Dictionary<string, Vector2>>(tGlobal, "dictCheckpoints").Clear();
                Game1.mapMain.getLstSelected()[Game1.mapMain.MapNumber] = 0;
                Game1.mapMain.SetSelection(0);
                Set(tGlobal, "iCash", 0);
                Game1.lstCharacters[3].Locked = true;
                ShopCharacters["Lcd"].setPurchasable(true);
                Game1.shop.SetCharacterPrices();
                // Character 3's page in book 0 and the enemy page unlocked earlier are removed, so
                // only the load can bring them back.
                Game1.bst.getLstUnlocked()[0].Remove(3);
                Game1.bst.getLstUnlocked()[1].Remove(2);
                SoundMan.iSoundVolume = SoundMan.iMusicVolume = 6;

                // LoadData is reached by reflection and given the game's content manager, as the
                // game itself would pass it.
                Call(typeof(Game1), "LoadData", g.Game.Content);

                Assert.Contains(1, Get<List<int>>(tGlobal, "lstHard"));
                Assert.Contains(2, Get<List<int>>(tGlobal, "lstUnlockedLevels"));
                Assert.Equal(1, Game1.mapMain.Selection.Index);
                Assert.Equal(500, Get<int>(tGlobal, "iCash"));
                Assert.False(Game1.lstCharacters[3].Locked);
                Assert.False(ShopCharacters["Lcd"].getPurchasable());
                Assert.Equal(iPrice, Game1.shop.iCurrentPrice);
                Assert.Contains(3, Game1.bst.getLstUnlocked()[0]);
                Assert.Contains(2, Game1.bst.getLstUnlocked()[1]);
                Assert.Equal(new Vector2(-1234.5f, -678.25f), Get<Dictionary<string, Vector2>>(tGlobal, "dictCheckpoints")["level1"]);
                // The difficulty was reset to 1 before loading, so 2 can only come from the save.
                Assert.Equal(2, Get<int>(tGlobal, "iDifficulty"));
                Assert.Equal(3, SoundMan.iSoundVolume);
                Assert.Equal(9, SoundMan.iMusicVolume);
            });
        }

        [Fact]
        public void AFirstStartWithNoSaveFileStartsFresh()
        {
            WithTempSaveFolder(() =>
            {
                // Cash is cleared first; with no file, any other value after loading would mean
                // data came from somewhere else.
                Set(tGlobal, "iCash", 0);
                Call(typeof(Game1), "LoadData", g.Game.Content);
                Assert.Equal(0, Get<int>(tGlobal, "iCash"));
            });
        }
    }
}
