using System;
using System.Collections;
using System.Drawing;

namespace Colors
{
	/// <summary>
	/// The transforms of a colour, applied in order; each level is in 100000ths.
	/// </summary>
	internal class TintTransformList
	{
		private ArrayList entries = new ArrayList();

		internal int Count
		{
			get
			{
				return this.entries.Count;
			}
		}

		internal LevelEntry this[int index]
		{
			get
			{
				return (LevelEntry)this.entries[index];
			}
		}

		internal void Add(GradientStopKind kind, int level)
		{
			this.entries.Add(new LevelEntry(kind, level));
		}

		internal void Add(LevelEntry entry)
		{
			this.entries.Add(entry);
		}

		internal void RemoveAt(int index)
		{
			this.entries.RemoveAt(index);
		}

		/// <summary>
		/// The level of the first entry of kind, or defaultValue when there is none.
		/// </summary>
		internal int GetValue(GradientStopKind kind, int defaultValue)
		{
			foreach (LevelEntry entry in this.entries)
			{
				if (entry.Kind == kind)
				{
					return entry.Level;
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Sets the level of the first entry of kind, adding one when there is none.
		/// </summary>
		internal void SetValue(GradientStopKind kind, int level)
		{
			foreach (LevelEntry entry in this.entries)
			{
				if (entry.Kind == kind)
				{
					entry.Level = level;
					return;
				}
			}
			this.Add(kind, level);
		}

		internal void Copy(TintTransformList source)
		{
			this.entries.Clear();
			foreach (LevelEntry entry in source.entries)
			{
				this.entries.Add(new LevelEntry(entry.Kind, entry.Level));
			}
		}

		/// <summary>
		/// Same kinds and levels in the same order.
		/// </summary>
		internal bool IsEqualTo(TintTransformList other)
		{
			if (other.Count != this.Count)
			{
				return false;
			}
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Kind != other[i].Kind || this[i].Level != other[i].Level)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Applies every transform to color in order. A tint on a shape colour works in linear
		/// light; on a cell colour it moves HSL lightness toward white (positive) or black
		/// (negative), so tint 0.4 turns lightness 0.5 into 0.7.
		/// </summary>
		internal Color Apply(Color color, bool isShapeColor)
		{
			foreach (LevelEntry entry in this.entries)
			{
				double level = entry.Level / 100000.0;
				switch (entry.Kind)
				{
					case GradientStopKind.Tint:
						color = isShapeColor ? ColorMath.AdjustLinearBrightness(color, level) : ColorMath.AdjustHslLightness(color, level);
						break;
					case GradientStopKind.Shade:
						color = ColorMath.ScaleLinearBrightness(color, level);
						break;
					case GradientStopKind.LumMod:
					case GradientStopKind.Darken:
						color = ColorMath.ScaleLightness(color, level);
						break;
					case GradientStopKind.LumOff:
					case GradientStopKind.Lighten:
						color = ColorMath.OffsetLightness(color, level);
						break;
					case GradientStopKind.Alpha:
						color = Color.FromArgb((int)Math.Round(255.0 * Math.Max(0.0, Math.Min(1.0, level)), MidpointRounding.AwayFromZero), color);
						break;
				}
			}
			return color;
		}
	}
}
