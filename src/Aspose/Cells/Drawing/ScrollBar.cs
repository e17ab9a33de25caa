using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A scroll bar form control: a value between Min and Max.
	/// </summary>
	[ComVisible(true)]
	public class ScrollBar : Shape
	{
		private int currentValue;

		private int min;

		private int max = 100;

		internal ScrollBar(ShapeCollection shapes) : base(shapes, MsoDrawingType.ScrollBar, shapes)
		{
		}

		public int CurrentValue
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				this.currentValue = value;
			}
		}

		public int Min
		{
			get
			{
				return this.min;
			}
			set
			{
				this.min = value;
			}
		}

		public int Max
		{
			get
			{
				return this.max;
			}
			set
			{
				this.max = value;
			}
		}
	}
}
