using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// A gradient fill of a style: "linear" or "path", its angle (shading), the path's
	/// rectangle (augment, x, y, bottom) and its stops. Styles keep no gradient fills yet
	/// (Style.IsGradient is false), so Load gives a linear gradient without stops.
	/// </summary>
	internal class GradientData
	{
		internal string type = "linear";

		internal double shading;

		internal double augment;

		internal double x;

		internal double y;

		internal double bottom;

		internal double[] stoppoints;

		internal InternalColor[] stopColors;

		internal static GradientData Load(Style style)
		{
			return new GradientData();
		}

		/// <summary>
		/// Two nulls are equal; else both are given, with the same kind, geometry and stops.
		/// </summary>
		internal static bool AreEqual(GradientData first, GradientData second)
		{
			if (first == null || second == null)
			{
				return first == second;
			}
			if (first.type != second.type || first.shading != second.shading || first.augment != second.augment || first.x != second.x || first.y != second.y || first.bottom != second.bottom)
			{
				return false;
			}
			int count = first.stoppoints == null ? 0 : first.stoppoints.Length;
			if (count != (second.stoppoints == null ? 0 : second.stoppoints.Length))
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				if (first.stoppoints[i] != second.stoppoints[i] || !first.stopColors[i].IsEqualTo(second.stopColors[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
