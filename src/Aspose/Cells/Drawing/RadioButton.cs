using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// An option button form control.
	/// </summary>
	[ComVisible(true)]
	public class RadioButton : Shape
	{
		private bool isChecked;

		internal RadioButton(ShapeCollection shapes) : base(shapes, MsoDrawingType.RadioButton, shapes)
		{
		}

		public bool IsChecked
		{
			get
			{
				return this.isChecked;
			}
			set
			{
				this.isChecked = value;
			}
		}
	}
}
