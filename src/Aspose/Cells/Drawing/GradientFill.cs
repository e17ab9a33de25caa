using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A gradient fill: its stops, its shape, where it starts and its angle.
	/// </summary>
	[ComVisible(true)]
	public class GradientFill
	{
		internal GradientFill(Workbook workbook)
		{
			this.workbook = workbook;
			this.stops = new GradientStopCollection(this);
		}

		public GradientStopCollection GradientStops
		{
			get
			{
				return this.stops;
			}
		}

		public GradientFillType FillType
		{
			get
			{
				return this.fillType;
			}
			set
			{
				this.fillType = value;
			}
		}

		public GradientDirectionType DirectionType
		{
			get
			{
				return this.directionType;
			}
			set
			{
				this.directionType = value;
			}
		}

		/// <summary>
		/// The angle of a linear gradient, in degrees clockwise from left to right.
		/// </summary>
		public int Angle
		{
			get
			{
				return this.angle;
			}
			set
			{
				this.angle = value;
			}
		}

		internal Workbook workbook;

		/// <summary>
		/// Set when the gradient keeps its angle as the shape turns.
		/// </summary>
		internal bool bool_0;

		private GradientStopCollection stops;

		private GradientFillType fillType;

		private GradientDirectionType directionType;

		private int angle;
	}
}
