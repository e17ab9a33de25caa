using System.Drawing;
using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// The line of a chart element as the renderer reads it: colour, weight and dash.
	/// </summary>
	internal class ChartLineFormat
	{
		internal FormattingMode Formatting;

		internal Color Color;

		internal ChartLineStyle LineStyle = new ChartLineStyle();

		internal bool IsVisible
		{
			get
			{
				return this.Formatting != FormattingMode.None;
			}
		}

		/// <summary>
		/// A visible line of some weight; outlines are only drawn then.
		/// </summary>
		internal bool HasLine()
		{
			return this.IsVisible && this.LineStyle.Width > 0;
		}

		/// <summary>
		/// True when both lines draw the same, so a run of points can share one stroke.
		/// </summary>
		internal bool DrawsSameAs(ChartLineFormat other)
		{
			return other != null && this.Formatting == other.Formatting && this.Color.ToArgb() == other.Color.ToArgb() && this.LineStyle.Width == other.LineStyle.Width && this.LineStyle.DashStyle == other.LineStyle.DashStyle;
		}
	}
}
