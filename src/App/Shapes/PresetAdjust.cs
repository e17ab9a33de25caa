using System;

namespace App.Shapes
{
	/// <summary>
	/// Reads the adjust values of a shape's preset geometry, falling back to the preset's default
	/// where the shape gives none.
	/// </summary>
	internal static class PresetAdjust
	{
		/// <summary>
		/// Adjust value index as a fraction: the stored value (or defaultValue) over 100000.
		/// </summary>
		internal static float Get(ShapeElement shape, int index, int defaultValue)
		{
			return PresetAdjust.GetRaw(shape, index, defaultValue) / 100000f;
		}

		/// <summary>
		/// Adjust value index as an angle in degrees: the stored value (or defaultValue) is in
		/// 60000ths of a degree.
		/// </summary>
		internal static float GetAngle(ShapeElement shape, int index, int defaultValue)
		{
			return PresetAdjust.GetRaw(shape, index, defaultValue) / 60000f;
		}

		private static float GetRaw(ShapeElement shape, int index, int defaultValue)
		{
			if (shape.adjustValues != null && index < shape.adjustValues.Values.Count)
			{
				return Convert.ToSingle(shape.adjustValues.Values[index]);
			}
			return defaultValue;
		}
	}
}
