/*
 * Tests the world map. Each test puts the game on a map with OnMap, which resets the globals that
 * would otherwise open popups, offer comics or run a transition. Keys are pressed with Press, one
 * frame held and one released, so each press is read once. The asserts read the map's selection,
 * the character sprite's location, and Game1's popup, transition and state fields. Tests that
 * travel or reach level5 turn simulated trial mode off, then restore it and Game1.bIsTrialMode in
 * finally blocks, so later tests find the trial as before.
 */
using System;
using System.Collections.Generic;
using ChesterClean;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Chester.Tests.Harness;

namespace Chester.Tests
{
    // The world maps (map1: level1, level2 locked by level1, the way to map2, level5 with LevelNumber -2;
    // map2: the way back, level3 locked by level2, level4 locked by level3), driven through Game1 frames.
    [Collection("ChesterClean")]
    public class MapTests
    {
        readonly ChesterCleanGame g;
        static readonly Type tGlobal = typeof(Game1).Assembly.GetType("ChesterClean.Global");
        /// <summary>
        /// Reads Game1.mapMain on every use, so it always gives the game's current map object.
        /// </summary>
        Map map { get { return Game1.mapMain; } }

        public MapTests(ChesterCleanGame game) { g = game; }

        // The map as the save and Menu's LevelSelect leave it: loaded with item iSel selected, state Map,
        // nothing unlocked, no first-visit popup or comic waiting.
        void OnMap(string strMap, int iSel)
        {
            // With bSpaceExplained set, the five-page spaceExplain tutorial doesn't open. The
            // popup test clears it to see those pages.
            Set(tGlobal, "bSpaceExplained", true);
            Set(tGlobal, "strLastLevel", "");
            Get<List<int>>(tGlobal, "lstUnlockedLevels").Clear();
            // Marks comics 1 and 2 as viewed so that reaching an item offers no newComic popup.
            // The list gets them again on every call and can hold several copies, which is why the
            // comic test uses RemoveAll.
            Get<List<int>>(tGlobal, "lstViewedComics").AddRange(new[] { 1, 2 });
            Game1.strPopup = "";
            Game1.bDrawTransition = false;
            Game1.iDrawAlertCounter = 0;
            // Index 1 of the saved selections is map1's and index 2 is map2's. Writing it before
            // Load makes Load put the selection and the character there: OnMap("map1", 2) gives
            // Selection.Index 2.
            map.getLstSelected()[strMap == "map1" ? 1 : 2] = iSel;
            map.Load(strMap, g.Game.Content);
            g.State = Game1.GameState.Map;
            // One frame lets the game run a first update in the Map state before a test checks
            // anything.
            Frames(g.Game, 1);
        }

        /// <summary>
        /// The frame with no key after the held one makes the next Press read as a new press rather
        /// than a held key.
        /// </summary>
        void Press(Keys k) { Frames(g.Game, 1, k); Frames(g.Game, 1); }

        /// <summary>
        /// The character sprite is a member of the map read by name; it walks toward the selection
        /// over several frames.
        /// </summary>
        Vector2 CharacterAt { get { return Get<Sprite>(map, "spCharacter").Location; } }

        [Fact]
        public void EnteringTheMapPutsTheCharacterOnTheSavedSelection()
        {
            OnMap("map1", 2);
            Frames(g.Game, 2);
            Assert.Equal(Game1.GameState.Map, g.State);
            Assert.Equal(2, map.Selection.Index);
            Assert.Equal(map.Selection.Location, CharacterAt);
            Assert.Equal("Map", map.Selection.DestState); // the info line reads TRAVEL: and its load text
            Assert.Equal("To the Second Map", map.Selection.LoadText);
        }

        [Fact]
        public void ArrowsFollowTheLinksSkipLockedItemsAndTheCharacterWalksThere()
        {
            OnMap("map1", 0);
            Press(Keys.Right); // level2 is locked until level1 is won
            Assert.Equal(0, map.Selection.Index);
            Press(Keys.Up);
            Assert.Equal(2, map.Selection.Index);
            // The selection changes at once, but the character only walks there; 30 frames bring
            // it to the selected location.
            Assert.NotEqual(map.Selection.Location, CharacterAt);
            Frames(g.Game, 30);
            Assert.Equal(map.Selection.Location, CharacterAt);
            Press(Keys.Down);
            Assert.Equal(0, map.Selection.Index);
        }

