/*
 * Holds a sprite-sheet animation with its screen logic, a static rectangle collision test, and a
 * homing enemy built on them. Each Sprite keeps world coordinates, and BoundBox, OnScreenCheck and
 * Draw add the shared Global.levelOffset when Scrolling is set. Update runs OnScreenCheck first,
 * so the Active and OnScreen flags it sets decide whether the sprite moves, animates and is drawn.
 * UpdateFrame steps through frames and can mark a finished one-shot sprite for deletion, clearing
 * its sheets. Phys.Collide classifies how two rectangles meet, and EnemyHoming adjusts its
 * Sprite's Speed toward the player, which Sprite.Update then adds to Location.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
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
    /// <summary>
    /// One animated image: a frame grid cut from one of several keyed sheets, plus position, speed,
    /// scale, layer and flags for scrolling, culling, collision and drawing.
    /// </summary>
    public class Sprite
    {
        /// <summary>
        /// Both flags are static, so switching rave or collision-box view changes every sprite at
        /// once.
        /// </summary>
        public static bool bRave = false;
        public static bool bCollisionMode = false;
        /// <summary>
        /// Shared rave colour bases; each sprite adds its own random offsets in Draw, so all
        /// sprites shift colour together but keep different hues.
        /// </summary>
        public static int iRed, iGreen, iBlue, iAlpha;
        /// <summary>
        /// Set once in the constructor: red, green and blue offsets fall in -85..169 and alpha in
        /// 0..254.
        /// </summary>
        int iRedOffset, iGreenOffset, iBlueOffset, iAlphaOffset;
        Color colDrawRave = Color.White;


        bool bDrawCol = false;

        /// <summary>
        /// Any colour other than White replaces the computed rave colour while rave mode is on.
        /// </summary>
        public Color DrawRave
        {
            set { colDrawRave = value; }
        }

        Vector2 v2Location;
        public Vector2 Location
        {
            get { return v2Location; }
            set { v2Location = value; }
        }

        public bool DrawCol
        {
            set { bDrawCol = value; }
        }

        bool bAfterImage = false;
        public bool AfterImage { get { return bAfterImage; } set { bAfterImage = value; } }

        bool bQuickScroll = false;
        public bool QuickScroll { get { return bQuickScroll; } set { bQuickScroll = value; } }

        bool bCenterCol = true;
        public bool CenterCol { get { return bCenterCol; } set { bCenterCol = value; } }

        Color colTint = Color.White;
        public Color Tint { get { return colTint; } set { colTint = value; } }

        bool bStaticScroll = false;

        /// <summary>
        /// Sheets keyed by number; Texture picks which one Draw and Source-based drawing use.
        /// </summary>
        Dictionary<int, Texture2D> t2Sheets = new Dictionary<int,Texture2D>();
        public Texture2D Img
        {
            // Falls back to sheet 0 when the current key is missing; once the dictionary has been
            // cleared, this also throws.
            get { try { return t2Sheets[iTexture]; } catch { return t2Sheets[0]; } }
            set { t2Sheets[iTexture] = value; }

        }

        public bool StaticScroll { get { return bStaticScroll; } set { bStaticScroll = value; } }

        public Dictionary<int, Texture2D> Sheets { get { return t2Sheets; } set { t2Sheets = value; } }

        /// <summary>
        /// Setting Texture directly is unchecked; ChangeSheet only switches to keys that exist.
        /// </summary>
        int iTexture = 0;
        public int Texture { get { return iTexture; } set { iTexture = value; } }

        bool bLoop = true;
        public bool Loop { get { return bLoop; } set { bLoop = value; } }

        bool bRowAnimate = false;
        /// <summary>
        /// Row animation lets a cycle span several sheet rows: RowFirst and RowLast bound the rows,
        /// and RowEnd is the last frame index on each full row.
        /// </summary>
        public bool RowAnimate { set { bRowAnimate = value; } }
        int iRowEnd = 0;
        public int RowEnd
        {
            set { iRowEnd = value; }
        }
        int iRowFirst, iRowLast, iCollideWidth, iCollideHeight;
        public int RowFirst { set { iRowFirst = value; } }
        public int RowLast { set { iRowLast = value; } }

        public Vector2 Offset { get { return Vector2.Zero; } }

        bool bActive = true;
        public bool Active { get { return bActive; } set { bActive = value; } }

        bool bDisabled = false;
        public bool Disabled { get { return bDisabled; } set { bDisabled = value; } }

        bool bBackground = false;
        public bool Background { get { return bBackground; } set { bBackground = value; } }

        bool bOnScreen = true;
        public bool OnScreen { get { return bOnScreen; } set { bOnScreen = value; } }

        bool bScrolling = true;
        public bool Scrolling { get { return bScrolling; } set { bScrolling = value; } }

        bool bDepthScroll = false;
        public bool DepthScroll { get { return bDepthScroll; } set { bDepthScroll = value; } }

        bool bShade = true;
        public bool Shade { get { return bShade; } set { bShade = value; } }

        bool bCollide = false;
        public bool Collide { get { return bCollide; } set { bCollide = value; } }

        /// <summary>
        /// Collision size defaults to the frame size; BoundBox centres this smaller or larger box
        /// inside the frame.
        /// </summary>
        public int CollideWidth { get { return iCollideWidth; } set { iCollideWidth = value; } }
        public int CollideHeight { get { return iCollideHeight; } set { iCollideHeight = value; } }
        /// <summary>
        /// Margin for staying active off screen, in screen widths horizontally (1280 px) and in 900
        /// px units vertically; 0.5 keeps a sprite updating half a screen beyond the edges.
        /// </summary>
        float fActiveDist = 0;
        public float ActiveDist { get { return fActiveDist; } set { fActiveDist = value; } }
        int iFrameWidth, iFrameHeight, iFrameFirst, iFrameLast, iCurrentFrame, iCurrentRow;
        public int FrameWidth { get { return iFrameWidth; } set { iFrameWidth = value; } }
        bool bAlwaysUpdate = false;
        public bool AlwaysUpdate { get { return bAlwaysUpdate; } set { bAlwaysUpdate = value; } }
        public int FrameHeight { get { return iFrameHeight; } set { iFrameHeight = value; } }
        public int FrameFirst { get { return iFrameFirst; } set { iFrameFirst = value; } }
        public int FrameLast { get { return iFrameLast; } set { iFrameLast = value; } }
        public int CurrentFrame { get { return iCurrentFrame; } set { iCurrentFrame = value; } }
        int iFrameCounter = 0;
        public int FrameCounter { get { return iFrameCounter; } set { iFrameCounter = value; } }
        public int CurrentRow { get { return iCurrentRow; } set { iCurrentRow = value; } }

        /// <summary>
        /// Frames advance once every FrameDelay animated updates, so 5 means a new frame every
        /// fifth call; a zero delay would make the modulo in UpdateFrame throw.
        /// </summary>
        private int iFrameDelay = 5;
        public int FrameDelay { get { return iFrameDelay; } set { iFrameDelay = value; } }

        bool bReverseAnimate = false;
        public bool ReverseAnimate
        {
            set { bReverseAnimate = value; }
        }
        /// <summary>
        /// Sprite depth for SpriteBatch; Draw also uses it to choose shading and the depth-scroll
        /// shift.
        /// </summary>
        float fLayer;
        public float Layer { get { return fLayer; } set { fLayer = value; } }
        float fScaleX = 1, fScaleY = 1, fRotation = 0;
        /// <summary>
        /// Reading Scale returns only the X factor; writing it sets both axes.
        /// </summary>
        public float Scale { get { return fScaleX; } set { fScaleX = value; fScaleY = value; } }
        public float ScaleX { get { return fScaleX; } set { fScaleX = value; } }
        public float ScaleY { get { return fScaleY; } set { fScaleY = value; } }
        public float Rotation { get { return fRotation; } set { fRotation = value; } }
        SpriteEffects seEffect;
        public SpriteEffects Effect { get { return seEffect; } set { seEffect = value; } }
        Vector2 v2Origin;
        public Vector2 Origin { get { return v2Origin; } set { v2Origin = value; } }

        bool bDieAtEnd = false;
        public bool DieAtEnd { get { return bDieAtEnd; } set { bDieAtEnd = value; } }

        int iPlatform = 0;
        public int Platform { get { return iPlatform; } set { iPlatform = value; } }

        bool bDelete = false;
        public bool Delete { get { return bDelete; } set { bDelete = value; } }

        protected Vector2 v2SpeedMod = Vector2.Zero;
        public Vector2 SpeedMod { get { return v2SpeedMod; } set { v2SpeedMod = value; } }

        Vector2 v2Speed = Vector2.Zero;
        public Vector2 Speed { get { return v2Speed; } set { v2Speed = value; } }

        /// <summary>
        /// Parallax divisor for Background sprites: the level offset is divided by it, so 2 makes
        /// the layer follow the level at half speed.
        /// </summary>
        int iScrollingValue = 0;
        public int ScrollingValue { get { return iScrollingValue; } set { iScrollingValue = value; } }

        /// <summary>
        /// Starts as a single still frame: FrameFirst and FrameLast both equal frame until
        /// FrameLast is set higher.
        /// </summary>
        public Sprite(Texture2D img, Vector2 location, int width, int height, int frame, int row, float layer)
        {
            v2Location = location;
            t2Sheets.Add(0, img);
            fLayer = layer;
            iFrameWidth = width;
            iFrameHeight = height;
            // Collision box defaults to the whole frame.
            iCollideWidth = width;
            iCollideHeight = height;
            iCurrentFrame = frame;
            iFrameFirst = frame;
            iFrameLast = frame;
            iCurrentRow = row;
            // Integer halves, so a 65-pixel frame gets an origin of 32.
            v2Origin = new Vector2(iFrameWidth / 2, iFrameHeight / 2);

            iRedOffset = Global.random.Next(255) - 85;
            iGreenOffset = Global.random.Next(255) - 85;
            iBlueOffset = Global.random.Next(255) - 85;
            iAlphaOffset = Global.random.Next(255);
        }

        /// <summary>
        /// Pixel rectangle of the current frame on the sheet; frame 10, row 9 of 64x64 frames gives
        /// (640, 576, 64, 64).
        /// </summary>
        public Rectangle Source
        {
            get
            {
                return new Rectangle(iCurrentFrame * iFrameWidth, iCurrentRow * iFrameHeight, iFrameWidth, iFrameHeight);
            }
        }

        /// <summary>
        /// Collision box in screen space: the collide size centred in the frame, shifted back by
        /// Origin when CenterCol is set. With a 64 frame, 40 collide size and the default origin of
        /// 32, X = location + 12 - 32, so the box is centred on Location; with a zero origin it
        /// starts 12 pixels in.
        /// </summary>
        public Rectangle BoundBox()
        {
            Vector2 centerOffset = Vector2.Zero;
            if (bCenterCol)
                centerOffset = v2Origin;

            if (bScrolling)
                return new Rectangle((int)(v2Location.X + Global.levelOffset.X + (iFrameWidth / 2 - iCollideWidth / 2) - centerOffset.X),
                                 (int)(v2Location.Y + Global.levelOffset.Y + (iFrameHeight / 2 - iCollideHeight / 2) - centerOffset.Y),
                                 iCollideWidth, iCollideHeight);
            else
                return new Rectangle((int)(v2Location.X + (iFrameWidth / 2 - iCollideWidth / 2) - centerOffset.X),
                                 (int)(v2Location.Y + (iFrameHeight / 2 - iCollideHeight / 2) - centerOffset.Y),
                                 iCollideWidth, iCollideHeight);
        }

        /// <summary>
        /// Adds scroll to the shared Global.levelOffset when Scrolling is set, which shifts every
        /// scrolling sprite; calling it on several sprites in one frame adds it once per call.
        /// </summary>
        public void Scroll(Vector2 scroll)
        {
            if (Scrolling)
            {
                Global.levelOffset += scroll;
                Vector2 v2OnScreenCheckLocation = new Vector2(0, 0);
                v2OnScreenCheckLocation.X = Global.levelOffset.X + v2Location.X;
                v2OnScreenCheckLocation.Y = Global.levelOffset.Y + v2Location.Y;

                if (bDepthScroll)
                    v2OnScreenCheckLocation.X = v2OnScreenCheckLocation.X + ((640 - v2OnScreenCheckLocation.X) / 10 * (fLayer * 100));
                else if (bQuickScroll)
                {
                    v2OnScreenCheckLocation.X = v2OnScreenCheckLocation.X - ((640 - v2OnScreenCheckLocation.X) * 2);
                    v2OnScreenCheckLocation.Y = v2OnScreenCheckLocation.Y - ((360 - v2OnScreenCheckLocation.Y) * 1.5f);
                }

                int right, left, top, bottom;
                int iLongest;
                if (iFrameWidth > iFrameHeight) iLongest = iFrameWidth;
                else iLongest = iFrameHeight;

                right = (int)(v2OnScreenCheckLocation.X + (iLongest * fScaleX));
                left = (int)(v2OnScreenCheckLocation.X - (iLongest * fScaleX));
                top = (int)(v2OnScreenCheckLocation.Y + (iLongest * fScaleX));
                bottom = (int)(v2OnScreenCheckLocation.Y - (iLongest * fScaleX));
            }
        }

        public void Update()
        {
            Update(true);
        }

        /// <summary>
        /// Decides visibility and activity from a square of half-size (longest frame side x ScaleX)
        /// around the sprite's screen point; Update calls it before moving anything.
        /// </summary>
        public void OnScreenCheck()
        {
            Vector2 v2OnScreenCheckLocation = new Vector2(0, 0);
            if (bScrolling)
            {
                v2OnScreenCheckLocation.X = Global.levelOffset.X + v2Location.X;
                v2OnScreenCheckLocation.Y = Global.levelOffset.Y + v2Location.Y;
            }
            else
            {
                v2OnScreenCheckLocation.X = v2Location.X;
                v2OnScreenCheckLocation.Y = v2Location.Y;
            }

            // Depth scroll pulls the point toward or away from screen centre X = 640 in proportion
            // to layer: X 1000 at layer 0.004 gives 1000 + (-36 x 0.7) = 974.8. The 175 factor
            // matches Draw, so culling follows the drawn position.
            if (bDepthScroll)
                v2OnScreenCheckLocation.X = v2OnScreenCheckLocation.X + ((640 - v2OnScreenCheckLocation.X) / 10 * (fLayer * 175));
            else if (bQuickScroll)
            {
                v2OnScreenCheckLocation.X = v2OnScreenCheckLocation.X - ((640 - v2OnScreenCheckLocation.X) * 2);
                v2OnScreenCheckLocation.Y = v2OnScreenCheckLocation.Y - ((360 - v2OnScreenCheckLocation.Y) * 1.5f);
            }

            int right, left, top, bottom;
            int iLongest;
            if (iFrameWidth > iFrameHeight) iLongest = iFrameWidth;
            else iLongest = iFrameHeight;

            // Here top is the point plus the extent and bottom the point minus it, so the tests
            // below compare the square's lower edge against 0 and its upper edge against the
            // screen height.
            right = (int)(v2OnScreenCheckLocation.X + (iLongest * fScaleX));
            left = (int)(v2OnScreenCheckLocation.X - (iLongest * fScaleX));
            top = (int)(v2OnScreenCheckLocation.Y + (iLongest * fScaleX));
            bottom = (int)(v2OnScreenCheckLocation.Y - (iLongest * fScaleX));

            // Visible region is generous: up to 100 px past the right edge and 280 px below a
            // 720-high screen.
            if (right > 0 && left < 1280 + 100 && top > 0 && bottom < 720 + 280)
            {
                bOnScreen = true;
                bActive = true;
            }
            else if (right > 0 - (fActiveDist * 1280) && left < 1280 + (fActiveDist * 1280) &&
                     top > 0 - (fActiveDist * 900) && bottom < 900 + (fActiveDist * 900))
            {
                // Off screen but within the ActiveDist margin: it keeps updating but is not drawn.
                // With ActiveDist 0.5 the limits become right > -640, left < 1920, top > -450 and
                // bottom < 1350.
                bOnScreen = false;
                bActive = true;
            }
            else
            {
                // Beyond the margin the sprite neither moves nor animates unless AlwaysUpdate is
                // set.
                bOnScreen = false;
                bActive = false;
            }
        }

        /// <summary>
        /// Background sprites always move, wrap and animate here, whatever animate says. Other
        /// sprites first refresh their flags, then, when active or AlwaysUpdate, gain SpeedMod, may
        /// spawn an after-image, and only when animate is true move by Speed and advance a frame.
        /// </summary>
        public void Update(bool animate)
        {
            if (bBackground)
            {
                v2Location += v2Speed;
                // Keeps the tile's parallax X within one scaled frame width. With a 1280 frame,
                // divisor 2, offset X -2600 and X 100: -1300 + 100 < 0, so X becomes 1380 and the
                // sum is 80. Only one width is added or removed per call.
                if (Global.levelOffset.X / iScrollingValue + v2Location.X < 0)
                {
                    v2Location += new Vector2(FrameWidth * fScaleX, 0);
                }
                else if (Global.levelOffset.X / iScrollingValue + v2Location.X > FrameWidth * fScaleX)
                {
                    v2Location -= new Vector2(FrameWidth * fScaleX, 0);
                }

                // Background frames advance like UpdateFrame's forward path, without row
                // animation.
                iFrameCounter++;
                if (iFrameCounter % iFrameDelay == 0)
                {
                    if (iCurrentFrame < iFrameLast)
                        iCurrentFrame++;
                    else if (!bDieAtEnd && bLoop)
                        iCurrentFrame = iFrameFirst;
                    else if (bDieAtEnd)
                    {
                        bDelete = true;
                        t2Sheets.Clear();
                    }
                }
            }
            else
            {
                // Must run before the checks below, since it sets bActive for this frame.
                OnScreenCheck();

                if (bActive || bAlwaysUpdate)
                {
                    // SpeedMod acts as a constant acceleration, applied even on updates where
                    // animate is false.
                    v2Speed += v2SpeedMod;

                    if (bAfterImage)
                    {
                        // One after-image is spawned per active update: a copy of the current
                        // frame just behind in layer, with that sheet as its only sheet, added to
                        // Game1.sprites.
                        Sprite afterImage = new Sprite(t2Sheets[iTexture], v2Location, iFrameWidth, iFrameHeight, iCurrentFrame, iCurrentRow, fLayer + 0.0001f);

                        afterImage.Effect = Effect;
                        // With FrameFirst equal to FrameLast and DieAtEnd set, its first frame
                        // step deletes it, so it lasts FrameDelay animated updates: 12, or 120 in
                        // rave mode.
                        afterImage.DieAtEnd = true;
                        afterImage.Origin = v2Origin;
                        afterImage.Rotation = fRotation;
                        afterImage.Tint = new Color(20, 20, 20, 0);
                        // The copy keeps Scrolling at its default of true, so subtracting the
                        // offset makes it appear where this non-scrolling sprite stands on screen
                        // at spawn time.
                        if (!bScrolling) afterImage.Location -= Global.levelOffset;
                        if (bRave) afterImage.FrameDelay = 120;
                        else afterImage.FrameDelay = 12;
                        Game1.sprites.Add(afterImage);
                    }

                    Vector2 v2OnScreenCheckLocation = new Vector2(0, 0);
                    if (bScrolling)
                    {
                        v2OnScreenCheckLocation.X = Global.levelOffset.X + v2Location.X;
                        v2OnScreenCheckLocation.Y = Global.levelOffset.Y + v2Location.Y;
                    }
                    else
                    {
                        v2OnScreenCheckLocation.X = v2Location.X;
                        v2OnScreenCheckLocation.Y = v2Location.Y;
                    }

                    if (bDepthScroll)
                        v2OnScreenCheckLocation.X = v2OnScreenCheckLocation.X + ((640 - v2OnScreenCheckLocation.X) / 10 * (fLayer * 100));
                    else if (bQuickScroll)
                    {
                        v2OnScreenCheckLocation.X = v2OnScreenCheckLocation.X - ((640 - v2OnScreenCheckLocation.X) * 2);
                        v2OnScreenCheckLocation.Y = v2OnScreenCheckLocation.Y - ((360 - v2OnScreenCheckLocation.Y) * 1.5f);
                    }

                    if (bActive || bAlwaysUpdate)
                    {
                        if (animate)
                        {
                            v2Location += v2Speed;
                            UpdateFrame();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advances the frame every FrameDelay calls; at the end of the range it loops to the
        /// start, or with DieAtEnd marks the sprite for deletion and clears its sheets, after which
        /// Draw's catch hides the missing texture.
        /// </summary>
        private void UpdateFrame()
        {
            iFrameCounter++;
            if (bReverseAnimate)
            {
                if (iFrameCounter % iFrameDelay == 0)
                {
                    // Reverse row animation: reaching frame 0 on a row above RowFirst moves up a
                    // row and restarts at RowEnd; the cycle restarts at RowLast and FrameLast.
                    if (iCurrentFrame == 0 && bRowAnimate && iCurrentRow > iRowFirst)
                    {
                        iCurrentRow--;
                        iCurrentFrame = iRowEnd;
                    }
                    else if (iCurrentFrame > iFrameFirst || (iCurrentRow != iRowFirst && bRowAnimate))
                        iCurrentFrame--;
                    else if (!bDieAtEnd && bLoop)
                    {
                        if (bRowAnimate)
                            iCurrentRow = iRowLast;
                        iCurrentFrame = iFrameLast;
                    }
                    else if (bDieAtEnd)
                    {
                        bDelete = true;
                        t2Sheets.Clear();
                    }
                }
            }
            else
            {
                if (iFrameCounter % iFrameDelay == 0)
                {
                    // Forward row animation: with RowFirst 2, RowLast 3, RowEnd 7 and FrameLast 3,
                    // frames run row 2 frames 0 to 7, then row 3 frames 0 to 3, then back to row 2
                    // frame FrameFirst.
                    if (iCurrentFrame == iRowEnd && bRowAnimate && iCurrentRow < iRowLast)
                    {
                        iCurrentRow++;
                        iCurrentFrame = 0;
                    }
                    else if (iCurrentFrame < iFrameLast || (iCurrentRow != iRowLast && bRowAnimate))
                        iCurrentFrame++;
                    else if (!bDieAtEnd && bLoop)
                    {
                        // Without row animation only FrameFirst is restored, so plain loops stay
                        // on their row.
                        if (bRowAnimate)
                            iCurrentRow = iRowFirst;
                        iCurrentFrame = iFrameFirst;
                    }
                    else if (bDieAtEnd)
                    {
                        bDelete = true;
                        t2Sheets.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Ignores keys that have no sheet, so Texture keeps pointing at a loaded image.
        /// </summary>
        public void ChangeSheet(int changeValue)
        {
            if (t2Sheets.ContainsKey(changeValue))
            {
                iTexture = changeValue;
            }
        }

        /// <summary>
        /// These overloads forward to the four-argument Draw with a zero offset and false for the
        /// last flag.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            Draw(spriteBatch, cOverlay, Vector2.Zero, false);
        }

        public void Draw(SpriteBatch spriteBatch, Color cOverlay, Vector2 drawOffset)
        {
            Draw(spriteBatch, cOverlay, drawOffset, false);
        }

        public void Draw(SpriteBatch spriteBatch, Color cOverlay, bool bAfterTemp)
        {
            Draw(spriteBatch, cOverlay, Vector2.Zero, bAfterTemp);
        }

        /// <summary>
        /// Chooses a colour, then draws either the collision box, a wrapping background, or the
        /// current frame; any exception during drawing is swallowed, which covers sprites whose
        /// sheets were cleared.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color cOverlay, Vector2 drawOffset, bool bAfterTemp)
        {
            try
            {
                Color col;
                // Collision view draws the BoundBox with a 4x4 patch of Game1.t2Collision: the
                // overlay or tint for colliding sprites, near-black Color(3,3,3,0) for the rest.
                if (bCollisionMode)
                {
                    if (cOverlay != Color.White)
                    {
                        col = cOverlay;
                    }
                    else
                        col = colTint;

                    if (bCollide)
                        spriteBatch.Draw(Game1.t2Collision, BoundBox(), new Rectangle(0, 0, 4, 4), col, 0, new Vector2(), SpriteEffects.None, fLayer);
                    else
                        spriteBatch.Draw(Game1.t2Collision, BoundBox(), new Rectangle(0, 0, 4, 4), new Color(3,3,3,0), 0, new Vector2(), SpriteEffects.None, fLayer);
                }
                else
                {
                    // Colour priority outside collision view: rave colour, then a non-White
                    // overlay, then layer shading, then the plain tint.
                    if (bRave)
                    {
                        if (colDrawRave != Color.White)
                            col = colDrawRave;
                        else
                            col = new Color(iRed + iRedOffset, iGreen + iGreenOffset, iBlue + iBlueOffset, iAlpha + iAlphaOffset);
                    }
                    else if (cOverlay != Color.White)
                    {
                        col = cOverlay;
                    }
                    else if (bShade)
                    {
                        // Higher layers are darker: the multiplier falls from 1 at layer 0.0030 or
                        // below to 0 above 0.0054, so layer 0.0040 gets 0.6 and layer 0.0025 keeps
                        // the full tint.
                        float fShadow;
                        if (fLayer > 0.0054) fShadow = 0;
                        else if (fLayer > 0.0051) fShadow = 0.2f;
                        else if (fLayer > 0.0048) fShadow = 0.30f;
                        else if (fLayer > 0.0045) fShadow = 0.40f;
                        else if (fLayer > 0.0042) fShadow = 0.50f;
                        else if (fLayer > 0.0039) fShadow = 0.60f;
                        else if (fLayer > 0.0036) fShadow = 0.70f;
                        else if (fLayer > 0.0033) fShadow = 0.80f;
                        else if (fLayer > 0.0030) fShadow = 0.90f;
                        else fShadow = 1;
                        // Built from RGB only, so the tint's alpha is not carried into the shaded
                        // colour.
                        col = new Color(colTint.ToVector3().X * fShadow, colTint.ToVector3().Y * fShadow, colTint.ToVector3().Z * fShadow);
                    }
                    else
                        col = colTint;

                    if (bBackground)
                    {
                        // Parallax position: the level offset divided by ScrollingValue, with the
                        // vertical part cut further to 65 percent.
                        Vector2 v2BackgroundLocation = v2Location + new Vector2(Global.levelOffset.X / iScrollingValue, (Global.levelOffset.Y / iScrollingValue) * 0.65f);
                        // Scaled width of one tile, used to place the copies on either side.
                        int iBackgroundWidth = (int)(iFrameWidth * fScaleX);
                        // Custom Parallax
                        if (v2BackgroundLocation.Y < 720 - iFrameHeight)
                            v2BackgroundLocation.Y = 720 - iFrameHeight;

                        // Draws the tile three times, at its position and one scaled width to each
                        // side, so the wrap in Update never shows a gap.
                        spriteBatch.Draw(t2Sheets[iTexture], v2BackgroundLocation, new Rectangle(iCurrentFrame * iFrameWidth, iCurrentRow * iFrameHeight, iFrameWidth, iFrameHeight), col, fRotation, v2Origin, fScaleX, seEffect, fLayer);
                        v2BackgroundLocation.X -= iBackgroundWidth;
                        spriteBatch.Draw(t2Sheets[iTexture], v2BackgroundLocation, new Rectangle(iCurrentFrame * iFrameWidth, iCurrentRow * iFrameHeight, iFrameWidth, iFrameHeight), col, fRotation, v2Origin, fScaleX, seEffect, fLayer);
                        v2BackgroundLocation.X += iBackgroundWidth * 2;
                        spriteBatch.Draw(t2Sheets[iTexture], v2BackgroundLocation, new Rectangle(iCurrentFrame * iFrameWidth, iCurrentRow * iFrameHeight, iFrameWidth, iFrameHeight), col, fRotation, v2Origin, fScaleX, seEffect, fLayer);
                    }
                    else if (bOnScreen && !bDelete && !bDisabled)
                    {
                        int drawX = 0;
                        int drawY = 0;
                        // Only scrolling sprites add the level offset; others are drawn at
                        // Location as screen coordinates.
                        if (bScrolling)
                        {
                            drawX = (int)(v2Location.X + Global.levelOffset.X);
                            drawY = (int)(v2Location.Y + Global.levelOffset.Y);
                        }
                        else
                        {
                            drawX = (int)v2Location.X;
                            drawY = (int)v2Location.Y;
                        }

                        // Same quick-scroll and depth-scroll shifts as OnScreenCheck, but in
                        // integers, so (640 - drawX) / 10 truncates here.
                        if (bQuickScroll)
                        {
                            drawX -= (640 - drawX) * 2;
                            drawY -= (int)((360 - drawY) * 1.5f);
                        }
                        else if (bDepthScroll)
                            drawX = drawX + (int)(((640 - drawX) / 10) * (fLayer * 175));
                        // Static scroll uses the screen position as the source rectangle too,
                        // showing the part of the texture that lies under the sprite, without
                        // frame, scale, rotation or flip.
                        if (bStaticScroll)
                        {
                            // Destination size follows ScaleX and ScaleY, and drawOffset moves
                            // only this path.
                            spriteBatch.Draw(t2Sheets[iTexture], new Rectangle(drawX, drawY, iFrameWidth, iFrameHeight), new Rectangle(drawX, drawY, iFrameWidth, iFrameHeight), col, 0, new Vector2(), SpriteEffects.None, fLayer);
                        }
                        else
                            spriteBatch.Draw(t2Sheets[iTexture], new Rectangle((int)(drawX + drawOffset.X), (int)(drawY + drawOffset.Y), (int)(iFrameWidth * fScaleX), (int)(iFrameHeight * fScaleY)), new Rectangle(iCurrentFrame * iFrameWidth, iCurrentRow * iFrameHeight, iFrameWidth, iFrameHeight), col, fRotation, v2Origin, seEffect, fLayer);

                    }
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Rectangle collision helper; Collide is static and needs no instance.
    /// </summary>
    public class Phys
    {
        List<Bullet> bullets = Game1.bulletsUser;
        List<Platform> platforms = Game1.platforms;

        /// <summary>
        /// Returns 1 for left, 2 for right, 3 for top or 4 for bottom, by which side of boundBox
        /// the obstacle hits; 5 and 6 for a top-left or top-right corner hit that is deeper
        /// vertically; 0 when none match. All comparisons are strict, so rectangles that only share
        /// an edge give 0, as do an obstacle lying fully inside boundBox and boxes that do not
        /// overlap.
        /// </summary>
        public static int Collide(Rectangle boundBox, Rectangle obstacle)
        {
            bool topRight = false;
            bool topLeft = false;
            bool bottomRight = false;
            bool bottomLeft = false;
            Vector2 bbTopLeft = new Vector2(boundBox.X, boundBox.Y);
            Vector2 bbTopRight = new Vector2(boundBox.X + boundBox.Width, boundBox.Y);
            Vector2 bbBottomLeft = new Vector2(boundBox.X, boundBox.Y + boundBox.Height);
            Vector2 bbBottomRight = new Vector2(boundBox.X + boundBox.Width, boundBox.Y + boundBox.Height);

            Vector2 obsTopLeft = new Vector2(obstacle.X, obstacle.Y);
            Vector2 obsTopRight = new Vector2(obstacle.X + obstacle.Width, obstacle.Y);
            Vector2 obsBottomLeft = new Vector2(obstacle.X, obstacle.Y + obstacle.Height);
            Vector2 obsBottomRight = new Vector2(obstacle.X + obstacle.Width, obstacle.Y + obstacle.Height);
          
            
            // First four cases: the obstacle lies within boundBox along one axis and straddles one
            // of its edges along the other.
            if ( (obsTopLeft.X < bbTopLeft.X) && (obsTopRight.X > bbTopLeft.X) &&
                 (obsTopRight.Y > bbTopLeft.Y) && (obsBottomLeft.Y < bbBottomLeft.Y)) return 1; //if on left
            else if ((obsTopLeft.X < bbTopRight.X) && (obsTopRight.X > bbTopRight.X) &&
                    (obsTopLeft.Y > bbTopRight.Y) && (obsBottomRight.Y < bbBottomRight.Y)) return 2; //if on right
            else if ((obsBottomLeft.X > bbTopLeft.X) && (obsBottomRight.X < bbTopRight.X) &&
                    (obsTopLeft.Y < bbTopLeft.Y) && (obsBottomLeft.Y > bbTopLeft.Y)) return 3; //if on top
            else if ((obsTopLeft.X > bbBottomLeft.X) && (obsTopRight.X < bbBottomRight.X) &&
                    (obsTopLeft.Y < bbBottomLeft.Y) && (obsBottomLeft.Y > bbBottomLeft.Y)) return 4; //if on bottom
            else
            {//if is inside
                // Otherwise each boundBox corner is tested for lying strictly inside the obstacle.
                if (bbTopLeft.X > obsBottomLeft.X && bbTopLeft.X < obsBottomRight.X &&
                    bbTopLeft.Y > obsTopRight.Y && bbTopLeft.Y < obsBottomRight.Y) topLeft = true;

                if (bbTopRight.X > obsBottomLeft.X && bbTopRight.X < obsBottomRight.X &&
                    bbTopRight.Y > obsTopLeft.Y && bbTopRight.Y < obsBottomLeft.Y) topRight = true;

                if (bbBottomLeft.X > obsTopLeft.X && bbBottomLeft.X < obsTopRight.X &&
                    bbBottomLeft.Y > obsTopRight.Y && bbBottomLeft.Y < obsBottomRight.Y) bottomLeft = true;

                if (bbBottomRight.X > obsTopLeft.X && bbBottomRight.X < obsTopRight.X &&
                    bbBottomRight.Y > obsTopLeft.Y && bbBottomRight.Y < obsBottomLeft.Y) bottomRight = true;

                // Two corners inside name the side directly; with all four inside, top is returned
                // first.
                if (topLeft && topRight) return 3;          //if on top 2 corners
                if (topLeft && bottomLeft) return 1;        //if on left 2 corners
                if (topRight && bottomRight) return 2;      //if on right 2 corners
                if (bottomLeft && bottomRight) return 4;    //if on bottom 2 corners

                //if single corners
                if (topLeft)
                {
                    // A single corner compares horizontal against vertical overlap. Box
                    // (0,0,10,10) and obstacle (-5,-5,8,7) overlap 3 across and 2 down at the
                    // top-left corner, so the result is 3; a deeper vertical overlap gives 5.
                    if ((obsBottomRight.X - bbTopLeft.X) > (obsBottomRight.Y - bbTopLeft.Y)) return 3;
                    else return 5;
                }
                if (topRight)
                {
                    if ((bbTopRight.X - obsBottomLeft.X) > (obsBottomLeft.Y - bbTopRight.Y)) return 3;
                    else return 6;
                }
                // Bottom corners fall back to 1 or 2 rather than separate codes.
                if (bottomLeft)
                {
                    if ((obsTopRight.X - bbBottomLeft.X) > (bbBottomLeft.Y - obsTopRight.Y)) return 4;
                    else return 1;
                }
                if (bottomRight)
                {
                    if ((bbBottomRight.X - obsTopLeft.X) > (bbBottomRight.Y - obsTopLeft.Y)) return 4;
                    else return 2;
                }
            }
            return 0;
        }          
    }

    /// <summary>
    /// Enemy that accelerates toward the player along each axis, with capped speed, and faces its
    /// direction of travel.
    /// </summary>
    public class EnemyHoming : Enemy
    {
        float fMaxSpeed; 
        int iCounter = 0;
        int iVersion = 0;

        /// <summary>
        /// Version 1 gives the squid values; any other version gives the jellyfish. Both use 64x64
        /// frames from the "enemy" sheet with a 40x40 collision box.
        /// </summary>
        public EnemyHoming(Vector2 v2Location, int version)
            : base(v2Location)
        {
            Save = false;
            iVersion = version;
            int iRow, iFrame, finalFrame, width, height, collideWidth, collideHeight;
            if (iVersion == 1)
            {
                iBstPage = 4;
                Exp = 2;
                iStartLife = 3;
                Power = 2;
                Type = "homingSquid";
                iRow = 9;
                iFrame = 10;
                finalFrame = 15;
                width = 64;
                height = 64;
                collideWidth = 40;
                collideHeight = 40;
                ElementType = 2;
                fMaxSpeed = 6;
            }
            else
            {
                Exp = 3;
                iStartLife = 11;
                Power = 1;
                Type = "homingJellyfish";
                iRow = 1;
                iFrame = 6;
                finalFrame = 10;
                width = 64;
                height = 64;
                collideWidth = 40;
                collideHeight = 40;
                ElementType = 2;
                fMaxSpeed = 6;
            }
            // Layer 0.0025 is below the lowest shading threshold, so Draw keeps the full tint.
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, width, height, iFrame, iRow, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = collideHeight;
            Image.CollideWidth = collideWidth;
            // With a zero origin and CenterCol still set, BoundBox sits 12 pixels in from Location
            // on each axis.
            Image.Origin = Vector2.Zero;
            Image.FrameLast = finalFrame;
            Image.FrameDelay = 8;
            Image.Speed = new Vector2(0, 0);
            // Stays active up to half a screen beyond the visible area, so it keeps homing
            // slightly off screen.
            Image.ActiveDist = 0.5f;
            iLife = iStartLife;
            // The cap is scaled by the global enemy speed factor after the version values are
            // chosen.
            fMaxSpeed *= Global.fEnemySpeed;

            SetRaveColor();
        }

        /// <summary>
        /// Counts its own calls: a sound every 120th call while visible, and a steering step every
        /// 4th.
        /// </summary>
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;
            // The sound gets the enemy's screen X.
            if (iCounter % 120 == 0 && Image.OnScreen)
                SoundMan.PlaySound(Global.SFX, "enemy_squid", (int)(Image.Location.X + Global.levelOffset.X));
            if (iCounter % 4 == 0)
            {
                Vector2 v2HomingAccel = Vector2.Zero;
                // Compares the enemy's screen position with the top-left of the player's BoundBox;
                // when equal on an axis, that axis gets no push.
                if (Image.Location.Y + Global.levelOffset.Y < chester.Image.BoundBox().Y)
                {
                    v2HomingAccel.Y = 0.25f;
                } 
                else if (Image.Location.Y + Global.levelOffset.Y > chester.Image.BoundBox().Y)
                {
                    v2HomingAccel.Y = -0.25f;
                }

                if (Image.Location.X + Global.levelOffset.X < chester.Image.BoundBox().X)
                {
                    v2HomingAccel.X = 0.25f;
                    
                } 
                else if (Image.Location.X + Global.levelOffset.X > chester.Image.BoundBox().X)
                {
                    v2HomingAccel.X = -0.25f;
                    
                }

                // Each step adds 0.25 per axis, so from rest with a cap of 6 it takes 24 steps, 96
                // calls, to reach full speed on an axis.
                Image.Speed += v2HomingAccel;

                // Each axis is clamped separately, so diagonal speed can exceed fMaxSpeed.
                if (Image.Speed.X > fMaxSpeed) Image.Speed = new Vector2(fMaxSpeed, Image.Speed.Y);
                else if (Image.Speed.X < -fMaxSpeed) Image.Speed = new Vector2(-fMaxSpeed, Image.Speed.Y);

                if (Image.Speed.Y > fMaxSpeed) Image.Speed = new Vector2(Image.Speed.X, fMaxSpeed);
                else if (Image.Speed.Y < -fMaxSpeed) Image.Speed = new Vector2(Image.Speed.X, -fMaxSpeed);

                // Flipped while moving right; zero or leftward X speed uses the unflipped image.
                if (Image.Speed.X > 0) Image.Effect = SpriteEffects.FlipHorizontally;
                else Image.Effect = SpriteEffects.None;

            }
        }
    }

}
