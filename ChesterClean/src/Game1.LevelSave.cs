/*
 * Writes the current level out as an XML file at Content/MapData/<levelName>.xml. Save first
 * builds a MapData root holding level-wide settings and an empty Map element with six named
 * containers. It then walks the platforms, sprites, enemies, enemy triggers and items collections
 * in turn, appending one element per written object to its container, and saves the document to
 * disk at the end. Numeric values are mostly formatted with the invariant culture, so the decimal
 * separator does not depend on the machine's locale.
 */
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
namespace ChesterClean
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Save
        public void Save()
        {
            // The title is written as the literal "Blank" for every level; no level-specific title
            // reaches the file.
            string strTitle = "Blank";
            // bool.ToString yields "True" or "False" regardless of culture, so no culture argument
            // is needed here.
            string strDisDoub = charActive.DisableDouble.ToString();
            string strSpeed = charActive.MaxSpeed.ToString(CultureInfo.InvariantCulture);
            // Start coordinates are stored negated: a v2LevelStart of (-100, 40) is written as
            // startX 100 and startY -40. The six empty containers under Map are created up front
            // so every later loop can find its target by name through
            // Root.Element("Map").Element(...).
            XDocument xmlSave = new XDocument(
    new XComment("Level Data"),
    new XElement("MapData",
                    new XElement("startX", (-v2LevelStart.X).ToString(CultureInfo.InvariantCulture)),
                new XElement("startY", (-v2LevelStart.Y).ToString(CultureInfo.InvariantCulture)),
                new XElement("bg", strBg),
                new XElement("song", strSong),
                new XElement("amb", strAmb),
                new XElement("title", strTitle),
                new XElement("style", strStyleOverride),
                new XElement("loadStyle", strLoadStyle),
                new XElement("shade", strLevelShade),
                new XElement("disableDouble", strDisDoub),
                 new XElement("maxSpeed", strSpeed),
                 new XElement("Map",
                 new XElement("Plats")
                 , new XElement("BgSprites")
                 , new XElement("Sprites")
                 , new XElement("Enemies")
                 , new XElement("EnemyTriggs")
                 , new XElement("Coins"))));

            foreach (Platform p in platforms)
            {
                // A platform with no texture writes an empty pTxtr instead of reading Name from a
                // null Img.
                string strImg = "";

                if (p.Image.Img == null)
                    strImg = "";
                else
                    strImg = p.Image.Img.Name;
                // Each platform becomes one Platform element whose child names must match whatever
                // reads these files back. Position comes from LocSave rather than a live location,
                // and pSheets is always written as "0".
                var platxml = new XElement("Platform",
                    new XElement("pX", p.LocSave.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pY", p.LocSave.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pWidth", p.Size.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pHeight", p.Size.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pFrame", p.Image.FrameFirst.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pFrameLast", p.Image.FrameLast.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pRow", p.Image.CurrentRow.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pLayer", p.Image.Layer.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pSolid", p.Solid.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pGroup", p.Group.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pTxtr", strImg),
                    new XElement("pSpeed", p.Speed.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pVanish", p.Vanishing.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pTimeOffset", p.TimeOffset.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pSlideX", p.Slide.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pSlideY", p.Slide.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pSlip", p.Slip.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pDest", p.Destroyable.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pLife", p.StartLife.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pOrbit", p.Orbiting.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pOrbitRad", p.OrbitRadius.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pActiv", p.ActivatedSave.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pDeactiv", p.Deactivate.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pActivDelay", p.ActivateDelaySave.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pLoop", p.LoopPath.ToString(CultureInfo.InvariantCulture)),

                    new XElement("pGround", p.GroundType.ToString(CultureInfo.InvariantCulture)),
                    new XElement("pSheets", "0"));

                // Path nodes are written only when Speed is greater than 1. A platform with Speed
                // 1 or less gets no platMove children even if Nodes holds entries.
                if (p.Speed > 1)
                {
                    // Nodes are written in their enumeration order, with index i selecting the
                    // i-th node. Each platMove repeats the platform's saved position and group
                    // alongside its one node, so a platform with three nodes carries three
                    // platMove children.
                    for (int i = 0; i < p.Nodes.Count(); i++)
                    {
                        var platMoveXml = new XElement(
                            "platMove", new XElement("pmX", p.LocSave.X), new XElement("pmY", p.LocSave.Y),
                            new XElement("pmMoveX", p.Nodes.ToArray()[i].X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("pmMoveY", p.Nodes.ToArray()[i].Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("pmGroup", p.Group.ToString()));
                        platxml.Add(platMoveXml);
                    }
                }
                // The platform is attached only after its platMove children are added, so the path
                // data ends up nested inside its Platform element.
                xmlSave.Root.Element("Map").Element("Plats").Add(platxml);
            }
            foreach (Sprite s in sprites)
            {
                // The first sprite pass takes background sprites plus any texture whose name
                // contains bgScroll, sand, fog, snow or rain, using case-sensitive substring
                // checks. These go to BgSprites with scroll speed and tint instead of animation
                // data.
                if (s.Background || s.Img.Name.Contains("bgScroll") || s.Img.Name.Contains("sand") || s.Img.Name.Contains("fog") || s.Img.Name.Contains("snow") || s.Img.Name.Contains("rain"))
                {
                    // Sprites whose texture name is empty are skipped, in this pass and in the
                    // next one.
                    if (s.Img.Name.ToString() != "")
                    {
                        string str = s.Img.Name.ToString();
                        // Tint is stored as separate R, G and B byte values; the alpha channel is
                        // not written.
                        var bgXml = new XElement("BgSprite",
                            new XElement("sX", s.Location.X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sY", s.Location.Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sWidth", s.FrameWidth.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sHeight", s.FrameHeight.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sLayer", s.Layer.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sScale", s.Scale.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sEffect", s.Effect.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sTxtr", str),
                            new XElement("sScrollVal", s.ScrollingValue.ToString(CultureInfo.InvariantCulture)),
                            new XElement("speedX", s.Speed.X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("speedY", s.Speed.Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sTintR", s.Tint.R.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sTintG", s.Tint.G.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sTintB", s.Tint.B.ToString(CultureInfo.InvariantCulture)));

                        xmlSave.Root.Element("Map").Element("BgSprites").Add(bgXml);
                    }
                }
            }
            foreach (Sprite s in sprites)
            {
                // The second pass is the complement of the first, except that it also excludes
                // textures named exactly "enemy" or "items". Sprites with those names are written
                // by neither pass. A sprite whose name contains "fog" goes only to BgSprites, so
                // no sprite is written twice.
                if (!s.Background && !s.Img.Name.Equals("enemy") && !s.Img.Name.Equals("items") && !s.Img.Name.Contains("bgScroll") && !s.Img.Name.Contains("sand") && !s.Img.Name.Contains("fog") && !s.Img.Name.Contains("snow") && !s.Img.Name.Contains("rain"))
                {
                    if (s.Img.Name.ToString() != "")
                    {
                        string str ="";
                        str = s.Img.Name.ToString();
                        // Foreground sprites keep their animation state (current frame, row, frame
                        // range and delay), scroll flags, rotation and the Platform value. Tint
                        // and scroll speed are not written for them.
                        var spriteXml = new XElement("Sprite",
                            new XElement("sX", s.Location.X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sY", s.Location.Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sWidth", s.FrameWidth.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sHeight", s.FrameHeight.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sFrame", s.CurrentFrame.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sRow", s.CurrentRow.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sFrameFirst", s.FrameFirst.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sFrameLast", s.FrameLast.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sFrameDelay", s.FrameDelay.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sShade", s.Shade.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sDepthScroll", s.DepthScroll.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sQuickScroll", s.QuickScroll.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sScrolling", s.Scrolling.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sLayer", s.Layer.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sRotation", s.Rotation.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sScale", s.Scale.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sEffect", s.Effect.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sTxtr", str),
                            new XElement("sAlwaysUpdate", s.AlwaysUpdate.ToString(CultureInfo.InvariantCulture)),
                            new XElement("sPlatform", s.Platform.ToString(CultureInfo.InvariantCulture)));

                        xmlSave.Root.Element("Map").Element("Sprites").Add(spriteXml);
                    }
                }
            }

            foreach (Enemy e in enemies)
            {
                // Only enemies whose Save flag is set are written, and the position recorded is
                // StartPos rather than where the enemy currently is. Enemies created with Save off
                // are left out of the file.
                if (e.Save)
                {
                    // Each enemy stores only position, type and time offset; any other runtime
                    // state is not written.
                    var enemyXml = new XElement("Enemy",
                        new XElement("eX", e.StartPos.X.ToString(CultureInfo.InvariantCulture)),
                        new XElement("eY", e.StartPos.Y.ToString(CultureInfo.InvariantCulture)),
                        new XElement("eType", e.Type.ToString(CultureInfo.InvariantCulture)),
                        new XElement("eTime", e.TimeOffset.ToString(CultureInfo.InvariantCulture)));


                    xmlSave.Root.Element("Map").Element("Enemies").Add(enemyXml);
                }
            }

             // Every enemy trigger is written, with no filter. Its Location rectangle is split
             // into x, y, width and height, followed by the enemy type, spawn location and spawn
             // delay.
             foreach (EnemyTrigger e in enemyTriggers)
             {
                var triggerXml = new XElement("EnemyTrigg",
                    new XElement("x", e.Location.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("y", e.Location.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("width", e.Location.Width.ToString(CultureInfo.InvariantCulture)),
                    new XElement("height", e.Location.Height.ToString(CultureInfo.InvariantCulture)),
                    new XElement("type", e.EnemyType.ToString(CultureInfo.InvariantCulture)),
                     new XElement("spawnLoc", e.SpawnLoc.ToString(CultureInfo.InvariantCulture)),
                     new XElement("delay", e.SpawnDelay.ToString(CultureInfo.InvariantCulture)));

                xmlSave.Root.Element("Map").Element("EnemyTriggs").Add(triggerXml);
             }
            foreach (Item i in items)
            {
                if (!i.Drop)//don't save dropped coins
                {
                    // Every item that passes the filter is written as a Coin element, whatever its
                    // Type. Its position is taken from the item's image location, and iText holds
                    // the item's Text string as is.
                    var itemXml = new XElement("Coin",
                        new XElement("iX", i.Image.Location.X.ToString(CultureInfo.InvariantCulture)),
                        new XElement("iY", i.Image.Location.Y.ToString(CultureInfo.InvariantCulture)),
                        new XElement("iType", i.Type.ToString(CultureInfo.InvariantCulture)),
                        new XElement("iPlat", i.Plat.ToString(CultureInfo.InvariantCulture)),
                        new XElement("iText", i.Text));


                    xmlSave.Root.Element("Map").Element("Coins").Add(itemXml);
                }
            }
            // The relative path is resolved against the process working directory. XDocument.Save
            // replaces an existing file of the same name, and it throws if the MapData directory
            // is missing. levelName is used unchanged as the file name, so it must contain only
            // characters valid in a file name.
            xmlSave.Save("Content/MapData/" + levelName + ".xml");
        }
        #endregion
    }
}
