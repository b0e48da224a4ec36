/*
 * Keeps a side-scrolling view position that eases toward a target on each update call and stays
 * inside a range taken from the level. update follows a hero position. updateSimple follows a
 * given point and uses the stored levelBoundary. resetCamera returns the position to the origin,
 * and voidFocus clears the boundary.
 */
#region Using Statements
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace ChesterClean{
    public class Camera{
        #region vars
            public float viewWidth;
            public Vector2 position;
            public Vector2 offset = new Vector2(0, -100);
            public float speed = 0.5f;
            public Rectangle boundary;
            public Rectangle? levelBoundary;
        #endregion
        #region init
            // Use this when camera follows a Hero
            public Camera(float viewWidth, Rectangle boundary) {
                this.viewWidth = viewWidth;
                this.boundary = boundary;
            }
            // Use this when camera does not follow a Hero
            public Camera(float viewWidth, Rectangle boundary, Rectangle levelBoundary) {
                this.viewWidth = viewWidth;
                this.boundary = boundary;
                this.levelBoundary = levelBoundary;
            }
            public void resetCamera() {
                this.position = new Vector2(0, 0);
            }
            public void voidFocus() {
                levelBoundary = null;
            }
        #endregion
        #region update
            /// <summary>
            /// Moves the hero X left by half the view width so the hero sits mid-view, then covers
            /// half the remaining distance (speed 0.5). The clamp pins Y to 0 and keeps X within
            /// 0..max(0, levelbox.X - 960): levelbox.X 3000 allows up to 2040, while 500 locks X at
            /// 0.
            /// </summary>
            public void update(Vector2 heroPosition, Vector2 heroVelocity, Rectangle heroBoundingBox, Rectangle levelbox){
                Vector2 target = heroPosition;

                target.X -= viewWidth / 2;

                position = Vector2.Lerp(position, target, speed);
                position = Vector2.Clamp(position, new Vector2(0, 0), new Vector2(Math.Max(0, levelbox.X - 960), 0));
            }
            /// <summary>
            /// Needs levelBoundary set by the three-argument constructor and not cleared by
            /// voidFocus, because .Value on a null boundary throws.
            /// </summary>
            public void updateSimple(Vector2 target){
                position = Vector2.Lerp(position, target, speed);
                position = Vector2.Clamp(position, new Vector2(0, 0), new Vector2(Math.Max(0, levelBoundary.Value.X - 960), 0));
            }
        #endregion
    }
}
