using System;
using System.Drawing;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The colour a colour scale gives a cell's number: below the lowest threshold the lowest
	/// colour, above the highest the highest, and between two thresholds each channel blended in
	/// proportion, so half way from red (255, 0, 0) to green (0, 128, 0) is (128, 64, 0).
	/// </summary>
	internal class ColorScaleStyleData
	{
		internal ColorScale colorScale;

		private double value;

		private double[] numbers;

		private Cell cell;

		internal ColorScaleStyleData(ColorScale colorScale, Cell cell, double value, double[] numbers)
		{
			this.colorScale = colorScale;
			this.cell = cell;
			this.value = value;
			this.numbers = numbers;
		}

		/// <summary>
		/// The colour of a 2-colour scale, from MinColor to MaxColor.
		/// </summary>
		internal Color GetTwoColorScaleColor()
		{
			double low = this.colorScale.MinCfvo.Resolve(this.numbers, this.cell);
			double high = this.colorScale.MaxCfvo.Resolve(this.numbers, this.cell);
			return Blend(this.colorScale.MinColor, this.colorScale.MaxColor, low, high);
		}

		/// <summary>
		/// The colour of a 3-colour scale, from MinColor through MidColor to MaxColor.
		/// </summary>
		internal Color GetThreeColorScaleColor()
		{
			double low = this.colorScale.MinCfvo.Resolve(this.numbers, this.cell);
			double mid = this.colorScale.MidCfvo.Resolve(this.numbers, this.cell);
			double high = this.colorScale.MaxCfvo.Resolve(this.numbers, this.cell);
			if (this.value <= mid)
			{
				return Blend(this.colorScale.MinColor, this.colorScale.MidColor, low, mid);
			}
			return Blend(this.colorScale.MidColor, this.colorScale.MaxColor, mid, high);
		}

		private Color Blend(Color from, Color to, double low, double high)
		{
			if (double.IsNaN(low) || double.IsNaN(high))
			{
				return Color.Empty;
			}
			if (this.value <= low || high <= low)
			{
				return from;
			}
			if (this.value >= high)
			{
				return to;
			}
			double part = (this.value - low) / (high - low);
			return Color.FromArgb(Mix(from.A, to.A, part), Mix(from.R, to.R, part), Mix(from.G, to.G, part), Mix(from.B, to.B, part));
		}

		private static int Mix(int from, int to, double part)
		{
			return (int)Math.Round(from + (to - from) * part, MidpointRounding.AwayFromZero);
		}
	}
}
