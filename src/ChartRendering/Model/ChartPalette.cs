using System.Drawing;

namespace ChartRendering.Model
{
	/// <summary>
	/// The colours a chart gives points when their colours vary, taken in turn.
	/// </summary>
	internal class ChartPalette
	{
		private Color[] colors;

		internal ChartPalette(Color[] colors)
		{
			this.colors = colors;
		}

		internal Color GetColor(int index)
		{
			return this.colors[index % this.colors.Length];
		}
	}
}
