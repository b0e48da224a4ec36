/*
 * Adds two static helpers to Game1 alongside an empty unload override: one appends a new Item to
 * the shared items list, and the other forwards to a longer AddBullets overload.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;


namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Unload Content

        protected override void UnloadContent()
        {

        }

        #endregion

        public static void AddItem(int iType, int iPlat, Vector2 v2Location)
        {
            // Each call appends one new Item built from the shared t2Items, so repeated calls add
            // duplicates.
            items.Add(new Item(v2Location, t2Items, iType, iPlat, "NA", true));
        }

        public static bool AddBullets(bool bUserBullet, int iType, int iDirection, Vector2 v2Location, Vector2 v2BulletDirection, int iElementType)
        {
            // Passes 1 as the extra third argument and returns that overload's result unchanged.
            return AddBullets(bUserBullet, iType, 1, iDirection, v2Location, v2BulletDirection, iElementType);
        }
    }
}
