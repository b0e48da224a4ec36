using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    /// <summary>
    /// A rectangle with a rotation and an origin, tested for overlap by the separating axis method
    /// on its four corners.
    /// </summary>
    public class RotatedRectangle
    {
        public Rectangle CollisionRectangle;
        public float Rotation;
        public Vector2 Origin;

        public RotatedRectangle(Rectangle theRectangle, float theInitialRotation)
        {
            this.CollisionRectangle = theRectangle;
            this.Rotation = theInitialRotation;
            this.Origin = new Vector2(0, 0);
        }

        public RotatedRectangle(Rectangle theRectangle, float theInitialRotation, Vector2 origin)
        {
            this.CollisionRectangle = theRectangle;
            this.Rotation = theInitialRotation;
            this.Origin = origin;
        }

        /// <summary>
        /// Only the position shifts; size, rotation and origin stay as they are.
        /// </summary>
        public void ChangePosition(int theXPositionAdjustment, int theYPositionAdjustment)
        {
            CollisionRectangle.X += theXPositionAdjustment;
            CollisionRectangle.Y += theYPositionAdjustment;
        }

        /// <summary>
        /// The plain rectangle is treated as unrotated with a zero origin.
        /// </summary>
        public bool Intersects(Rectangle theRectangle)
        {
            return this.Intersects(new RotatedRectangle(theRectangle, 0, Vector2.Zero));
        }

        public bool Intersects(RotatedRectangle theRectangle)
        {
            // Calculate the Axis we will use to determine if a collision has occurred
            // The Axes we need are the normals of all of the edges we want to check for collisions
            // with, since we only need the normals, we only need two per set of edges since the other
            // two edges are parallel with the first two (their normals would be pointing the opposite 
            // direction)

            List<Vector2> aAxisList = new List<Vector2>();

            // From rectangle 1, we need the upper right corner and the upper left corner
            // From rectangle 2, we need the upper right corner and the lower right corner
            aAxisList.Add(this.UpperRightCorner() - this.UpperLeftCorner());
            aAxisList.Add(this.UpperRightCorner() - this.LowerRightCorner());

            // Get the second set of axes that we need
            aAxisList.Add(theRectangle.UpperLeftCorner() - theRectangle.LowerLeftCorner());
            aAxisList.Add(theRectangle.UpperLeftCorner() - theRectangle.UpperRightCorner());

            // For a rectangle, each edge direction is also the normal of the neighbouring edges,
            // so the edge vectors serve directly as axes. The first axis without overlap ends the
            // test early.
            foreach (Vector2 aAxis in aAxisList)
            {
                if (!this.IsAxisCollision(theRectangle, aAxis))
                {
                    // We found a separating axis, therefore our shapes are not spatially
                    // conflicting and we can stop our search
                    return false;
                }
            }

            // If we had no separating axes, then our two rectangles must be colliding
            return true;
        }

        /// <summary>
        /// Projections are compared as truncated integers, so ranges that miss by under one unit
        /// can still count as overlapping. Ranges that only touch also count.
        /// </summary>
        private bool IsAxisCollision(RotatedRectangle theRectangle, Vector2 aAxis)
        {
            #region Generate scalars using the Dot Product
            // Get the scalar of all of theRectangle's corners
            List<int> aRectangleIntegerList = new List<int>();

            // Generate the coefficients for the new axis
            aRectangleIntegerList.Add(GenerateScalar(theRectangle.UpperLeftCorner(), aAxis));
            aRectangleIntegerList.Add(GenerateScalar(theRectangle.UpperRightCorner(), aAxis));
            aRectangleIntegerList.Add(GenerateScalar(theRectangle.LowerLeftCorner(), aAxis));
            aRectangleIntegerList.Add(GenerateScalar(theRectangle.LowerRightCorner(), aAxis));

            // Get the scalar of all of this RotatedRectangle's corners
            List<int> aThisRectangleIntegerList = new List<int>();

            // Generate the coefficients for the new axis
            aThisRectangleIntegerList.Add(GenerateScalar(this.UpperLeftCorner(), aAxis));
            aThisRectangleIntegerList.Add(GenerateScalar(this.UpperRightCorner(), aAxis));
            aThisRectangleIntegerList.Add(GenerateScalar(this.LowerLeftCorner(), aAxis));
            aThisRectangleIntegerList.Add(GenerateScalar(this.LowerRightCorner(), aAxis));
            #endregion

            // We now need to figure out the minimum and maximum scalar for both objects
            int myRectangleMin = aThisRectangleIntegerList.Min();
            int myRectangleMax = aThisRectangleIntegerList.Max();

            int theirRectangleMin = aRectangleIntegerList.Min();
            int theirRectangleMax = aRectangleIntegerList.Max();

            // If their max scalar is greater than my minimum scalar, we have overlap
            if (theirRectangleMin <= myRectangleMax && theirRectangleMax >= myRectangleMax)
            {
                return true;
            }
            else if (myRectangleMin <= theirRectangleMax && myRectangleMax >= theirRectangleMax)
            {
                return true;
            }

            // We didn't have any overlap on this axis, meaning that a separating axis exists
            return false;
        }

        /// <summary>
        /// The projection arithmetic reduces to the dot product of corner and axis. Corner (3, 4)
        /// on axis (2, 0) gives 6 / 4 = 1.5, a projection of (3, 0) and a scalar of 2 * 3 = 6.
        /// Values are scaled by the axis length, which is consistent across all corners tested on
        /// the same axis.
        /// </summary>
        private int GenerateScalar(Vector2 theRectangleCorner, Vector2 theAxis)
        {
            #region Projecting RectangleCorner onto theAxis

            // Calcaluate the Dot Product of the (theRectangleCorner, theAxis)
            float aDotProduct = (theRectangleCorner.X * theAxis.X) + (theRectangleCorner.Y * theAxis.Y);

            // Calculate the Dot Product of (theAxis, theAxis)
            float aNormalizationCoefficient = (theAxis.X * theAxis.X) + (theAxis.Y * theAxis.Y);

            // Calculate a constant that we can use to multiply each axis to get the projection
            float aConstant = aDotProduct / aNormalizationCoefficient;

            // Calculate the minimum projected point
            Vector2 aProjectedVector = new Vector2(aConstant * theAxis.X, aConstant * theAxis.Y);

            // Now calculate the scalar of the projected vector
            float aScalar = (theAxis.X * aProjectedVector.X) + (theAxis.Y * aProjectedVector.Y);

            // The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
            return (int)aScalar;

            #endregion Projecting RectangleCorner onto theAxis
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The source region is taken from the top-left of Game1.t2Collision at the rectangle's
            // own size.
            spriteBatch.Draw(Game1.t2Collision, new Vector2(CollisionRectangle.X, CollisionRectangle.Y),
                new Rectangle(0,0,CollisionRectangle.Width,CollisionRectangle.Height), Color.Red, this.Rotation, this.Origin, 1, SpriteEffects.None, .0001f);
        }

        /// <summary>
        /// Positive angles turn clockwise on screen because Y grows downward. (10, 0) turned about
        /// (0, 0) by a quarter turn gives (0, 10).
        /// </summary>
        private Vector2 RotatePoint(Vector2 thePoint, Vector2 theOrigin, float theRotation)
        {
            Vector2 aRotatedPoint = new Vector2();

            // Calculate the rotated point (rotate about an origin)
            aRotatedPoint.X = (float)(theOrigin.X + ((thePoint.X - theOrigin.X) * Math.Cos(theRotation)) - ((thePoint.Y - theOrigin.Y) * Math.Sin(theRotation)));
            aRotatedPoint.Y = (float)(theOrigin.Y + ((thePoint.Y - theOrigin.Y) * Math.Cos(theRotation)) + ((thePoint.X - theOrigin.X) * Math.Sin(theRotation)));

            return aRotatedPoint;
        }

        /// <summary>
        /// Each corner turns about its own pivot, offset from it by Origin. The signs flip on the
        /// right and bottom edges so that a positive Origin points inward. With a zero Origin the
        /// pivot is the corner itself and the corner comes back unrotated.
        /// </summary>
        public Vector2 UpperLeftCorner()
        {
            Vector2 aVector = new Vector2(CollisionRectangle.Left, CollisionRectangle.Top);
            aVector = RotatePoint(aVector, aVector + this.Origin, Rotation);
            return aVector;
        }
        public Vector2 UpperRightCorner()
        {
            Vector2 aVector = new Vector2(CollisionRectangle.Right, CollisionRectangle.Top);
            aVector = RotatePoint(aVector, aVector + new Vector2(-this.Origin.X, this.Origin.Y), Rotation);
            return aVector;
        }
        public Vector2 LowerLeftCorner()
        {
            Vector2 aVector = new Vector2(CollisionRectangle.Left, CollisionRectangle.Bottom);
            aVector = RotatePoint(aVector, aVector + new Vector2(this.Origin.X, -this.Origin.Y), Rotation);
            return aVector;
        }
        public Vector2 LowerRightCorner()
        {
            Vector2 aVector = new Vector2(CollisionRectangle.Right, CollisionRectangle.Bottom);
            aVector = RotatePoint(aVector, aVector + new Vector2(-this.Origin.X, -this.Origin.Y), Rotation);
            return aVector;
        }

        public int X
        {
            get { return CollisionRectangle.X; }
        }

        public int Y
        {
            get { return CollisionRectangle.Y; }
        }

        public int Width
        {
            get { return CollisionRectangle.Width; }
        }

        public int Height
        {
            get { return CollisionRectangle.Height; }
        }
    }
}
