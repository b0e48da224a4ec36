/*
 * Returns a uniform random double in [min, max) by scaling one shared Random's NextDouble; for
 * example, min 2 and max 5 at 0.5 gives 3.5.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    class MyMath
    {
        private static Random m_Rand = new Random();
        public MyMath()
        {

        }

        public static double RandomNumber(double min, double max)
        {
            return (max - min) * m_Rand.NextDouble() + min;
        }
    }
}
