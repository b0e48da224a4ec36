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
            string strTitle = "Blank";
            string strDisDoub = charActive.DisableDouble.ToString();
            string strSpeed = charActive.MaxSpeed.ToString();
            XDocument xmlSave = new XDocument(
    new XComment("Level Data"),
    new XElement("MapData",
                    new XElement("startX", v2LevelStart.X.ToString(CultureInfo.InvariantCulture)),
                new XElement("startY", v2LevelStart.Y.ToString(CultureInfo.InvariantCulture)),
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
                string strImg = "";

                if (p.Image.Img == TextureBank.nullTxtr)
                    strImg = "";
                else
                    strImg = p.Image.Img.Name;
                var platxml = new XElement("Platform",
                    new XElement("X", p.LocSave.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Y", p.LocSave.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Width", p.Size.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Height", p.Size.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Frame", p.Image.FrameFirst.ToString(CultureInfo.InvariantCulture)),
                    new XElement("FrameLast", p.Image.FrameLast.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Row", p.Image.CurrentRow.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Layer", p.Image.Layer.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Solid", p.Solid.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Group", p.Group.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Txtr", strImg),
                    new XElement("Speed", p.Speed.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Vanish", p.Vanishing.ToString(CultureInfo.InvariantCulture)),
                    new XElement("TimeOffset", p.TimeOffset.ToString(CultureInfo.InvariantCulture)),
                    new XElement("SlideX", p.Slide.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("SlideY", p.Slide.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Slip", p.Slip.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Dest", p.Destroyable.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Life", p.StartLife.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Orbit", p.Orbiting.ToString(CultureInfo.InvariantCulture)),
                    new XElement("OrbitRad", p.OrbitRadius.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Activ", p.ActivatedSave.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Deactivate", p.Deactivate.ToString(CultureInfo.InvariantCulture)),
                    new XElement("ActDelay", p.ActivateDelaySave.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Loop", p.LoopPath.ToString(CultureInfo.InvariantCulture)),

                    new XElement("Ground", p.GroundType.ToString(CultureInfo.InvariantCulture)));

                if (p.Speed > 1)
                {
                    var plat = p.Nodes.ToArray();
                    for (int i = 0; i < p.Nodes.Count(); i++)
                    {
                        var plats = new XElement(
                            "platMove",
                            new XElement("moveX", p.Nodes.ToArray()[i].X.ToString()),
                            new XElement("moveY", p.Nodes.ToArray()[i].Y.ToString()),
                            new XElement("Group", p.Group.ToString()));
                        platxml.Add(plats);
                    }
                }
                xmlSave.Root.Element("Map").Element("Plats").Add(platxml);
            }
            foreach (Sprite s in sprites)
            {
                if (s.Img.Name.Contains("bgScroll") || s.Img.Name.Contains("sand") || s.Img.Name.Contains("fog") || s.Img.Name.Contains("snow") || s.Img.Name.Contains("rain"))
                {
                    if (s.Img.Name.ToString() != "")
                    {
                        string str = s.Img.Name.ToString();
                        var bgXml = new XElement("BgSprite",
                            new XElement("X", s.Location.X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Y", s.Location.Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Width", s.FrameWidth.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Height", s.FrameHeight.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Layer", s.Layer.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Scale", s.Scale.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Effect", s.Effect.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Txtr", str),
                            new XElement("ScrollVal", s.ScrollingValue.ToString(CultureInfo.InvariantCulture)),
                            new XElement("SpeedX", s.Speed.X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("SpeedY", s.Speed.Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("TintR", s.Tint.R.ToString(CultureInfo.InvariantCulture)),
                            new XElement("TintG", s.Tint.G.ToString(CultureInfo.InvariantCulture)),
                            new XElement("TintB", s.Tint.B.ToString(CultureInfo.InvariantCulture)));

                        xmlSave.Root.Element("Map").Element("BgSprites").Add(bgXml);
                    }
                }
            }
            foreach (Sprite s in sprites)
            {
                if (!s.Img.Name.Equals("enemy") && !s.Img.Name.Equals("items") && !s.Img.Name.Contains("bgScroll") && !s.Img.Name.Contains("sand") && !s.Img.Name.Contains("fog") && !s.Img.Name.Contains("snow") && !s.Img.Name.Contains("rain"))
                {
                    if (s.Img.Name.ToString() != "")
                    {
                        string str ="";
                        str = s.Img.Name.ToString();
                        var spriteXml = new XElement("Sprite",
                            new XElement("X", s.Location.X.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Y", s.Location.Y.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Width", s.FrameWidth.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Height", s.FrameHeight.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Frame", s.CurrentFrame.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Row", s.CurrentRow.ToString(CultureInfo.InvariantCulture)),
                            new XElement("FrameFirst", s.FrameFirst.ToString(CultureInfo.InvariantCulture)),
                            new XElement("FrameLast", s.FrameLast.ToString(CultureInfo.InvariantCulture)),
                            new XElement("FrameDelay", s.FrameDelay.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Shade", s.Shade.ToString(CultureInfo.InvariantCulture)),
                            new XElement("DepthScroll", s.DepthScroll.ToString(CultureInfo.InvariantCulture)),
                            new XElement("QuickScroll", s.QuickScroll.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Scrolling", s.Scrolling.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Layer", s.Layer.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Rotation", s.Rotation.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Scale", s.Scale.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Effect", s.Effect.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Txtr", str),
                            new XElement("AlwaysUpdate", s.AlwaysUpdate.ToString(CultureInfo.InvariantCulture)),
                            new XElement("Plat", s.Platform.ToString(CultureInfo.InvariantCulture)));

                        xmlSave.Root.Element("Map").Element("Sprites").Add(spriteXml);
                    }
                }
            }

            foreach (Enemy e in enemies)
            {
                if (e.Save)
                {
                    var enemyXml = new XElement("Enemy",
                        new XElement("X", e.StartPos.X.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Y", e.StartPos.Y.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Type", e.Type.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Time", e.TimeOffset.ToString(CultureInfo.InvariantCulture)));


                    xmlSave.Root.Element("Map").Element("Enemies").Add(enemyXml);
                }
            }

             foreach (EnemyTrigger e in enemyTriggers)
             {
                var tempXml = new XElement("EnemyTrigg",
                    new XElement("X", e.Location.X.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Y", e.Location.Y.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Width", e.Location.Width.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Height", e.Location.Height.ToString(CultureInfo.InvariantCulture)),
                    new XElement("Type", e.EnemyType.ToString(CultureInfo.InvariantCulture)),
                     new XElement("SpawnLoc", e.SpawnLoc.ToString(CultureInfo.InvariantCulture)),
                     new XElement("Delay", e.SpawnDelay.ToString(CultureInfo.InvariantCulture)));

                xmlSave.Root.Element("Map").Element("EnemyTriggs").Add(tempXml);
             }
            foreach (Item i in items)
            {
                if (!i.Drop)//don't save dropped coins
                {
                    var itemXml = new XElement("Coin",
                        new XElement("X", i.Image.Location.X.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Y", i.Image.Location.Y.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Type", i.Type.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Plat", i.Plat.ToString(CultureInfo.InvariantCulture)),
                        new XElement("Text", i.Text));


                    xmlSave.Root.Element("Map").Element("Coins").Add(itemXml);
                }
            }
        }
        #endregion
    }

    public static class TextureBank
    {
        public static Texture2D nullTxtr; //stands for "no texture" on a platform
    }
}
