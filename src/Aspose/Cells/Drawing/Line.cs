using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The border line of a chart element.
	/// </summary>
	[ComVisible(true)]
	public class Line
	{
		private Color color = Color.Black;

		private bool isVisible = true;

		private WeightType weight = WeightType.HairLine;

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.ShowWithColor(value);
			}
		}

		/// <summary>
		/// False when no line is drawn.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				this.isVisible = value;
			}
		}

		public WeightType Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
			}
		}

		/// <summary>
		/// The width in EMUs, for a line of the theme's line list; -1 where none is set.
		/// </summary>
		internal int WidthInEmu = -1;

		internal bool IsWidthSet()
		{
			return this.WidthInEmu >= 0;
		}

		/// <summary>
		/// Sets the colour, and shows the line.
		/// </summary>
		internal void ShowWithColor(Color value)
		{
			this.color = value;
			this.isVisible = true;
		}
	}
}
