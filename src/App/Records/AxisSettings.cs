/*
 * Plain holder for a category and a value axis, with visibility flags, title, label and number
 * formats, formula and source range text.
 */
using Aspose.Cells;
using Aspose.Cells.Charts;

namespace App.Records {
	internal class AxisSettings {
		internal Axis categoryAxis;

		internal Axis valueAxis;

		internal bool isVisible = true;

		internal bool isHidden;

		internal string title;

		internal string labelFormat;

		internal string numberFormat;

		internal string formula;

		internal string sourceRange;
	}
}
