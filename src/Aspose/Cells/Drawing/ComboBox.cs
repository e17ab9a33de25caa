using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A drop-down list form control: its items are the cells of InputRange, and its linked cell
	/// holds the 1-based position of the item chosen.
	/// </summary>
	[ComVisible(true)]
	public class ComboBox : Shape
	{
		internal ComboBox(ShapeCollection shapes) : base(shapes, MsoDrawingType.ComboBox, shapes)
		{
		}

		/// <summary>
		/// The text of the item the linked cell chooses; null when there is no linked cell, no
		/// input range, or the cell's number names no item.
		/// </summary>
		public string SelectedValue
		{
			get
			{
				Cell cell = this.GetLinkedCell();
				Range range = this.GetInputRange();
				if (cell == null || range == null || cell.Type != CellValueType.IsNumeric)
				{
					return null;
				}
				int position = cell.IntValue;
				if (position < 1 || position > range.RowCount)
				{
					return null;
				}
				Cell item = range[position - 1, 0];
				return item == null ? "" : item.StringValue;
			}
		}
	}
}
