using System;

namespace Aspose.Cells
{
	/// <summary>
	/// A custom view of a worksheet: its window, selections and print settings.
	/// </summary>
	internal class CustomView
	{
		internal Guid guid_0;

		internal PaneCollection paneCollection_0;

		internal PaneSelectionCollection selections;

		internal PageSetup pageSetup_0;

		/// <summary>
		/// The relationship id of the view's printer settings.
		/// </summary>
		internal string string_0;

		internal HorizontalPageBreakCollection horizontalPageBreakCollection_0;

		internal VerticalPageBreakCollection verticalPageBreakCollection_0;

		internal int int_0 = 100;

		internal bool bool_0;

		/// <summary>
		/// True when the view's panes are frozen.
		/// </summary>
		internal bool ArePanesFrozen()
		{
			return this.paneCollection_0 != null && this.paneCollection_0.bool_0;
		}
	}
}