        [Fact]
        public void AStartsTheLevelAndOnAMapItemTravelsThroughTheTransition()
        {
            OnMap("map1", 0);
            // X on a level item goes straight to LevelLoad, with no transition.
            Frames(g.Game, 1, Keys.X);
            Assert.Equal(Game1.GameState.LevelLoad, g.State);
            Assert.Equal("level1", Game1.levelName);

            // In the trial the way to map2 is refused (see the last test), so trial mode is
            // switched off here for the travel.
            Guide.SimulateTrialMode = false;
            try
            {
                OnMap("map1", 2);
                Press(Keys.X);
                Assert.True(Game1.bDrawTransition);
                // For 28 frames the transition is still on map1; frame 29, the middle of the fade,
                // loads map2 and clears strNextMap.
                Frames(g.Game, 28);
                Assert.Equal("map1", map.Title);
                Frames(g.Game, 1); // the middle of the fade
                Assert.Equal("map2", map.Title);
                Assert.Equal("", map.strNextMap);
                Frames(g.Game, 30);
                Assert.False(Game1.bDrawTransition);
                Assert.Equal(Game1.GameState.Map, g.State);
                // On map2 the selection lands on item 0, the way back to map1.
                Assert.Equal(0, map.Selection.Index);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Game1.bIsTrialMode = true;
            }
        }

        [Fact]
        public void UnlockCompletesTheLevelOpensTheNextItemsAndTheStyle()
        {
            OnMap("map1", 0);
            map.Unlock(); // as a won level does
            // Unlock records level 1 in lstEasy.
            Assert.Contains(1, Get<List<int>>(tGlobal, "lstEasy"));
            // Right, which was refused in the previous test, now reaches item 1, level2.
            Press(Keys.Right);
            Assert.Equal(1, map.Selection.Index);

            OnMap("map2", 1);
            // Style 1 is removed first so that unlocking from map2 item 1, level3, has to add it
            // back and raise the unlockStyle1 popup.
            Get<List<int>>(tGlobal, "lstActiveStyles").Remove(1);
            map.Unlock();
            Assert.Contains(4, Get<List<int>>(tGlobal, "lstUnlockedLevels"));
            Assert.Contains(1, Get<List<int>>(tGlobal, "lstActiveStyles"));
            Assert.Equal("unlockStyle1", Game1.strPopup);
        }

        [Fact]
        public void TutorialStyleAndCreditPopupsPageAndClose()
        {
            OnMap("map1", 0);
            Set(tGlobal, "bSpaceExplained", false);
            // With bSpaceExplained cleared, one frame opens the first tutorial page, and each X
            // moves to the next page until the fifth closes.
            Frames(g.Game, 1);
            for (int i = 1; i <= 5; i++)
            {
                Assert.Equal("spaceExplain" + i, Game1.strPopup);
                Press(Keys.X);
            }
            Assert.Equal("", Game1.strPopup);

            // With bStylesExplained cleared, the style popup pages on to its second page and then
            // to the styles page before it closes.
            Set(tGlobal, "bStylesExplained", false);
            Game1.strPopup = "unlockStyle3";
            foreach (string s in new[] { "unlockStyle3p2", "styles", "" })
            {
                Press(Keys.X);
                Assert.Equal(s, Game1.strPopup);
            }

            Game1.strPopup = "credits";
            Set(g.Game, "bLoading", true);
            // The credits page starts at 0; Right steps it to 1 and Left back to 0.
            Game1.iDisplayCredits = 0;
            Press(Keys.Right);
            Assert.Equal(1, Game1.iDisplayCredits);
            Press(Keys.Left);
            Assert.Equal(0, Game1.iDisplayCredits);
            Press(Keys.S);
            Assert.Equal("", Game1.strPopup);
            Assert.Equal(0, map.Selection.Index); // the map took none of these keys
        }

        [Fact]
        public void AComicIsOfferedOncePerItem()
        {
            OnMap("map1", 0);
            // RemoveAll takes out every copy of comic 1 that OnMap calls have added, so this
            // item's comic counts as unseen.
            Get<List<int>>(tGlobal, "lstViewedComics").RemoveAll(i => i == 1);
            // Level 2 must be unlocked, or Right would be refused and the character would never
            // reach item 1.
            Get<List<int>>(tGlobal, "lstUnlockedLevels").Add(2);
            Press(Keys.Right);
            // The 45 frames let the walk to item 1 finish, which is when the comic is offered.
            Frames(g.Game, 45);
            Assert.Equal("newComic", Game1.strPopup);
            Assert.Equal(1, Game1.iDisplayCredits);
            Press(Keys.X);
            Assert.Equal("comic", Game1.strPopup);
            Assert.NotNull(Get<object>(g.Game, "t2Comic"));
            Press(Keys.X);
            Assert.Equal("", Game1.strPopup);

            // Leaving and coming back to the same item offers nothing, because viewing the comic
            // marked it as seen.
            Press(Keys.Left);
            Frames(g.Game, 45);
            Press(Keys.Right);
            Frames(g.Game, 45);
            Assert.Equal("", Game1.strPopup);
        }

