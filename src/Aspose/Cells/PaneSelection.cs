using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// A selection in one pane of a window: the active cell and the selected areas (CellArea).
	/// </summary>
	internal class PaneSelection
	{
		internal int int_0;

		internal int int_1;

		internal int int_2;

		internal int int_3 = 3;

		internal ArrayList areas = new ArrayList();
	}
}
