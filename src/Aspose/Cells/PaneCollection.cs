using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The panes of a split or frozen window: where the split lies and which pane is active.
	/// </summary>
	[ComVisible(true)]
	public class PaneCollection
	{
		/// <summary>
		/// The split: columns and rows left of and above it (frozen) or its offsets in twips.
		/// </summary>
		internal bool bool_0;

		internal double double_0;

		internal double double_1;

		internal int int_0;

		internal int int_1;

		/// <summary>
		/// The active pane: 0 bottom right, 1 top right, 2 bottom left, 3 top left.
		/// </summary>
		internal int activePane = 3;

		internal PaneCollection()
		{
		}
	}
}
