/*
 * Runs the game's frame loop as a state machine over GameState. LoadContent builds every texture,
 * font, HUD sprite, menu and character, then the bestiary, shop and map, and then reads the saved
 * progress. Each Update refreshes input, dispatches to one screen's update by currentState and
 * ends with contInput.UpdateDisable. Draw opens the bloom pass and a single FrontToBack sprite
 * batch, so layer depths, not call order, stack each screen's pieces. Screens hand over through
 * shared static fields: strPopup routes map and title input, returnState ends a fade, LevelLoad
 * calls Load once a frame until bLevelLoaded, and a won level returns to the map and writes the
 * save file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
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
        // graphics and input
        GraphicsDeviceManager graphics;
        /// <summary>
        /// The only sprite batch. Draw begins and ends it once per frame, and every Draw helper
        /// here queues into it.
        /// </summary>
        SpriteBatch spriteBatch;
        /// <summary>
        /// Public and static. UpdateLevel sets its Settings to preset 6 when a level is won.
        /// </summary>
        public static BloomComponent bloom;
        /// <summary>
        /// Polled once at the top of Update and closed with UpdateDisable at its end, so every
        /// Press between them sees the same frame of input.
        /// </summary>
        ContInput contInput;

        // game state
        public static GameState currentState, returnState;
        /// <summary>
        /// While set, Update advances the fade whatever the state, and Draw layers it over whatever
        /// screen currentState shows. UpdateMenuTrans clears it after 60 frames and switches
        /// currentState to returnState.
        /// </summary>
        public static bool bDrawTransition;
        /// <summary>
        /// Key into dictMenus for UpdateMenu and DrawMenu. It must be one of strMenus (Options,
        /// Difficulty, Sound, Controls, Pause), or the dictionary lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public static string strActiveMenu;
        /// <summary>
        /// Empty means no popup. Otherwise its text picks the branch in UpdatePressStart, UpdateMap
        /// and UpdateMapPopup, for example quitGame, shop, bestiary, quitMap, newComic, credits or
        /// spaceExplain1 to spaceExplain5.
        /// </summary>
        public static string strPopup = "";
        /// <summary>
        /// When true, Draw stretches the 910x512 corner of t2Load across the full 1280x720 screen
        /// after the state's own drawing. The quit prompts and opening a comic set it.
        /// </summary>
        bool bLoading;
        /// <summary>
        /// Frame count, bumped first thing in every Update. PRESS START blinks on iCounter % 60,
        /// and a cloud spawns whenever iCounter % 300 is 0.
        /// </summary>
        public static int iCounter;
        /// <summary>
        /// Holds two things in turn: the number of a comic when newComic opens, and the credits
        /// page (0 or 1) that Left and Right pick.
        /// </summary>
        public static int iDisplayCredits;

        // alerts
        public static int iDrawAlertType, iDrawAlertCounter, iDrawAlertParam;

        // textures
        public static Texture2D t2Bullets, t2BulletsUser, t2Collision, t2DeadOverlay, t2WinOverlay, t2Items, t2Lock, t2Money, t2SignBig;
        /// <summary>
        /// Enemy sheets keyed by the nine names LoadContent loads. enemyPlace also supplies the
        /// three trigger icons of the editor palette.
        /// </summary>
        public static Dictionary<string, Texture2D> t2Enemies = new Dictionary<string, Texture2D>();
        Texture2D t2Bg, t2Filter, t2Buy, t2Load, t2LoadingSm, t2Popup, t2Quit, t2Comic, t2Plats, t2Temp, t2Wat;
        Texture2D sol, solDes, solSnow, solSpace;
        /// <summary>
        /// Master cloud sheets by key. A Cloud never gets this dictionary itself, only the copy
        /// UpdateLevel makes for each new cloud.
        /// </summary>
        Dictionary<int, Texture2D> t2Clouds = new Dictionary<int, Texture2D>();

        // fonts
        public static SpriteFont font, fontBig, fontSound, fontUnlockBody;
        SpriteFont fontUnlockHead, fontHuge;

        // HUD
        public static Sprite spAmmoBack, spAmmoBar, spAmmoFill, spCharIcon, spCharacterElement, spLifeFill, spXpFill, spXpGlow, spXpLev, spXpName;
        Sprite spLifeBar, spXpBar;

        // style and character bars
        Sprite spStyleBar, spCharacterBar, spLock, spRock, spPaper, spScissors, spNoElement;
        /// <summary>
        /// The eight style icons; index k shows style k. LoadContent places them at x = 192 + 128k
        /// and y 880, below the 720-pixel screen, until DrawSelect slides them up.
        /// </summary>
        List<Sprite> lstStyles = new List<Sprite>();
        /// <summary>
        /// Frames left to hold each selection bar open. A bumper or trigger in UpdateLevel sets it
        /// to 100, and DrawSelect counts it down once per drawn level frame.
        /// </summary>
        int iStyleCounter, iCharacterCounter;
        /// <summary>
        /// How far each bar has slid from where it rests. The style bar moves up to -220 and the
        /// character bar down to 220, 10 pixels per frame each way.
        /// </summary>
        Vector2 v2StyleBarOffset, v2CharacterBarOffset;

        // characters, bestiary, shop and world map
        public static List<Character> lstCharacters = new List<Character>();
        /// <summary>
        /// The character the level runs and the HUD shows. LoadContent takes it from lstCharacters
        /// using Global.iCharacter as the list index.
        /// </summary>
        public static Character charActive;
        public static int iSelectedChar;
        public static int iMimeSpecial;
        public static Bestiary bst;
        public static Shop shop;
        /// <summary>
        /// Built after shop and bst. UpdateMap drives it, UpdateMenuTrans loads its queued next map
        /// at mid-fade, and LoadData reloads it.
        /// </summary>
        public static Map mapMain;

        // level objects (Edits, Phys and Item keep these references: clear them, never replace them)
        public static List<Platform> platforms = new List<Platform>();
        /// <summary>
        /// Cleared at the start of each level frame before the platforms update, so anything in it
        /// was added during the current frame.
        /// </summary>
        public static List<Platform> lstActivePlats = new List<Platform>();
        public static List<Sprite> sprites = new List<Sprite>();
        public static List<Sprite> lstClouds = new List<Sprite>();
        public static List<Enemy> enemies = new List<Enemy>();
        /// <summary>
        /// Its Count is copied to iActiveEnemies each level frame, after the editor update.
        /// </summary>
        public static List<Enemy> lstActiveEnemies = new List<Enemy>();
        public static List<Item> items = new List<Item>();
        public static List<EnemyTrigger> enemyTriggers = new List<EnemyTrigger>();
        public static List<Bullet> bulletsUser = new List<Bullet>();
        public static List<Bullet> bulletsEnemy = new List<Bullet>();
        public static List<Bullet> bulletsUserSpecial = new List<Bullet>();
        /// <summary>
        /// Starts as 200 null slots, which UpdateLevel and DrawLevel skip.
        /// </summary>
        public static List<Sprite> lstEffects = new List<Sprite>(new Sprite[200]);
        public static int iLastEffect;
        /// <summary>
        /// Drawn first in DrawLevel, inside the shaken level offset.
        /// </summary>
        public static Sprite spBg, spFilter;
        /// <summary>
        /// Shake strength in pixels per axis. UpdateLevel multiplies it by 0.9 every frame, so 10
        /// falls to 9, then 8.1, and DrawLevel jitters the level by up to half of it either way.
        /// </summary>
        public static Vector2 v2Shake;
        /// <summary>
        /// Editor scroll. F1 copies the level offset into it with Y negated, and ResetLevel zeroes
        /// both.
        /// </summary>
        public static int scrollX, scrollY;
        /// <summary>
        /// Snapshot of lstActiveEnemies.Count, taken once per level frame.
        /// </summary>
        public static int iActiveEnemies;
        public static int iEnemySlowdown = 1;

        // level loading
        public static string levelName;
        XDocument doc;
        /// <summary>
        /// Staged loading: UpdateLevelLoad asks Load for stage iLoadStage each frame and moves on
        /// only once iLoadStageCompleted equals it. DrawLevelLoad's bar grows 64 pixels per
        /// completed stage.
        /// </summary>
        int iLoadStage, iLoadStageCompleted, iLastSprite, iColChecks, iLastGroupId;
        /// <summary>
        /// Set when the last stage is done. UpdateLevelLoad clears it, together with iLoadStage,
        /// before the level starts, ready for the next load.
        /// </summary>
        bool bLevelLoaded;
        string strLevelShade, strStyleOverride, strBg, strLoadStyle;
        public static string strSong, strAmb;
        public static Vector2 v2LevelStart;
        List<string> lstStyleNames = new List<string>();
        /// <summary>
        /// Maps style names to the ids 0 to 7 that Global.iStyle, lstStyles and UpdateStyle use.
        /// </summary>
        Dictionary<string, int> dictStyleIds = new Dictionary<string, int>() { { "Norm", 0 }, { "Sketch", 1 }, { "Bit", 2 }, { "Lcd", 3 }, { "Block", 4 }, { "Blue", 5 }, { "Sprk", 6 }, { "End", 7 } };
        Dictionary<string, Dictionary<string, Texture2D>> dictPlats = new Dictionary<string, Dictionary<string, Texture2D>>();
        Dictionary<string, Dictionary<string, Texture2D>> dictBgSprites = new Dictionary<string, Dictionary<string, Texture2D>>();
        Dictionary<string, Dictionary<string, Texture2D>> dictSprites = new Dictionary<string, Dictionary<string, Texture2D>>();

        // level editor
        public static bool bEdit;
        /// <summary>
        /// Editor mode: 0 with the editor off, 1 when F1 turns it on. In modes 2, 3 and 4,
        /// DrawLevel shows the selected entry of spriteTexts, enemyTexts or enemyTriggTexts.
        /// </summary>
        public static int iEdit;
        /// <summary>
        /// iEditSelect indexes the palette list of the current mode, so it must stay below that
        /// list's Count. iSelectedPlat marks the platform DrawLevel highlights in edit mode.
        /// </summary>
        int iEditSelect, iEditSpriteSelect, iSelectedPlat, iSelectedSprite, iSelectedItem, iSelectedEnemy, iSelectedEnemyTrigg, iLastEnemId;
        int iEditPlatDelay, iEditPlatLife, iEditPlatRadius, iEditSlideX, iEditSlideY, xDist, yDist;
        bool bAttachPlat, bBackDisable, bClickDisable, bModeSwitchDisable;
        bool bEditPlatVanish, bEditPlatDestroyable, bEditPlatOrbit, bEditPlatActive, bEditPlatDeactivate, bEditPlatLoop;
        float fEditSlip, fPlatSpeed, fEditTime, fLastScroll;
        Rectangle mousePos = new Rectangle(0, 0, 25, 25);
        Sprite spTemp;
        List<Sprite> platTexts = new List<Sprite>();
        List<Sprite> spriteTexts = new List<Sprite>();
        List<Sprite> enemyTexts = new List<Sprite>();
        List<Sprite> enemyTriggTexts = new List<Sprite>();
        List<string> lstEnemyTypes = new List<string>();
        /// <summary>
        /// Ground types in index order; index 0 holds the empty name.
        /// </summary>
        List<string> lstGroundTypes = new List<string>();

        /// <summary>
        /// Asks for a 1280x720 back buffer, the size every full-screen rectangle in Draw assumes.
        /// It registers bloom as a component, so base.Draw at the end of Draw lets it finish the
        /// frame that bloom.BeginDraw began.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            bloom = new BloomComponent(this);
            Components.Add(bloom);
        }

        protected override void Initialize()
        {
            // contInput must exist before base.Initialize, which in XNA goes on to call
            // LoadContent.
            contInput = new ContInput();
            base.Initialize();
        }

        /// <summary>
        /// Order matters here: menus, textures and fonts come first, the HUD before the characters,
        /// the bestiary and shop before the map, and LoadData last, once everything it touches
        /// exists.
        /// </summary>
        protected override void LoadContent()
        {
            // Creates the batch all of Draw shares. The loop after it appends 337 points to
            // Global.lstOrbits, the last equal to the first; for example, k = 84 gives angle π/2,
            // the point (0, 1).
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // unit circle for orbiting platforms and bullets: 336 steps, and 336 again (Platform wraps a reverse orbit to it)
            for (int k = 0; k <= 336; k++)
                Global.lstOrbits.Add(new Vector2((float)Math.Cos(k * MathHelper.TwoPi / 336), (float)Math.Sin(k * MathHelper.TwoPi / 336)));

            // sounds and menus
            SoundMan.LoadSounds(Content);
            // The Controls menu picks its toggle sprites from Global.bAutoWalljump and
            // bSensitiveWalljump here, before LoadData reads the saved values of those flags.
            LoadMenus();

            // textures
            t2Bullets = Content.Load<Texture2D>("bullets");
            t2BulletsUser = Content.Load<Texture2D>("bulletsUser");
            t2Collision = Content.Load<Texture2D>("collision");
            t2Items = Content.Load<Texture2D>("items");
            t2Lock = Content.Load<Texture2D>("lock");
            t2Money = Content.Load<Texture2D>("monIcon");
            t2SignBig = Content.Load<Texture2D>("signBig");
            t2DeadOverlay = Content.Load<Texture2D>("HUD//deadOverlay");
            t2WinOverlay = Content.Load<Texture2D>("HUD//winOverlay");
            t2Buy = Content.Load<Texture2D>("HUD//buy");
            t2Load = Content.Load<Texture2D>("HUD//load");
            t2LoadingSm = Content.Load<Texture2D>("HUD//loadingSm");
            t2Plats = Content.Load<Texture2D>("plats");
            t2Plats.Name = "plats"; // the level's invisible platforms (Platform.Draw); raw PNG loads leave Name unset
            t2Wat = Content.Load<Texture2D>("water");
            // t2Effects is static and AddEffect reads it, so no effect can be added before this
            // load.
            t2Effects = Content.Load<Texture2D>("effects");
            t2Info = Content.Load<Texture2D>("HUD//info");
            sol = Content.Load<Texture2D>("sol");
            solDes = Content.Load<Texture2D>("solDes");
            solSnow = Content.Load<Texture2D>("solSnow");
            solSpace = Content.Load<Texture2D>("solSpace");
            t2Wat.Name = "water"; sol.Name = "sol"; solDes.Name = "solDes"; solSnow.Name = "solSnow"; solSpace.Name = "solSpace"; // the editor's platforms: Save writes these names
            // Keys match the file names under Enemies.
            foreach (string s in new string[] { "enemy", "enemyPlace", "bunny", "emo", "flying", "punk", "theBadGuy", "theBadGuyV2", "theBadGuyV3" })
                t2Enemies.Add(s, Content.Load<Texture2D>("Enemies//" + s));
            // level-editor palettes (MapData/Sprites): platforms, sprites and items, enemies, the 3 enemy triggers, ground types
            LoadSprites("Plats");
            // The Plats palette arrives in spriteTexts, so it is moved into platTexts and the list
            // emptied before the Sprites palette loads into it.
            platTexts.AddRange(spriteTexts);
            spriteTexts.Clear();
            LoadSprites("Sprites");
            LoadEnemies("Sprites");
            // Three trigger icons, frames 0 to 2 of the enemyPlace sheet, one per enemy trigger.
            for (int k = 0; k < 3; k++)
                enemyTriggTexts.Add(new Sprite(t2Enemies["enemyPlace"], Vector2.Zero, 64, 64, k, 1, .003f));
            lstGroundTypes.AddRange(new string[] { "", "Grass", "Wood", "Metal" });

            // fonts
            font = Content.Load<SpriteFont>("font");
            fontBig = Content.Load<SpriteFont>("fontBig");
            fontHuge = Content.Load<SpriteFont>("fontHuge");
            fontSound = Content.Load<SpriteFont>("fontSound");
            fontUnlockHead = Content.Load<SpriteFont>("fontUnlockHead");
            fontUnlockBody = Content.Load<SpriteFont>("fontUnlockBody");

            // HUD (before the characters: their constructors set the ammo bars)
            Texture2D t2Hud = Content.Load<Texture2D>("HUD//hud");
            // Each HUD sprite sits at its own screen position; DrawLife adds the same (57, 15) to
            // all of them.
            spLifeBar = new Sprite(t2Hud, new Vector2(192, 32), 384, 64, 0, 0, .000001f);
            spLifeFill = new Sprite(t2Hud, new Vector2(192, 32), 384, 64, 0, 1, .000001f);
            spAmmoBack = new Sprite(t2Hud, new Vector2(16, 110), 32, 145, 14, 0, .000001f);
            spAmmoFill = new Sprite(t2Hud, new Vector2(16, 110), 32, 127, 15, 0, .000001f);
            spAmmoBar = new Sprite(t2Hud, new Vector2(16, 110), 64, 160, 2, 1, .000001f);
            spXpBar = new Sprite(t2Hud, new Vector2(257, 199), 128, 32, 0, 4, .000001f);
            spXpFill = new Sprite(t2Hud, new Vector2(257, 199), 128, 32, 0, 5, .000001f);
            spXpGlow = new Sprite(t2Hud, new Vector2(197, 199), 32, 32, 0, 6, .000001f);
            spXpName = new Sprite(t2Hud, new Vector2(150, 199), 64, 32, 3, 17, .000001f);
            spXpLev = new Sprite(t2Hud, new Vector2(350, 199), 64, 32, 6, 16, .000001f);
            spCharIcon = new Sprite(t2Hud, new Vector2(32, 32), 64, 64, 0, 6, .000001f);
            spCharacterElement = new Sprite(t2Hud, new Vector2(32, 96), 64, 32, 0, 8, .000001f);
            spLock = new Sprite(t2Hud, Vector2.Zero, 128, 128, 4, 5, .0000011f);
            spRock = new Sprite(t2Hud, Vector2.Zero, 64, 64, 10, 3, .0000011f);
            spPaper = new Sprite(t2Hud, Vector2.Zero, 64, 64, 11, 3, .0000011f);
            spScissors = new Sprite(t2Hud, Vector2.Zero, 64, 64, 12, 3, .0000011f);
            spNoElement = new Sprite(t2Hud, Vector2.Zero, 64, 64, 13, 3, .0000011f);
            Texture2D t2Bars = Content.Load<Texture2D>("HUD//bars");
            // The two selection bars start off screen: the style bar centred at y 848, below the
            // screen, and the character bar at -128, above it. DrawSelect's offsets of -220 and
            // 220 bring them to 628 and 92.
            spStyleBar = new Sprite(t2Bars, new Vector2(640, 848), 1280, 256, 0, 0, .000002f);
            spCharacterBar = new Sprite(t2Bars, new Vector2(640, -128), 1280, 256, 0, 1, .000002f);
            Texture2D t2Styles = Content.Load<Texture2D>("HUD//styles");
            // Style icon k sits at x 192 + 128k, so k = 7 lands at 1088, and at y 880 - 220 = 660
            // once the bar is out. The loop after this one turns Scrolling off for these and every
            // other HUD sprite, which any new HUD sprite needs too.
            for (int k = 0; k < 8; k++)
                lstStyles.Add(new Sprite(t2Styles, new Vector2(192 + k * 128, 880), 128, 128, k, 0, .0000016f));
            foreach (Sprite sp in lstStyles.Concat(new Sprite[] { spLifeBar, spLifeFill, spAmmoBack, spAmmoFill, spAmmoBar, spXpBar, spXpFill, spXpGlow, spXpName,
                spXpLev, spCharIcon, spCharacterElement, spLock, spRock, spPaper, spScissors, spNoElement, spStyleBar, spCharacterBar }))
                sp.Scrolling = false;

            // characters, in the order of their ids
            lstCharacters.Add(new CharacterChester(Content.Load<Texture2D>("Chara//Chester"), 0));
            // The list index, not the number passed, is what Global.iCharacter selects. This
            // character is at index 1 while passing 12; the rest pass their index.
            lstCharacters.Add(new Character(Content.Load<Texture2D>("Chara//Hidden"), 12));
            lstCharacters.Add(new CharacterBit(Content.Load<Texture2D>("Chara//Bit"), 2));
            lstCharacters.Add(new CharacterLcd(Content.Load<Texture2D>("Chara//Lcd"), 3));
            lstCharacters.Add(new CharacterBlock(Content.Load<Texture2D>("Chara//Block"), 4));
            lstCharacters.Add(new CharacterChegami(Content.Load<Texture2D>("Chara//Chegami"), 5));
            lstCharacters.Add(new CharacterChesty(Content.Load<Texture2D>("Chara//Chesty"), 6));
            lstCharacters.Add(new CharacterMime(Content.Load<Texture2D>("Chara//Mime"), 7));
            lstCharacters.Add(new CharacterTank(Content.Load<Texture2D>("Chara//Tank"), 8));
            lstCharacters.Add(new Character(Content.Load<Texture2D>("Chara//Gent"), 9));
            lstCharacters.Add(new CharacterShip(Content.Load<Texture2D>("Chara//Ship"), 10));
            lstCharacters.Add(new CharacterChogata(Content.Load<Texture2D>("Chara//Chogata"), 11));
            // Taken from Global.iCharacter as it stands before LoadData runs.
            charActive = lstCharacters[Global.iCharacter];

            // bestiary, shop, then the world map (it reads shop and fontBig)
            bst = new Bestiary(Content);
            shop = new Shop(Content);
            bIsTrialMode = Guide.IsTrialMode; //the map locks its LevelNumber -2 items in the trial
            mapMain = new Map("map1", Content);
            // Runs last because it writes into Global from the save and then reloads mapMain.
            LoadData(Content);
        }

        protected override void Update(GameTime gameTime)
        {
            iCounter++;
            // Re-read every frame from Guide.IsTrialMode, so it follows a change of license during
            // play.
            bIsTrialMode = Guide.IsTrialMode;

            // Runs in every state, so in MenuTrans, whose own branch also calls UpdateMenuTrans,
            // the fade counter advances twice a frame.
            if (Game1.bDrawTransition)
            {
                UpdateMenuTrans();
            }
            // Input is read after the transition step and before the state branch.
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
                    // In the trial, Back on the menu, level, loading or map screen opens the
                    // marketplace for Global.contPlayer. Any exception ShowMarketplace throws is
                    // swallowed so the frame carries on, and the state's own update still runs
                    // afterwards.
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
                    // No alert countdown while loading; a banner's remaining frames wait until the
                    // level runs.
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
            // Closes this frame's input after every handler has read it.
            contInput.UpdateDisable();
            base.Update(gameTime);
        }
        #region Draw
        protected override void Draw(GameTime gameTime)
        {
            // Bloom starts its pass before anything is queued, and base.Draw at the end lets the
            // component finish it.
            bloom.BeginDraw();
            // One sorted batch for the whole frame: sprites are drawn at End in layer-depth order,
            // so the order of the calls below does not decide what covers what.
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
                    // DrawAlert was queued before this Clear, but the batch only draws at End, so
                    // the banner survives it.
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
                    // Trial only: the buy panel at (395, 575) over the map.
                    if (Guide.IsTrialMode)
                    {
                        spriteBatch.Draw(t2Buy, new Vector2(395, 575), Color.White);
                    }
                    DrawMap();
                    break;
            }
            // The loading overlay is added in any state, including for the popups that set it.
            if (bLoading)
            {
                spriteBatch.Draw(t2Load, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, 910, 512), Color.White);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Every HUD piece is drawn with the same (57, 15) offset added to its own location. Only
        /// the ammo fill takes its tint from the active character's AmmoFill.
        /// </summary>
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

        /// <summary>
        /// Both animates and draws the two selection bars, so their timing follows the number of
        /// DrawLevel calls. A switch sets a counter to 100; the bar slides 10 pixels a frame to its
        /// limit (22 frames to reach 220), holds until the counter runs out, then slides back,
        /// still drawn until its offset is 0 again.
        /// </summary>
        private void DrawSelect()
        {
            bool bShowStyleBar = false;
            if (iStyleCounter > 0)
            {
                bShowStyleBar = true;
                if (v2StyleBarOffset.Y > -220)
                {
                    v2StyleBarOffset.Y -= 10;
                }
                iStyleCounter--;
            }
            else if (v2StyleBarOffset.Y < 0)
            {
                v2StyleBarOffset.Y += 10;
                bShowStyleBar = true;
            }

            bool bShowCharacterBar = false;
            if (iCharacterCounter > 0)
            {
                bShowCharacterBar = true;
                if (v2CharacterBarOffset.Y < 220)
                {
                    v2CharacterBarOffset.Y += 10;
                }
                iCharacterCounter--;
            }
            else if (v2CharacterBarOffset.Y > 0)
            {
                v2CharacterBarOffset.Y -= 10;
                bShowCharacterBar = true;
            }

            if (bShowStyleBar)
            {
                // Only the current style gets its description line and the 0.0000012 layer. The
                // other styles keep 0.0000016 and a dark slate gray tint.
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
                        // The text sits at (285, 724) plus the offset, so at y 504 with the bar
                        // fully out.
                        spriteBatch.DrawString(font, s, new Vector2(285, 724) + v2StyleBarOffset, Color.Black);
                        co = Color.White;
                        lstStyles[k].Layer = .0000012F;
                    }
                    else
                    {
                        co = Color.DarkSlateGray;
                        lstStyles[k].Layer = .0000016F;
                    }
                    // Precedence: the level's override style is drawn red, an unlocked style in
                    // its tint, and any other style gets the lock sprite moved onto it with the
                    // icon blacked out.
                    if (Global.iStyleOverride == k)
                    {
                        lstStyles[k].Draw(spriteBatch, Color.Red, v2StyleBarOffset);
                    }
                    else if (Global.lstActiveStyles.Contains(k))
                        lstStyles[k].Draw(spriteBatch, co, v2StyleBarOffset);
                    else
                    {
                        spLock.Location = lstStyles[k].Location;
                        spLock.Draw(spriteBatch, Color.White, v2StyleBarOffset);
                        lstStyles[k].Draw(spriteBatch, Color.Black, v2StyleBarOffset);
                    }
                }
            }
            if (bShowCharacterBar)
            {
                int i = Global.iCharacter;
                int j = 0;
                spCharacterBar.Draw(spriteBatch, Color.White, new Vector2(0, v2CharacterBarOffset.Y));
                // j counts list positions to compare with Global.iCharacter, the same list index
                // that UpdateLevel passes to SwitchCharacter.
                foreach (Character c1 in lstCharacters)
                {
                    bool bShowElement = true;
                    // The current character shows in white, other unlocked ones in gray, and
                    // locked ones in black without an element icon.
                    if (j == i)

                        c1.SelectPrev.Draw(spriteBatch, Color.White, v2CharacterBarOffset);
                    else if (!c1.Locked)
                        c1.SelectPrev.Draw(spriteBatch, Color.Gray, v2CharacterBarOffset);
                    else
                    {
                        bShowElement = false;
                        c1.SelectPrev.Draw(spriteBatch, Color.Black, v2CharacterBarOffset);
                    }

                    if (bShowElement)
                    {
                        // The element icon sits 22 right and 45 below the preview. ElementType 1,
                        // 2 and 3 pick rock, paper and scissors; any other value gets the
                        // no-element icon.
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
                            spNoElement.Location = c1.SelectPrev.Location;
                            spNoElement.Draw(spriteBatch, Color.White, v2CharacterBarOffset + v);
                        }
                    }
                    j++;
                }
            }
        }
        #endregion

        // screens

        // title screens and menus
        Dictionary<string, Menu> dictMenus = new Dictionary<string, Menu>();
        /// <summary>
        /// A menu's position in this array is its column in menu//menu, used for its title sprite
        /// and by MenuSprite for its options.
        /// </summary>
        string[] strMenus = new string[] { "Options", "Difficulty", "Sound", "Controls", "Pause" };
        Texture2D t2Intro, t2Title, t2Menu;
        int iIntroCounter;

        // the menus Menu.Update drives, by strActiveMenu. menu//menu: options 512x64 (a column for each menu), titles 512x128 (row 5),
        // main title 1024x128 (row 6), red circle 64x64 (row 14), descriptions 1024x64 (row 15)
        private void LoadMenus()
        {
            t2Intro = Content.Load<Texture2D>("menu//intro");
            t2Title = Content.Load<Texture2D>("menu//title");
            t2Menu = Content.Load<Texture2D>("menu//menu");
            Texture2D t2MenuBg = Content.Load<Texture2D>("menu//menuBg");
            // Builds the five menus, each with the shared background, its column-k title, the main
            // title and the red circle sprite.
            for (int k = 0; k < strMenus.Length; k++)
            {
                // strTitle and strPrev are the two names Menu gets besides its sprites. By default
                // they are the menu's own name and Options; Options uses LevelSelect instead,
                // Pause uses ResumeLevel, and Difficulty and Sound take DifficultySelect and
                // SoundTest as titles.
                string s = strMenus[k], strTitle = s, strPrev = "Options";
                if (s == "Options") strPrev = "LevelSelect";
                else if (s == "Difficulty") strTitle = "DifficultySelect";
                else if (s == "Sound") strTitle = "SoundTest";
                else if (s == "Pause") strPrev = "ResumeLevel";
                Sprite[] sps = new Sprite[] { new Sprite(t2MenuBg, new Vector2(640, 360), 908, 512, 0, 0, .0009f), new Sprite(t2Menu, new Vector2(640, 150), 512, 128, k, 5, .0001f),
                    new Sprite(t2Menu, new Vector2(640, 60), 1024, 128, 0, 6, .0001f), new Sprite(t2Menu, Vector2.Zero, 64, 64, 0, 14, .00009f) };
                foreach (Sprite sp in sps)
                    sp.Scrolling = false;
                // Only the Pause menu gets Gray; the rest get SlateGray.
                dictMenus.Add(s, new Menu(sps[0], strTitle, strPrev, s == "Pause" ? Color.Gray : Color.SlateGray, sps[1], sps[2], sps[3]));
            }
            // Options are placed in the order added, since MenuSprite puts each one 80 pixels
            // under the last: LevelSelect at y 280, and Controls, the fourth, at 520.
            dictMenus["Options"].AddOption("LevelSelect", MenuSprite("Options", 0), "LevelSelect");
            dictMenus["Options"].AddOption("DifficultySelect", MenuSprite("Options", 1), "DifficultySelect");
            dictMenus["Options"].AddOption("SoundTest", MenuSprite("Options", 2), "SoundTest");
            dictMenus["Options"].AddOption("Controls", MenuSprite("Options", 3), "Controls");
            dictMenus["Difficulty"].AddOption("Easy", MenuSprite("Difficulty", 0), "Options");
            dictMenus["Difficulty"].AddOption("Normal", MenuSprite("Difficulty", 1), "Options");
            dictMenus["Difficulty"].AddOption("Hard", MenuSprite("Difficulty", 2), "Options");
            Sprite spDesc = new Sprite(t2Menu, new Vector2(640, 620), 1024, 64, 0, 15, .0001f);
            spDesc.Scrolling = false;
            // The fourth Difficulty option, at y 520, also carries the description strip (row 15,
            // at y 620) and the extra arguments 0 and true.
            dictMenus["Difficulty"].AddOption("D", MenuSprite("Difficulty", 3), "Options", spDesc, 0, true);
            dictMenus["Sound"].AddOption("SoundLevel", MenuSprite("Sound", 0), "SoundTest");
            dictMenus["Sound"].AddOption("MusicLevel", MenuSprite("Sound", 1), "SoundTest");
            dictMenus["Sound"].AddOption("PlaySound", MenuSprite("Sound", 2), "SoundTest");
            dictMenus["Sound"].AddOption("Back", MenuSprite("Sound", 3), "Options");
            // The two Controls toggles pick rows 8 or 9 and 6 or 7 by the flags' current values.
            dictMenus["Controls"].AddOption("ToggleAuto", MenuSprite("Controls", Global.bAutoWalljump ? 8 : 9), "ToggleAuto");
            dictMenus["Controls"].AddOption("ToggleSensitive", MenuSprite("Controls", Global.bSensitiveWalljump ? 6 : 7), "ToggleSensitive");
            dictMenus["Controls"].AddOption("Back", MenuSprite("Controls", 0), "Options");
            dictMenus["Pause"].AddOption("ResumeLevel", MenuSprite("Pause", 0), "ResumeLevel");
            dictMenus["Pause"].AddOption("LastCheckpoint", MenuSprite("Pause", 1), "LastCheckpoint");
            dictMenus["Pause"].AddOption("LevelSelect", MenuSprite("Pause", 2), "LevelSelect");
        }

        // the sprite of a menu's next option: row iRow of the menu's column of menu//menu, under the options before it
        private Sprite MenuSprite(string strMenu, int iRow)
        {
            // The menu must already be in dictMenus. Options.Count before the add sets y, so with
            // two options present the new one goes to 280 + 2 * 80 = 440.
            Sprite sp = new Sprite(t2Menu, new Vector2(640, 280 + dictMenus[strMenu].Options.Count * 80), 512, 64, Array.IndexOf(strMenus, strMenu), iRow, .0001f);
            sp.Scrolling = false;
            return sp;
        }

        /// <summary>
        /// Leaves the intro after 180 updates (three seconds at XNA's default 60 updates a second),
        /// or at once on A or Start.
        /// </summary>
        private void UpdateIntro()
        {
            iIntroCounter++;
            if (iIntroCounter > 180 || contInput.Press("A", false) || contInput.Press("Start", false))
                currentState = GameState.PressStart;
        }

        private void DrawIntro()
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Draw(t2Intro, new Rectangle(0, 0, 1280, 720), Color.White);
        }

        /// <summary>
        /// While the quit prompt is open, only A (exit the game) and B (close it) count. Back opens
        /// the prompt and sets bLoading; Start begins the menu music and opens the Options menu.
        /// </summary>
        private void UpdatePressStart()
        {
            if (strPopup.Equals("quitGame"))
            {
                if (contInput.Press("A", false))
                    Exit();
                else if (contInput.Press("B", false))
                {
                    SoundMan.PlaySound(Global.SFX, "sound_pauseOff");
                    strPopup = "";
                }
            }
            else if (contInput.Press("Back", false))
            {
                SoundMan.PlaySound(Global.SFX, "sound_pauseOn");
                strPopup = "quitGame";
                bLoading = true;
            }
            else if (contInput.Press("Start", false))
            {
                SoundMan.PlaySound(Global.Music, "song_chestersPad");
                SoundMan.PlaySound(Global.SFX, "sound_pauseOn");
                currentState = GameState.Menu;
                strActiveMenu = "Options";
            }
        }

        private void DrawPressStart()
        {
            spriteBatch.Draw(t2Title, new Rectangle(0, 0, 1280, 720), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, .0009f);
            // PRESS START shows for 40 frames of every 60 and hides while a popup is open.
            if (strPopup.Equals("") && iCounter % 60 < 40)
                spriteBatch.DrawString(fontBig, "PRESS START", new Vector2(540, 560), Color.Black);
        }

        private void UpdateMenu()
        {
            dictMenus[strActiveMenu].Update(contInput);
        }

        private void DrawMenu()
        {
            dictMenus[strActiveMenu].Draw(spriteBatch);
        }

        // transition: a fade out and back in; the next map loads at its middle, then the game returns to returnState
        int iTransCounter;
        /// <summary>
        /// Loaded on first use by DrawMenuTrans rather than in LoadContent.
        /// </summary>
        Texture2D t2Trans;

        /// <summary>
        /// Counts frames from 1. At 30, the darkest point, a queued next map loads and the queue
        /// empties; at 60 the counter resets, the fade ends and currentState becomes returnState.
        /// With no map queued, frame 30 passes with nothing to do.
        /// </summary>
        private void UpdateMenuTrans()
        {
            iTransCounter++;
            if (iTransCounter == 30 && !mapMain.strNextMap.Equals(""))
            {
                mapMain.Load(mapMain.strNextMap, Content);
                mapMain.strNextMap = "";
            }
            else if (iTransCounter >= 60)
            {
                iTransCounter = 0;
                bDrawTransition = false;
                currentState = returnState;
            }
        }

        private void DrawMenuTrans()
        {
            if (t2Trans == null)
                t2Trans = Content.Load<Texture2D>("HUD//trans");
            // The fade is 0 at frames 0 and 60 and 1 at frame 30; frame 15 gives 1 - 15/30 = 0.5
            // of black.
            float fFade = 1f - Math.Abs(iTransCounter - 30) / 30f;
            spriteBatch.Draw(t2Trans, new Rectangle(0, 0, 1280, 720), null, Color.Black * fFade, 0f, Vector2.Zero, SpriteEffects.None, 0.0000000001f);
        }

        // alerts: a banner shown while iDrawAlertCounter counts down
        Texture2D t2Alert;

        /// <summary>
        /// Counts the alert down by one per update to 0. The map, menu and level call it; the
        /// loading screen does not.
        /// </summary>
        private void UpdateAlert()
        {
            if (iDrawAlertCounter > 0)
                iDrawAlertCounter--;
        }

        /// <summary>
        /// Nothing shows once the counter reaches 0. A type without a case still draws the banner,
        /// with empty text.
        /// </summary>
        private void DrawAlert(SpriteBatch spriteBatch)
        {
            if (iDrawAlertCounter <= 0)
                return;
            string strAlert = "";
            switch (iDrawAlertType)
            {
                case (int)DRAW_ALERT.SHIP: strAlert = "You found this level's SHIP!"; break;
                case (int)DRAW_ALERT.CHECKPOINT: strAlert = "Checkpoint!"; break;
                case (int)DRAW_ALERT.SPORK_POPCORN: strAlert = "You found this level's POPCORN SPORK!"; break;
                case (int)DRAW_ALERT.SPORK_FROSGINT: strAlert = "You found this level's FROSTING!"; break;
                case (int)DRAW_ALERT.AMMO: strAlert = "Ammo refilled!"; break;
                // iDrawAlertParam is the bestiary entry for this type and the next; type 8 reads
                // it from page 0.
                case (int)DRAW_ALERT.ENEMY: strAlert = "Bestiary: " + bst.getEntryName((int)BESTIARY_PAGE.ENEMIES, iDrawAlertParam) + " added!"; break;
                case (int)DRAW_ALERT.BESTIARY: strAlert = "Bestiary: " + bst.getEntryName((int)BESTIARY_PAGE.ITEMS, iDrawAlertParam) + " added!"; break;
                case 8: strAlert = "New character: " + bst.getEntryName(0, iDrawAlertParam) + "!"; break;
                case (int)Global.MessBox.DeniedExpert: strAlert = "Every level beaten on a difficulty! New unlocks wait in the Stamp Shop."; break;
                // The level shown is charActive's at drawing time, not when the alert was raised.
                case 10: strAlert = "LEVEL UP! " + charActive.CurrentLevel; break;
                case 11: strAlert = "SPECIAL ATTACK! Specials cost ammo."; break;
            }
            if (t2Alert == null)
                t2Alert = Content.Load<Texture2D>("HUD//alert");
            spriteBatch.Draw(t2Alert, new Vector2(256, 96), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0000001f);
            spriteBatch.DrawString(fontUnlockBody, strAlert, new Vector2(288, 128), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.00000001f);
        }

        // the world map: its popups take the input while open; on the map X opens the shop, Y the bestiary, B asks to quit
        private void UpdateMap(GameTime gameTime, ContentManager content)
        {
            // Precedence from the top: an open popup takes all input; then a moving map (fade
            // running or CharTarget set) updates without X, Y or B being read; then the X, Y and B
            // popups; then an unviewed comic under the selection; else the map itself.
            if (strPopup.Equals("shop"))
                shop.Update(contInput);
            else if (strPopup.Equals("bestiary"))
                bst.Update(contInput);
            else if (!strPopup.Equals(""))
                UpdateMapPopup(content);
            else if (bDrawTransition || mapMain.CharTarget != Vector2.Zero)
                mapMain.Update(contInput, content);
            else if (contInput.Press("X", false))
            {
                strPopup = "shop";
                shop.Load(content);
            }
            else if (contInput.Press("Y", false))
            {
                strPopup = "bestiary";
                bst.Load(content);
            }
            else if (contInput.Press("B", false))
            {
                strPopup = "quitMap";
                bLoading = true;
            }
            else if (mapMain.Selection.Comic != 0 && !Global.lstViewedComics.Contains(mapMain.Selection.Comic))
            {
                //a comic is offered once, the first time the character stands on its item
                Global.lstViewedComics.Add(mapMain.Selection.Comic);
                // A Comic of 0 means the selection has none. The comic's number is kept in
                // iDisplayCredits for the comic popup.
                iDisplayCredits = mapMain.Selection.Comic;
                strPopup = "newComic";
            }
            else
                mapMain.Update(contInput, content);
        }

        // pages through or leaves the popups DrawPopup draws over the map
        private void UpdateMapPopup(ContentManager content)
        {
            // spaceExplain pages need a number after the 12 letters of spaceExplain. On A,
            // spaceExplain2 becomes spaceExplain3 and spaceExplain5 closes; a bare name would make
            // int.Parse throw.
            if (strPopup.StartsWith("spaceExplain"))
            {
                if (contInput.Press("A", false))
                    strPopup = strPopup.Equals("spaceExplain5") ? "" : "spaceExplain" + (int.Parse(strPopup.Substring(12)) + 1);
            }
            else if (strPopup.StartsWith("unlockStyle"))
            {
                // The first A appends p2 for the second page. The next A shows the styles
                // explanation once per save (bStylesExplained), and otherwise closes.
                if (contInput.Press("A", false))
                {
                    if (!strPopup.EndsWith("p2"))
                        strPopup += "p2";
                    else if (!Global.bStylesExplained)
                    {
                        strPopup = "styles";
                        Global.bStylesExplained = true;
                    }
                    else
                        strPopup = "";
                }
            }
            else if (strPopup.Equals("newComic"))
            {
                // A opens the comic itself under the loading overlay. B dismisses it, and it still
                // counts as viewed.
                if (contInput.Press("A", false))
                {
                    strPopup = "comic";
                    bLoading = true;
                }
                else if (contInput.Press("B", false))
                    strPopup = "";
            }
            else if (strPopup.Equals("credits"))
            {
                if (contInput.PressDir("Right", false))
                    iDisplayCredits = 1;
                else if (contInput.PressDir("Left", false))
                    iDisplayCredits = 0;
                else if (contInput.Press("A", false) || contInput.Press("B", false))
                    strPopup = "";
            }
            else if (strPopup.Equals("buyChar"))
            {
                // X goes straight to the shop from the buy-character prompt.
                if (contInput.Press("X", false))
                {
                    strPopup = "shop";
                    shop.Load(content);
                }
                else if (contInput.Press("A", false) || contInput.Press("B", false))
                    strPopup = "";
            }
            else if (strPopup.Equals("quitMap"))
            {
                // A leaves the map for the title screen; nothing is saved here.
                if (contInput.Press("A", false))
                {
                    strPopup = "";
                    currentState = GameState.PressStart;
                }
                else if (contInput.Press("B", false))
                    strPopup = "";
            }
            else if (contInput.Press("A", false) || contInput.Press("B", false)) //styles, comic
                strPopup = "";
        }

        private void DrawMap()
        {
            mapMain.Draw(spriteBatch);
        }

        // one stage of Load a frame, then the level starts where ResetLevel puts the character
        private void UpdateLevelLoad(GameTime gameTime)
        {
            // Load runs one stage per frame; DrawLevelLoad shows the progress in the meantime.
            Load(levelName, gameTime);
            if (bLevelLoaded)
            {
                // Clearing both values readies the next load. Global.strLevelName is set before
                // ResetLevel because ResetLevel looks up the level's checkpoint by that name.
                bLevelLoaded = false;
                iLoadStage = 0;
                Global.strLevelName = levelName;
                currentState = GameState.Level;
                ResetLevel();
            }
            else if (iLoadStageCompleted == iLoadStage)
                iLoadStage++;
        }

        private void DrawLevelLoad(GameTime gameTime)
        {
            // Stage bar: 64 pixels of loadingSm per completed stage, so three stages show 192
            // pixels, taken from the same width of the source.
            spriteBatch.Draw(t2Load, new Rectangle(0, 0, 1280, 720), new Rectangle(0, 0, 910, 512), Color.White);
            spriteBatch.Draw(t2LoadingSm, new Rectangle(384, 560, 64 * iLoadStageCompleted, 128), new Rectangle(0, 0, 64 * iLoadStageCompleted, 128), Color.White);
            spriteBatch.DrawString(fontBig, Global.strLoadText, new Vector2(400, 480), Color.Black);
        }

        bool bEditKey, bModeKey; // F1, \ held last frame
        private void UpdateLevel(GameTime gameTime)
        {
            // Start pauses only while the character is neither dead nor winning. The level offset
            // is parked in levelTempOffset and zeroed while the Pause menu shows, and the frame
            // ends here.
            if (contInput.Press("Start", false) && !charActive.Dead && !charActive.Winning)
            {
                Global.bPause = true;
                Global.levelTempOffset = Global.levelOffset;
                Global.levelOffset = Vector2.Zero;
                currentState = GameState.Menu;
                strActiveMenu = "Pause";
                SoundMan.PlaySound(Global.SFX, "sound_pauseOn");
                return;
            }

            // a queued info panel holds the level until A dismisses it
            if (lstDrawInfo.Count > 0)
            {
                // A dismisses the front panel. The level stays frozen, apart from Start, until the
                // queue is empty.
                if (contInput.Press("A", false))
                    lstDrawInfo.RemoveAt(0);
                return;
            }

            // the bumpers cycle the level's styles, the triggers the unlocked characters
            if ((contInput.Press("LeftShoulder", false) || contInput.Press("RightShoulder", false)) && !charActive.Dead && !charActive.Winning)
            {
                // Cycles through the styles 0 to 7 that are unlocked or are the override. With {0,
                // 2, 5} and style 0, Left gives index (0 - 1 + 3) % 3 = 2, which is style 5; a
                // current style missing from the list counts as index -1, so Right then gives the
                // first.
                List<int> lstStyleIds = Enumerable.Range(0, 8).Where(k => Global.lstActiveStyles.Contains(k) || k == Global.iStyleOverride).ToList();
                int d = contInput.Press("LeftShoulder", false) ? -1 : 1;
                SwitchStyle(lstStyleIds[(lstStyleIds.IndexOf(Global.iStyle) + d + lstStyleIds.Count) % lstStyleIds.Count]);
                iStyleCounter = 100;
            }
            else if ((contInput.Press("LeftTrigger", false) || contInput.Press("RightTrigger", false)) && !charActive.Dead && !charActive.Winning)
            {
                int d = contInput.Press("LeftTrigger", false) ? -1 : 1, i = Global.iCharacter;
                // Steps in the chosen direction, wrapping around, until it reaches an unlocked
                // character: from index 11 going right, (11 + 1 + 12) % 12 = 0.
                do i = (i + d + lstCharacters.Count) % lstCharacters.Count; while (lstCharacters[i].Locked);
                SwitchCharacter(i, Global.iCharacter);
                iCharacterCounter = 100;
            }

            // Platforms update with !bEdit, so they get false while the editor is on.
            lstActivePlats.Clear();
            for (int i = 0; i < platforms.Count; i++)
                platforms[i].Update(gameTime, !bEdit);

            // Start after dying restarts the level, after winning goes back to the map
            if (charActive.Update(gameTime, contInput))
            {
                // A win plays the victory song, stops the ambience, sets bloom preset 6, returns
                // to the map with the offset zeroed and saves progress.
                if (charActive.Winning)
                {
                    SoundMan.PlaySound(Global.Music, "song_rites");
                    SoundMan.StopSound(strAmb);
                    bloom.Settings = BloomSettings.PresetSettings[6];
                    currentState = GameState.Map;
                    Global.levelOffset = Vector2.Zero;
                    SaveData();
                }
                else
                    ResetLevel();
                // Returning skips the rest of the level update for this frame, after a win or a
                // reset alike.
                return;
            }

            // F1 turns the editor on (mode 1, platforms; its scroll starts at the level's) and off; then the editor and the enemies (lstActiveEnemies)
            if (Keyboard.GetState().IsKeyDown(Keys.F1) && !bEditKey)
            {
                // F1 is edge-detected against bEditKey, so holding it toggles only once. Entering
                // or leaving the editor copies the level offset into the editor scroll, with Y
                // negated.
                bEdit = !bEdit;
                iEdit = bEdit ? 1 : 0;
                scrollX = (int)Global.levelOffset.X;
                scrollY = -(int)Global.levelOffset.Y;
            }
            bEditKey = Keyboard.GetState().IsKeyDown(Keys.F1);
            // \ turns each mode bought in the shop (rave, collision detection, deity) on and off
            if (Keyboard.GetState().IsKeyDown(Keys.OemPipe) && !bModeKey)
            {
                // Each mode flips only if its shop unlock is owned; a mode that is not unlocked is
                // forced off.
                Sprite.bRave = Global.bRaveUnlocked && !Sprite.bRave;
                Sprite.bCollisionMode = Global.bCollisionUnlocked && !Sprite.bCollisionMode;
                Character.bDeity = Global.bDeityUnlocked && !Character.bDeity;
            }
            bModeKey = Keyboard.GetState().IsKeyDown(Keys.OemPipe);
            // MouseBuffer runs only in edit mode, but UpdateEdit is called every level frame with
            // the keyboard, pad and mouse state.
            if (bEdit)
                Edits.MouseBuffer(charActive);
            UpdateEdit(Keyboard.GetState(), contInput.GamepadState, Mouse.GetState(), gameTime);
            iActiveEnemies = lstActiveEnemies.Count;

            // The three bullet lists update in turn. Removing at i and then decrementing stops the
            // loop from skipping the bullet that moves into slot i.
            foreach (List<Bullet> lst in new List<Bullet>[] { bulletsUser, bulletsUserSpecial, bulletsEnemy })
                for (int i = 0; i < lst.Count; i++)
                {
                    lst[i].Update(charActive, contInput, !bEdit);
                    if (!lst[i].Image.Active)
                        lst.RemoveAt(i--);
                }
            // Items and triggers are never removed here; ResetLevel drops items marked Drop.
            for (int i = 0; i < items.Count; i++)
                items[i].Update(charActive);
            for (int i = 0; i < enemyTriggers.Count; i++)
                enemyTriggers[i].Update(charActive, gameTime);
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].Update();
                if (sprites[i].Delete)
                    sprites.RemoveAt(i--);
            }

            // each cloud gets its own copy of the sheets: a sprite that dies at its end clears them
            if (iCounter % 300 == 0)
                lstClouds.Add(new Cloud(new Dictionary<int, Texture2D>(t2Clouds), Global.iStyle).Image);
            for (int i = 0; i < lstClouds.Count; i++)
            {
                lstClouds[i].Update();
                if (lstClouds[i].Delete)
                    lstClouds.RemoveAt(i--);
            }
            // Effects are updated in place with nulls skipped, so the list keeps all its slots.
            foreach (Sprite sp in lstEffects)
                if (sp != null)
                    sp.Update();
            v2Shake *= 0.9f;
        }

        private void DrawLevel(GameTime gameTime)
        {
            // the screen shake moves the level, not the character and the HUD
            Vector2 v2ShakeOffset = new Vector2(Global.random.Next((int)v2Shake.X + 1), Global.random.Next((int)v2Shake.Y + 1)) - v2Shake / 2;
            // Each axis offset is Random.Next(strength + 1) - strength / 2, so a strength of 10
            // gives -5 to 5. It is taken back out after the bullets, before the palette item is
            // drawn.
            Global.levelOffset += v2ShakeOffset;
            spBg.Draw(spriteBatch, Color.White);
            spFilter.Draw(spriteBatch, Color.White);
            foreach (Sprite sp in lstClouds.Concat(sprites).Concat(lstEffects))
                if (sp != null)
                    sp.Draw(spriteBatch, Color.White);
            for (int i = 0; i < platforms.Count; i++)
                platforms[i].Draw(spriteBatch, bEdit && i == iSelectedPlat, iEdit);
            foreach (Enemy enemy in enemies)
                enemy.Draw(spriteBatch, Color.White);
            foreach (Item item in items)
                item.Draw(spriteBatch, Color.White);
            // Enemy triggers show only while editing.
            if (bEdit)
                foreach (EnemyTrigger trigger in enemyTriggers)
                    trigger.Draw(spriteBatch, Color.White);
            foreach (Bullet bullet in bulletsUser.Concat(bulletsUserSpecial).Concat(bulletsEnemy))
                bullet.Draw(spriteBatch);
            Global.levelOffset -= v2ShakeOffset;
            // the palette item a click places, where UpdateEdit puts it (modes 2 to 4)
            if (bEdit && iEdit >= 2 && iEdit <= 4)
                new List<Sprite>[] { spriteTexts, enemyTexts, enemyTriggTexts }[iEdit - 2][iEditSelect].Draw(spriteBatch, Color.White);

            charActive.Draw(spriteBatch);
            DrawLife(spriteBatch);
            DrawSelect();
            // The front panel's cell in t2Info: panel 5 is column 5 % 4 = 1 and row 5 / 4 = 1, so
            // source (640, 360).
            if (lstDrawInfo.Count > 0)
                spriteBatch.Draw(t2Info, new Vector2(320, 180), new Rectangle(lstDrawInfo[0] % 4 * 640, lstDrawInfo[0] / 4 * 360, 640, 360), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.00000005f);
        }

        // effects, info panels, level reset, styles and saving
        // effects.png: 64x64 cells; row n plays the effect code n < 34 ({frames, delay} below: hits, dust, bounces, beams, puffs,
        // smoke, flashes, debris, element hits, deaths, teleports, pickups), rows 34/35 the digits of the damage (100 + damage)
        // and exp (110 + exp) numbers, rows 36-39 the auras of elements 0-3 ((level + 1) * 100 + element, enemies 500 + element)
        static Texture2D t2Effects;
        /// <summary>
        /// Row n is {frame count, frame delay} for effect code n. Codes 18 and 19 hold {0, 0}, so
        /// AddEffect adds nothing for them.
        /// </summary>
        static int[,] iEffects = { { 4, 3 }, { 4, 3 }, { 4, 3 }, { 6, 4 }, { 4, 4 }, { 4, 4 }, { 3, 3 }, { 3, 3 }, { 3, 3 }, { 3, 3 },
            { 4, 2 }, { 4, 2 }, { 6, 4 }, { 3, 2 }, { 5, 4 }, { 6, 4 }, { 6, 5 }, { 6, 5 }, { 0, 0 }, { 0, 0 },
            { 3, 2 }, { 6, 4 }, { 5, 4 }, { 5, 4 }, { 6, 4 }, { 6, 4 }, { 6, 4 }, { 6, 3 }, { 6, 3 }, { 6, 4 },
            { 6, 4 }, { 5, 4 }, { 5, 4 }, { 5, 4 } };

        // a short animated sprite at a level position, in the ring of 200 effects
        public static void AddEffect(int iType, Vector2 v2Location)
        {
            Sprite sp;
            // Code 200 and up is an aura: row 36 + code % 100 and scale 0.5 + code / 100 * 0.25
            // with integer division. So 301 uses row 37 at 1.25, and an enemy's 502 uses row 38 at
            // 1.75.
            if (iType >= 200)
            {
                sp = new Sprite(t2Effects, v2Location, 64, 64, 0, 36 + iType % 100, .0024f);
                sp.FrameLast = 5;
                sp.FrameDelay = 4;
                sp.Scale = .5f + iType / 100 * .25f;
            }
            else if (iType >= 100)
            {
                // Codes 100 to 199 are a number that floats up one pixel a frame: 107 is column 7
                // of the damage row 34, and 113 is column 3 of the exp row 35. Values above 9
                // clamp to column 9, as 125 does.
                sp = new Sprite(t2Effects, v2Location, 64, 64, Math.Min(iType - (iType < 110 ? 100 : 110), 9), iType < 110 ? 34 : 35, .0024f);
                sp.FrameDelay = 40;
                sp.Speed = new Vector2(0, -1);
            }
            else if (iType < iEffects.GetLength(0) && iEffects[iType, 0] > 0)
            {
                // A table code plays its frames once: code 3 has 6 frames, so FrameLast is 5, with
                // a delay of 4.
                sp = new Sprite(t2Effects, v2Location, 64, 64, 0, iType, .0024f);
                sp.FrameLast = iEffects[iType, 0] - 1;
                sp.FrameDelay = iEffects[iType, 1];
            }
            else
                return;
            // Every effect dies at its end and is handed to AddSprite.
            sp.DieAtEnd = true;
            AddSprite(sp);
        }

        // tutorial panels (HUD//info: 640x360 cells, panel n at column n % 4, row n / 4), shown in turn over the level
        static List<int> lstDrawInfo = new List<int>();
        Texture2D t2Info;

        /// <summary>
        /// Queues panel iInfo; adding the same panel twice shows it twice.
        /// </summary>
        public static void AddDrawInfo(int iInfo)
        {
            lstDrawInfo.Add(iInfo);
        }

        // back to the level's checkpoint (or its start) with full life, and the level as it was loaded
        public static void ResetLevel()
        {
            Global.bPause = false; // a pause left through LevelSelect ends here
            // Every character resets, not only the active one, before the active character's ammo,
            // life and exp bars are refreshed.
            foreach (Character ch in lstCharacters)
                ch.Reset();
            charActive.UpdateAmmo();
            charActive.UpdateLifebar();
            charActive.UpdateExp(0);
            scrollX = 0;
            scrollY = 0;
            // A saved checkpoint for the level wins over the level's start. The lookup uses
            // Global.strLevelName, which UpdateLevelLoad sets.
            if (Global.dictCheckpoints.ContainsKey(Global.strLevelName))
                Global.levelOffset = Global.dictCheckpoints[Global.strLevelName];
            else
                Global.levelOffset = v2LevelStart;

            foreach (Platform plat in platforms)
            {
                plat.ResetLoc();
                plat.ResetPlat();
            }
            // Only enemies marked Save survive a reset, and each is then reset. Items marked Drop
            // are removed, and the rest have Pickup cleared.
            enemies.RemoveAll(enemy => !enemy.Save);
            foreach (Enemy enemy in enemies)
                enemy.Reset();
            items.RemoveAll(item => item.Drop);
            foreach (Item item in items)
                item.Pickup = false;
            // Bullets are cleared; sprites, clouds and effects are left as they are.
            bulletsUser.Clear();
            bulletsEnemy.Clear();
            bulletsUserSpecial.Clear();

            // Restarts the level's song and ambience by name.
            SoundMan.PlaySound(Global.Music, strSong);
            SoundMan.PlaySound(Global.SFX, strAmb);
        }

        // the style's gameplay modifiers (as DrawSelect describes them) from the neutral values, with the shop's Cheap Specials! and Drop Rate++ kept
        public static void UpdateStyle(int iStyle)
        {
            // Integer division: PLAIN with Cheap Specials gives 3 / 2 = 1, and any other style 4 /
            // 2 = 2.
            Global.iStyleSpecialCost = (iStyle == 0 ? 3 : 4) / (Global.bCheapSpecials ? 2 : 1);   // PLAIN
            Global.fStyleFiringRate = iStyle == 1 ? 1.5f : 1f;                                     // SKETCH
            Global.fStyleEnemySpeed = iStyle == 2 ? .75f : iStyle == 7 ? 1.2f : 1f;                // BIT, END
            Global.fStylePlatSpeed = iStyle == 3 ? .8f : 1f;                                       // LCD
            Global.fStyleFallSpeed = iStyle == 4 ? .85f : 1f;                                      // BLOCK
            // BLUEPRINT with Drop Rate++ gives 0.9 * 0.7 = 0.63.
            Global.fStyleDropRate = (iStyle == 5 ? .9f : 1f) * (Global.bDropRatePlus ? .70f : 1f); // BLUEPRINT
            Global.iStyleCashBonus = iStyle == 6 ? 1 : 0;                                          // SPORK
            Global.iStyleExpBonus = iStyle == 7 ? 1 : 0;                                           // END
        }

        // the progress file: one element per serializer of Global and per value they don't cover
        static string[] strSaveKeys = { "levels", "bstCharacters", "bstEnemies", "bstBosses", "comics", "mapSelected", "frosting", "sporks", "ships" };
        /// <summary>
        /// Completion lists, one per difficulty in index order; LoadData passes each index to
        /// CompLevelsLoad.
        /// </summary>
        static string[] strSaveCompLevels = { "compLevelsEasy", "compLevelsMedium", "compLevelsHard", "compLevelsD" };
        /// <summary>
        /// Each name must match a public static bool field of Global, because save and load reach
        /// them by reflection. A name with no such field makes GetField return null, and the call
        /// throws.
        /// </summary>
        static string[] strSaveFlags = { "bSoundTestUnlocked", "bRaveUnlocked", "bCollisionUnlocked", "bBrainDrop", "bCheapSpecials", "bDropRatePlus",
            "bDeityUnlocked", "bRpsExplained", "bBestiaryExplained", "bCharacterExplained", "bSpaceExplained", "bUnlocksExplained", "bStylesExplained",
            "bAutoWalljump", "bSensitiveWalljump" };

        public static void SaveData()
        {
            // Fixed elements first. The volumes are written under fSoundVolume and fMusicVolume
            // though they hold the int fields, which LoadData reads back through float.
            XElement xSave = new XElement("Save", new XElement("exp", Global.ExpSave()), new XElement("elements", Global.ElementsSave()),
                new XElement("checkpoints", Global.CheckpointsSave()), new XElement("usedSpecials", Global.UsedSpecialsSave()),
                new XElement("viewedComics", Global.ViewedComicsSave()), new XElement("unlocksOne", Global.UnlocksSaveOne()),
                new XElement("unlocksTwo", Global.UnlocksSaveTwo()), new XElement("unlocksThree", Global.UnlocksSaveThree()),
                new XElement("unlockedChars", Global.UnlockedCharsSave()), new XElement("unlockedStyles", Global.UnlockedStylesSave()),
                new XElement("iCash", Global.iCash), new XElement("iDifficulty", Global.iDifficulty),
                new XElement("fSoundVolume", SoundMan.iSoundVolume), new XElement("fMusicVolume", SoundMan.iMusicVolume));
            // Global.SaveData writes each named value. LoadData reads strSaveKeys back through
            // Global.LoadData and the completion lists through CompLevelsLoad with their index.
            foreach (string str in strSaveKeys.Concat(strSaveCompLevels))
                xSave.Add(new XElement(str, Global.SaveData(str)));
            foreach (string str in strSaveFlags)
                xSave.Add(new XElement(str, typeof(Global).GetField(str).GetValue(null)));
            // SaveDevice writes the whole document to the options file in the container, through
            // the stream it provides.
            Global.SaveDevice.Save(Global.containerName, Global.fileName_options, stream => new XDocument(xSave).Save(stream));
        }

        // reads the progress file back at start, once the characters, bestiary, shop and map exist (no file: a fresh start)
        static void LoadData(ContentManager content)
        {
            // With no save file, Global keeps its current values.
            if (!Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
                return;
            XElement xLoad = null;
            // Reads the whole file into xLoad. Every element read below must be present, since a
            // missing one gives null and the cast or .Value throws.
            Global.SaveDevice.Load(Global.containerName, Global.fileName_options, stream => xLoad = XDocument.Load(stream).Root);
            Global.SetDifficulty((int)xLoad.Element("iDifficulty")); // before the checkpoints: a harder difficulty clears them
            foreach (string str in strSaveKeys)
                Global.LoadData(xLoad.Element(str).Value, str);
            for (int i = 0; i < strSaveCompLevels.Length; i++)
                Global.CompLevelsLoad(xLoad.Element(strSaveCompLevels[i]).Value, i);
            Global.ExpLoad(xLoad.Element("exp").Value);
            Global.ElementsLoad(xLoad.Element("elements").Value);
            Global.CheckpointsLoad(xLoad.Element("checkpoints").Value);
            Global.UsedSpecialsLoad(xLoad.Element("usedSpecials").Value);
            Global.ViewedComicsLoad(xLoad.Element("viewedComics").Value);
            Global.UnlocksLoadOne(xLoad.Element("unlocksOne").Value);
            Global.UnlocksLoadTwo(xLoad.Element("unlocksTwo").Value);
            Global.UnlocksLoadThree(xLoad.Element("unlocksThree").Value);
            Global.UnlockedCharsLoad(xLoad.Element("unlockedChars").Value);
            Global.UnlockedStylesLoad(xLoad.Element("unlockedStyles").Value);
            Global.iCash = (int)xLoad.Element("iCash");
            // Written from ints and read as float, then truncated, so 7 comes back as 7.
            SoundMan.iSoundVolume = (int)(float)xLoad.Element("fSoundVolume");
            SoundMan.iMusicVolume = (int)(float)xLoad.Element("fMusicVolume");
            foreach (string str in strSaveFlags)
                typeof(Global).GetField(str).SetValue(null, (bool)xLoad.Element(str));
            // what the shop's Cheap Specials and Drop Rate++ do when bought
            if (Global.bCheapSpecials)
                Global.iStyleSpecialCost /= 2;
            if (Global.bDropRatePlus)
                Global.fStyleDropRate *= .70f;
            // the map again: its selection, beaten marks and the character prices as loaded
            mapMain.Load(mapMain.Title, content);
        }
    }
}
