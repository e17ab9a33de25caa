using System;

namespace Aspose.Cells
{
	/// <summary>
	/// A custom view of a worksheet: its window, selections and print settings.
	/// </summary>
	internal class CustomView
	{
		internal Guid guid_0;

		internal PaneCollection panes;

		internal PaneSelectionCollection selections;

		internal PageSetup pageSetup;

		/// <summary>
		/// The relationship id of the view's printer settings.
		/// </summary>
		internal string printerSettingsId;

		internal HorizontalPageBreakCollection horizontalPageBreaks;

		internal VerticalPageBreakCollection verticalPageBreaks;

		internal int int_0 = 100;

		internal bool bool_0;

		/// <summary>
		/// True when the view's panes are frozen.
		/// </summary>
		internal bool ArePanesFrozen()
		{
			return this.panes != null && this.panes.bool_0;
		}
	}
}
