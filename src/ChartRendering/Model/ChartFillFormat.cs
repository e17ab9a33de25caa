using System.Drawing;
using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// The area fill of a chart element as the renderer reads it: a solid foreground colour, a
	/// background colour for hatches, or a gradient.
	/// </summary>
	internal class ChartFillFormat
	{
		internal FormattingMode Formatting;

		internal Color ForegroundColor;

		internal Color BackgroundColor;

		internal bool InvertIfNegative;

		/// <summary>
		/// True while a point takes InvertIfNegative from its series rather than from here.
		/// </summary>
		internal bool InheritsInvertIfNegative = true;

		internal ChartGradient gradient;

		internal void SetForegroundColor(Color color)
		{
			this.ForegroundColor = color;
		}

		/// <summary>
		/// True when nothing is painted, so text over the element lies on whatever is below.
		/// </summary>
		internal bool IsNoFill()
		{
			return this.Formatting == FormattingMode.None;
		}

		internal bool HasGradient()
		{
			return this.Formatting == FormattingMode.Gradient && this.gradient != null;
		}

		internal ChartGradient GetGradient()
		{
			return this.gradient;
		}
	}
}
