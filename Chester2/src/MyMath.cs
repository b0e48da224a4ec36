/*
 * Returns a random double in [min, max) from one shared Random.
 */
using System;

namespace Chester2
{
	class MyMath
	{

		private static Random m_Rand = new Random();
		public static double RandomNumber(double min, double max)
		{
			return (max - min) * m_Rand.NextDouble() + min;
		}
	}
}
