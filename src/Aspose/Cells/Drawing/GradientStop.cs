using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// One colour stop of a gradient fill: its place from 0 to 100, its colour and its alpha
	/// from 0 (clear) to 100 (opaque).
	/// </summary>
	[ComVisible(true)]
	public class GradientStop
	{
		internal GradientStop(GradientStopCollection stops)
		{
			this.stops = stops;
			this.internalColor = new InternalColor(true);
		}

		public double Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		/// <summary>
		/// The stop's colour, read from and written to the stop.
		/// </summary>
		public CellsColor CellsColor
		{
			get
			{
				CellsColor color = new CellsColor(this.stops.GradientFill.workbook);
				color.internalColor = this.internalColor;
				return color;
			}
			set
			{
				this.internalColor = value.internalColor;
			}
		}

		internal int GetAlpha()
		{
			return this.alpha;
		}

		internal void SetAlpha(int value)
		{
			this.alpha = value;
		}

		/// <summary>
		/// Whether another stop has the same place, colour and alpha.
		/// </summary>
		internal bool IsSameStop(GradientStop other)
		{
			return this.position == other.position && this.alpha == other.alpha && this.internalColor.IsEqualTo(other.internalColor);
		}

		internal void Copy(GradientStop source)
		{
			this.position = source.position;
			this.alpha = source.alpha;
			this.internalColor = new InternalColor(true);
			this.internalColor.CopyFrom(source.internalColor);
		}

		internal InternalColor internalColor;

		private GradientStopCollection stops;

		private double position;

		private int alpha = 100;
	}
}
