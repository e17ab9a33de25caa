using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The lines of the workbook's theme (its format scheme's line list), in order: a theme
	/// reference to line n takes the n-th. Null where the theme lists none.
	/// </summary>
	internal class DrawingCollection
	{
		internal ArrayList Lines;

		internal ArrayList GetLines()
		{
			return this.Lines;
		}
	}
}
