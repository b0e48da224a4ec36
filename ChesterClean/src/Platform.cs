/*
 * Wraps one sprite as a level platform that each update either follows a list of path nodes in
 * whole-pixel steps or circles its saved home point, and carries its attached sprites and the
 * active enemies on its group along by the same displacement. Update is the core: it tints
 * destroyable platforms by remaining life, toggles vanishing platforms on a clock, moves the
 * image, registers the platform in Game1.lstActivePlats and then shifts riders through
 * MoveSprites. OnAction counts down an activation delay, and Hit and Destroy handle damage.
 * ResetLoc puts position, path, activation and life back to the values captured by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace ChesterClean
{
    public class Platform
    {
        /// <summary>
        /// Compared with each enemy's PlatformOn in MoveSprites; enemies whose value matches ride
        /// along with this platform.
        /// </summary>
        public int iGroup;
        /// <summary>
        /// Compared against fixed values to choose the draw layer, static scrolling, the editor
        /// overlay color and the collision-mode color.
        /// </summary>
        public int iSolid;
        /// <summary>
        /// Passed to every draw call; OnAction sets Y to 5 and ResetPlat sets it back to 0, so the
        /// platform is drawn 5 pixels lower while being acted on.
        /// </summary>
        private Vector2 v2DrawOffset = Vector2.Zero;

        private Sprite spImage;
        /// <summary>
        /// Home position taken from the sprite in the constructor; it is the orbit center and the
        /// place ResetLoc returns to.
        /// </summary>
        private Vector2 v2LocSave;
        private Vector2 v2Target;
        /// <summary>
        /// Displacement produced by the latest move, applied to attached sprites and riding enemies
        /// through MoveSprites.
        /// </summary>
        public Vector2 v2Change;
        private List<Vector2> lstNodes = new List<Vector2>();
        /// <summary>
        /// The target starts at home while this index starts at 0, so the first arrival advances to
        /// node 1; node 0 is targeted again only when a looping path wraps.
        /// </summary>
        private int iCurrentNode = 0;
        private string strGroundType = "";
        /// <summary>
        /// Whole second at which a vanishing platform last reappeared, truncated from the game
        /// time.
        /// </summary>
        private int iOnAt;

        private int iNodesVisited = 0;
        public string GroundType
        {
            get { return strGroundType; }
            set { strGroundType = value; }
        }
        private Vector2 v2Slide = new Vector2(0, 0);

        public Sprite Image
        {
            get { return spImage; }
            set { spImage = value; }
        }

        public Vector2 Slide
        {
            get { return v2Slide; }
            set { v2Slide = value; }
        }

        public Vector2 LocSave
        {
            get { return v2LocSave; }
            set { v2LocSave = value; }
        }
        private float fSlip = 5;
        public float Slip
        {
            get { return fSlip; }
            set { fSlip = value; }
        }
        private List<Sprite> lstSprites = new List<Sprite>();
        public List<Sprite> Sprites
        {
            get { return lstSprites; }
            set { lstSprites = value; }
        }
        private List<Enemy> lstEnemies = new List<Enemy>();
        public List<Enemy> Enemies
        {
            get { return lstEnemies; }
            set { lstEnemies = value; }
        }
        public Vector2 v2Movement = Vector2.Zero;
        private float fSpeed = 1;
        public float Speed
        {
            get { return fSpeed; }
            set { fSpeed = value; }
        }
        private bool bMovingTowardsTarget = true;
        private bool bLoopPath = true;
        public bool LoopPath
        {
            get { return bLoopPath; }
            set { bLoopPath = value; }
        }
        public void AddPathNode(Vector2 node)
        {
            lstNodes.Add(node);
        }
        public List<Vector2> Nodes
        {
            get { return lstNodes; }
        }

        private bool bDestroyable = false;
        public bool Destroyable
        {
            get { return bDestroyable; }
            set { bDestroyable = value; }
        }
        private bool bActivated = false;
        private bool bActivatedSave = false;
        private bool bDeactivate = false;
        /// <summary>
        /// Number of OnAction calls counted down before the platform activates; the Save copy is
        /// what ResetLoc restores.
        /// </summary>
        private int iActivateDelay = 25;
        private int iActivateDelaySave = 25;
        public bool Activated
        {
            get { return bActivated; }
            set { bActivated = value; }
        }
        public bool ActivatedSave
        {
            get { return bActivatedSave; }
            set { bActivatedSave = value; }
        }
        public bool Deactivate
        {
            get { return bDeactivate; }
            set { bDeactivate = value; }
        }
        public int ActivateDelay
        {
            get { return iActivateDelay; }
            set { iActivateDelay = value; }
        }
        public int ActivateDelaySave
        {
            get { return iActivateDelaySave; }
            set { iActivateDelaySave = value; }
        }
        private bool bDestroyed = false;
        private int iLife = 1;
        private int iStartLife = 1;
        public int Life
        {
            get { return iLife; }
            set { iLife = value; }
        }
        public int StartLife
        {
            get { return iStartLife; }
            set { iStartLife = value; }
        }

        private bool bOn = true;
        public bool On
        {
            get { return bOn; }
            set { bOn = value; }
        }
        private bool bVanishing = false;
        public bool Vanishing
        {
            get { return bVanishing; }
            set { bVanishing = value; }
        }
        private float fTimeOffset = 0;
        public float TimeOffset
        {
            get { return fTimeOffset; }
            set { fTimeOffset = value; }
        }
        private float fOnTime = 1.5f;
        private float fOffTime = 3;
        private bool bOrbiting = false;
        private int iOrbitRadius = 50;
        private int iOrbitCounter = 0;
        private int iCurrentOrbit = 0;
        public float OnTime
        {
            get { return fOnTime; }
            set { fOnTime = value; }
        }
        public int OnAt
        {
            get { return iOnAt; }
            set { iOnAt = value; }
        }
        public float OffTime
        {
            get { return fOffTime; }
            set { fOffTime = value; }
        }
        public bool Orbiting
        {
            get { return bOrbiting; }
            set { bOrbiting = value; }
        }
        public int OrbitRadius
        {
            get { return iOrbitRadius; }
            set { iOrbitRadius = value; }
        }

        /// <summary>
        /// Life is stored one below the given value, so a life of 3 gives iLife 2 and two hits of
        /// power 1 destroy it (2, 1, 0), while a life of 1 is destroyed by any positive hit.
        /// </summary>
        public Platform(Sprite spSprite, int frameLast, int solid, int group, float speed, 
            Vector2 slide, float slip, float timeOffset, int life, 
            int radius, bool vanish, bool destroyable, bool orbiting, bool active, 
            bool deactivate, int activeDelay, bool loop)
		{
            spSprite.FrameLast = frameLast;
            v2LocSave = spSprite.Location;
            v2Target = v2LocSave;
            iSolid = solid;
			iGroup = group;
            fSpeed = speed;

            v2Slide = slide;
            fSlip = slip;
            fTimeOffset = timeOffset;
            iStartLife = life;
            iLife = iStartLife - 1;
            iOrbitRadius = radius;
            bVanishing = vanish;
            bDestroyable = destroyable;
            bOrbiting = orbiting;
            bActivated = active;
            bActivatedSave = active;
            bDeactivate = deactivate;
            iActivateDelay = activeDelay;
            iActivateDelaySave = activeDelay;
            bLoopPath = loop;

            spImage = spSprite;
            spImage.Origin = Vector2.Zero;
            spImage.CenterCol = false;
            spImage.Origin = new Vector2(0, 15);
            spImage.Shade = false;
            spImage.ActiveDist = 1.5f;
            spImage.Collide = true;
            // Only type 1 gets a fixed layer; types 1 and 7 both scroll statically.
            if (iSolid == 1)
            {
                spImage.Layer = 0.0035f;
            }
            if (iSolid == 1 || iSolid == 7)
            {
                spImage.StaticScroll = true;
            }
		}

		public int Group
		{
			get
			{
				return iGroup;
			}
		}

        public Vector2 Location
		{
			get
			{
				return Image.Location;
			}
			set
			{
				Image.Location = value;
			}
		}
		public Vector2 Size
		{
			get
			{
				return new Vector2(Image.FrameWidth, Image.FrameHeight);
			}
		}


        public int Solid
		{
			get
			{
				return iSolid;
			}
		}

        /// <summary>
        /// Returns the image's current location, the same value as Location, not a displacement.
        /// </summary>
        public Vector2 Movement()
		{
			return Image.Location;
		}

		/// <summary>
		/// With a delay of 25, the first 25 calls count it down to 0 and the 26th activates the
		/// platform; every call also lowers the drawn image.
		/// </summary>
		public virtual void OnAction()
		{
            if (iActivateDelay == 0)
                bActivated = true;
            else
                iActivateDelay--;
            v2DrawOffset.Y = 5;
		}
        /// <summary>
        /// Non-destroyable platforms ignore hits; otherwise Destroy runs once life reaches zero or
        /// below.
        /// </summary>
        public virtual void Hit(int power)
        {
            if (bDestroyable)
            {
                iLife -= power;
                if (iLife <= 0)
                {
                    Destroy();
                }
            }
        }
        /// <summary>
        /// Once bDestroyed is set, Update skips all its work until ResetLoc clears it. Attached
        /// sprites get an effect at their center and are disabled only outside edit mode.
        /// </summary>
        public virtual void Destroy()
        {
            Image.Active = false;
            bDestroyed = true;
            SoundMan.PlaySound(Global.SFX, "sound_destroyed", (int)(Image.Location.X + Global.levelOffset.X));
            foreach (Sprite spSprite in lstSprites)
            {
                Game1.AddEffect(21, spSprite.Location + new Vector2(
                    spSprite.CollideWidth / 2, spSprite.FrameHeight / 2));
                if (!Game1.bEdit)
                    spSprite.Disabled = true;
            }
        }

        public virtual void Update(GameTime gameTime, bool bMove)
		{
            if (!bDestroyed)
            {
                if (bDestroyable)
                {
                    // Every 120 counter ticks the tint resets to white, and at the other multiples
                    // of 60 it shades red by the share of life left. For example, iLife 1 of
                    // iStartLife 3 gives 85, so Color(255, 85, 85); because iLife starts one
                    // lower, an unhurt platform of life 3 already shows 170.
                    if (Game1.iCounter % 120 == 0)
                    {
                        foreach (Sprite spSprite in lstSprites)
                        {
                            spSprite.Tint = Color.White;
                        }
                    }
                    else if (Game1.iCounter % 60 == 0)
                    {
                        foreach (Sprite spSprite in lstSprites)
                        {
                            int iClr = (int)((float)iLife / iStartLife * 255);
                            spSprite.Tint = new Color(255, iClr, iClr);
                        }
                    }
                }




                Image.Update();

                // Turns off once total seconds pass iOnAt plus fOnTime, and turns back on when
                // (seconds plus offset) modulo fOffTime falls within 0.1. With offset 0, fOffTime
                // 3 and fOnTime 1.5, it reappears near 6.0 s, sets iOnAt to 6 and vanishes after
                // 7.5 s. Only bOn changes here; the movement below still runs.
                if (Image.Active && bVanishing && bMove)
                {
                    if (bOn && gameTime.TotalGameTime.TotalSeconds > iOnAt + fOnTime)
                    {
                        bOn = false;
                        SoundMan.PlaySound(Global.SFX, "platVanish", (int)(Image.Location.X + Global.levelOffset.X));
                    }
                    else if (((gameTime.TotalGameTime.TotalSeconds + fTimeOffset) % fOffTime <= 0.1) && !bOn)
                    {
                        bOn = true;
                        iOnAt = (int)gameTime.TotalGameTime.TotalSeconds;
                        SoundMan.PlaySound(Global.SFX, "platAppear", (int)(Image.Location.X + Global.levelOffset.X));
                    }
                }
				if (Image.Active)
				{
                    Game1.lstActivePlats.Add(this);
                    if (bMovingTowardsTarget && bActivated && bMove)
                    {
                        // The orbit index grows by speed times the style factor cast to int, so a
                        // product of 0.5 adds 0 and the platform stays put. The position is the
                        // home point plus the table entry scaled by the radius. v2Change ends as
                        // new minus old, plus 0.5 on X: moving from (100,100) to (103,98) gives
                        // (3.5, -2).
                        if (bOrbiting && bActivated && bMove)
                        {
                            iOrbitCounter++;
                            iCurrentOrbit += (int)(fSpeed * Global.fStylePlatSpeed);
                            if (iCurrentOrbit >= 336)
                            {
                                iCurrentOrbit = 0;
                            }
                            else if (iCurrentOrbit < 0)
                            {
                                iCurrentOrbit = 336;
                            }
                            v2Change = Image.Location;
                            Image.Location = v2LocSave + Global.lstOrbits[iCurrentOrbit] * iOrbitRadius;
                            v2Change -= Image.Location;
                            v2Change *= -1;
                            v2Change.X += 0.5f;
                        }
                        else
                        {
                            // The step is normalized to speed times the style factor and cut to
                            // whole pixels per axis. A target 10 right and 10 down with a step of
                            // 2 gives (1.414, 1.414), which becomes (1, 1). Once the target is
                            // within one step, the platform either advances to the next node when
                            // it is exactly on the target, or snaps onto the target and records
                            // that jump.
                            v2Movement = new Vector2(v2Target.X - Image.Location.X, v2Target.Y - Image.Location.Y);

                            if (v2Movement.Length() > fSpeed * Global.fStylePlatSpeed)
                            {

                                v2Movement.Normalize();
                                v2Movement *= fSpeed * Global.fStylePlatSpeed;
                                v2Movement.X = (int)v2Movement.X;
                                v2Movement.Y = (int)v2Movement.Y;
                                Image.Location += v2Movement;
                                v2Change = v2Movement;
                            }
                            else
                            {
                                if (v2Target == Image.Location)
                                {
                                    v2Change = Vector2.Zero;
                                    if (lstNodes.Count > 0)
                                    {
                                        // On a non-looping path the index stays on the last node,
                                        // so every later frame lands here again and the platform
                                        // holds still.
                                        if (iCurrentNode < lstNodes.Count() - 1)
                                        {
                                            iCurrentNode++;
                                            v2Target = lstNodes[iCurrentNode];
                                        }
                                        else if (bLoopPath)
                                        {
                                            iCurrentNode = 0;
                                            v2Target = lstNodes[iCurrentNode];
                                        }
                                        else
                                        {
                                            v2Change = Vector2.Zero;
                                            Image.Location = v2Target;
                                        }
                                        iNodesVisited++;
                                    }
                                    else
                                        v2Change = Vector2.Zero;



                                }
                                else
                                {
                                    v2Change = v2Target - Image.Location;
                                    Image.Location = v2Target;
                                }
                            }
                        }
                    }
                    // The stored v2Change is applied on every moving frame, including frames where
                    // no movement branch ran, which is why ResetPlat and ResetLoc zero it.
                    if (bMove)
                        MoveSprites(v2Change);
                }
                else
                {
                    // An inactive image is pulled back home on every frame that is not paused.
                    if (!Global.bPause)
                    {
                        ResetLoc();
                    }
                }
            }
			
		}

        public virtual bool ActivePlat()
        {
            return spImage.Active;
        }

        /// <summary>
        /// The activation delay is not restored here; after it has reached 0, the next OnAction
        /// reactivates the platform at once.
        /// </summary>
        public virtual void ResetPlat()
        {
            v2DrawOffset.Y = 0;
            if (bDeactivate)
            {
                v2Change = Vector2.Zero;
                bActivated = false;
            }
            
        }
        /// <summary>
        /// The image jumps home and riders follow by the same delta: from (120,50) back to home
        /// (100,50), v2Change is (20,0) and riders move (-20,0). The effect plays only if the
        /// platform is on screen and actually moved. A destroyed platform gets its life back, and
        /// its sprites are re-enabled with a light red tint. The path then restarts from home.
        /// </summary>
        public virtual void ResetLoc()
        {
            v2Change = Image.Location;
            Image.Location = LocSave;
            
            v2Change -= Image.Location;
            MoveSprites(v2Change* -1);
            Image.OnScreenCheck();
            if (Image.OnScreen && v2Change != Vector2.Zero)
                Game1.AddEffect(15, Image.Location);
            v2Change = Vector2.Zero;
            bActivated = bActivatedSave;
            iActivateDelay = iActivateDelaySave;
            if (bDestroyed)
            {
                bDestroyed = false;
                iLife = iStartLife - 1;
                foreach (Sprite spSprite in lstSprites)
                {
                    spSprite.Disabled = false;
                    spSprite.Tint = Color.White;
                    spSprite.Tint = new Color(255, 195, 195);
                }
            }
            iCurrentNode = 0;
            iNodesVisited = 0;
            v2Target = LocSave;
        }
        /// <summary>
        /// Attached sprites move only outside edit mode, while riding enemies in
        /// Game1.lstActiveEnemies move in every mode.
        /// </summary>
        private void MoveSprites(Vector2 movement)
        {
            if (!Game1.bEdit)
            {
                foreach (Sprite spSprite in lstSprites)
                {
                    spSprite.Location += movement;
                }
            }
            foreach (Enemy enemy in Game1.lstActiveEnemies)
            {
                if(enemy.PlatformOn == iGroup)
                    enemy.Image.Location += movement;
            }
        }

        /// <summary>
        /// Decrements the Platform value of each attached sprite.
        /// </summary>
        public void UpdateSpritePlat()
        {
            foreach (Sprite spr in lstSprites)
            {
                spr.Platform--;
            }
        }

        /// <summary>
        /// Nothing is drawn while off screen or destroyed. While editing, a platform with more than
        /// one node or an orbit shows green before any type or destroyable color applies. Collision
        /// mode draws only types 0, 7, 1 and 10. Otherwise an image named "plats" is drawn only in
        /// edit mode.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool selected, int editing)
        {
            if (Image.OnScreen && !bDestroyed)
            {
                Color cOverlay = Color.White;
                if (selected)
                {
                    cOverlay = Color.Orange;
                }
                else if(Game1.iEdit != 0)
                {
                    if (Nodes.Count() > 1 || bOrbiting)
                        cOverlay = Color.Green;
                    else if (iSolid == 5)
                        cOverlay = Color.Red;
                    else if (iSolid == 8)
                        cOverlay = Color.Purple;
                    else if (iSolid == 9)
                        cOverlay = Color.Pink;
                    else if (iSolid == 0)
                        cOverlay = Color.AliceBlue;
                    else if (iSolid == 1)
                        cOverlay = Color.Blue;
                    else if (bDestroyable)
                        cOverlay = Color.Yellow;
                }
                if (Sprite.bCollisionMode)
                {
                    if (iSolid == 0)
                        spImage.Draw(spriteBatch, new Color(50, 50, 50), v2DrawOffset);
                    else if(iSolid == 7)
						spImage.Draw(spriteBatch, Color.Blue, v2DrawOffset); 
					else if (iSolid == 1)
                        spImage.Draw(spriteBatch, Color.Black, v2DrawOffset); 
					else if (iSolid == 10)
                        spImage.Draw(spriteBatch, Color.Teal, v2DrawOffset); 
                }
                else if (Game1.bEdit || !Image.Img.Name.Equals("plats"))
                {
                    spImage.Draw(spriteBatch, cOverlay, v2DrawOffset);
                }
            }
        }
    }
}
