/*
 * One border side: a line type and its own color object.
 */
using Aspose.Cells;

namespace App.Conditional
{
	internal class BorderSide
	{
		internal CellBorderType LineType;

		internal InternalColor Color = new InternalColor(false);
	}
}
