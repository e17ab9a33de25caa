using System.Collections;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// What the conditional formats give one cell: the style of the first cell-value rule that
	/// holds, the cell's style with that rule's fill, and the colour-scale, data-bar and icon-set
	/// results keyed "ColorScaledStyle", "DataBarStyle" and "IconSetStyle".
	/// </summary>
	internal class ConditionalStyleData
	{
		/// <summary>
		/// The matching rule's style; null when no cell-value rule holds.
		/// </summary>
		internal Style ruleStyle;

		/// <summary>
		/// The style the cell shows with.
		/// </summary>
		internal Style cellStyle;

		/// <summary>
		/// Null when no colour scale, data bar or icon set applies.
		/// </summary>
		internal Hashtable formatResults;
	}
}
