using System;

namespace App.Shapes
{
	/// <summary>
	/// Converts angles between degrees and radians for the shape painters.
	/// </summary>
	internal static class AngleMath
	{
		internal static double ToRadians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		internal static double RadiansToDegrees(double radians)
		{
			return radians * 180.0 / Math.PI;
		}
	}
}
