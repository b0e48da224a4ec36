/*
 * Holds a level's id and a loaded flag. The static platforms list is a single list shared by every
 * Level instance.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

using EasyStorage;

namespace ChesterClean
{
    class Level
    {
        public int iLevelId;
        public bool bIsLoaded=false;

        public Level(int Id)
        {
            iLevelId = Id;
        }
        public void LoadLevel()
        {
            
        }
        public static List<Platform> platforms = new List<Platform>();
        
    }
}