        [Fact]
        public void XOpensTheShopAndYTheBestiaryEachClosingOnThem()
        {
            OnMap("map1", 0);
            // Z stands for the X button and A for Y, as the test name reads.
            Press(Keys.Z);
            Assert.Equal("shop", Game1.strPopup);
            Assert.NotNull(Get<object>(Game1.shop, "t2Background"));
            Press(Keys.Z);
            Assert.Equal("", Game1.strPopup);
            // Closing the shop drops its background texture, so the shop loads it again when it
            // next opens.
            Assert.Null(Get<object>(Game1.shop, "t2Background"));

            Press(Keys.A);
            Assert.Equal("bestiary", Game1.strPopup);
            Assert.True(Get<bool>(Game1.bst, "bIsLoaded"));
            Press(Keys.A);
            Assert.Equal("", Game1.strPopup);

            Game1.strPopup = "buyChar"; // "Press ~ to open the shop"
            Press(Keys.Z);
            Assert.Equal("shop", Game1.strPopup);
            Assert.NotNull(Get<object>(Game1.shop, "t2Background"));
            // S (B) also closes the shop.
            Press(Keys.S);
            Assert.Equal("", Game1.strPopup);
        }

        [Fact]
        public void BAsksToQuitTheMapAndAGoesBackToTheTitle()
        {
            OnMap("map1", 0);
            // The first S opens quitMap and the second S cancels it; S again, then X, confirms and
            // goes back to Press Start.
            Press(Keys.S);
            Assert.Equal("quitMap", Game1.strPopup);
            Press(Keys.S);
            Assert.Equal("", Game1.strPopup);
            Press(Keys.S);
            Press(Keys.X);
            Assert.Equal("", Game1.strPopup);
            Assert.Equal(Game1.GameState.PressStart, g.State);
        }

        [Fact]
        public void AlertsOfEveryKindDrawAndCountDown()
        {
            OnMap("map1", 0);
            // For each alert type from 1 to 11, a counter of 2 drops to 1 after one frame and to 0
            // after two more, so it stops at zero rather than going below it.
            for (int iType = 1; iType <= 11; iType++)
            {
                Game1.iDrawAlertType = iType;
                Game1.iDrawAlertParam = 0;
                Game1.iDrawAlertCounter = 2;
                Frames(g.Game, 1);
                Assert.Equal(1, Game1.iDrawAlertCounter);
                Frames(g.Game, 2);
                Assert.Equal(0, Game1.iDrawAlertCounter);
            }
            // The alert texture is loaded by drawing an alert, so it exists once any type has been
            // drawn.
            Assert.NotNull(Get<object>(g.Game, "t2Alert"));
        }

        [Fact]
        public void StartOnTheMapOpensTheOptionsMenu()
        {
            // The null check leaves songs already loaded by another test as they are.
            if (Get<object>(typeof(SoundMan), "sbSongs") == null)
                SoundMan.LoadSounds(g.Game.Content); // the songs the map plays, loaded once by the game's start
            OnMap("map1", 0);
            Press(Keys.Enter);
            Assert.Equal(Game1.GameState.Menu, g.State);
            Assert.Equal("Options", Game1.strActiveMenu);
        }

        [Fact]
        public void TheTrialRefusesTravelAndTheFullVersionOnlyLevelWhichTheFullVersionReaches()
        {
            OnMap("map1", 2);
            // In the trial, X on the travel item (index 2) starts no transition.
            Press(Keys.X);
            Assert.False(Game1.bDrawTransition);
            Press(Keys.Down);
            Frames(g.Game, 30);
            // The first Down went back to item 0; the 30 frames let the walk finish before this
            // second Down.
            Press(Keys.Down); // level5, LevelNumber -2, is locked in the trial
            Assert.Equal(0, map.Selection.Index);

            Guide.SimulateTrialMode = false;
            try
            {
                OnMap("map2", 0);
                // Sets map1's saved selection to item 0, which the way back from map2 then lands
                // on.
                map.getLstSelected()[1] = 0;
                Press(Keys.X);
                // Sixty frames cover the whole transition: 29 frames to the map switch and 30 to
                // the end of the fade.
                Frames(g.Game, 60);
                Assert.Equal("map1", map.Title);
                Press(Keys.Down);
                // Outside the trial, Down from item 0 reaches item 3, level5.
                Assert.Equal(3, map.Selection.Index);
                Frames(g.Game, 30);
                Frames(g.Game, 1, Keys.X);
                Assert.Equal("level5", Game1.levelName);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Game1.bIsTrialMode = true;
            }
        }
    }
}
