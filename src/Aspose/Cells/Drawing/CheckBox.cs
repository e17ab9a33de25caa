using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A check box form control.
	/// </summary>
	[ComVisible(true)]
	public class CheckBox : Shape
	{
		private CheckValueType checkedValue;

		internal CheckBox(ShapeCollection shapes) : base(shapes, MsoDrawingType.CheckBox, shapes)
		{
		}

		/// <summary>
		/// Whether the box is ticked, clear or mixed.
		/// </summary>
		public CheckValueType CheckedValue
		{
			get
			{
				return this.checkedValue;
			}
			set
			{
				this.checkedValue = value;
			}
		}
	}
}
