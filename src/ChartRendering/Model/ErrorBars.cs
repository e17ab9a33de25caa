using System;
using System.Collections;
using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// The error bars of a series: how their amount is found, which ends are drawn, and the
	/// anchors the series layout records for drawing them afterwards.
	/// </summary>
	internal class ErrorBars
	{
		internal ErrorBarType2 Type = ErrorBarType2.FixedValue;

		internal ErrorBarDisplayType2 DisplayType = ErrorBarDisplayType2.Both;

		internal double Amount = 1.0;

		/// <summary>
		/// The custom minus and plus amounts, one per point; an entry may be a number or a text.
		/// </summary>
		internal IList MinusValue = new ArrayList();

		internal IList PlusValue = new ArrayList();

		internal bool ShowMarkerTTop = true;

		internal ChartLineFormat lineFormat = new ChartLineFormat();

		/// <summary>
		/// True for Y error bars, drawn vertically; X error bars run horizontally.
		/// </summary>
		internal bool isVertical = true;

		/// <summary>
		/// The DropLinePoint anchors recorded by AddAnchor.
		/// </summary>
		internal IList anchors = new ArrayList();

		internal void AddAnchor(System.Drawing.PointF point, float minusLength, float plusLength)
		{
			this.anchors.Add(new DropLinePoint(point, minusLength, plusLength));
		}

		internal ChartLineFormat GetLineFormat()
		{
			return this.lineFormat;
		}

		/// <summary>
		/// A custom amount as a number; a blank or a text that is no number counts as 0.
		/// </summary>
		internal double ToAmount(object value)
		{
			if (value == null)
			{
				return 0.0;
			}
			if (value is string)
			{
				double parsed;
				return double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed) ? parsed : 0.0;
			}
			try
			{
				return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (InvalidCastException)
			{
				return 0.0;
			}
		}

		internal bool IsVertical()
		{
			return this.isVertical;
		}
	}
}
