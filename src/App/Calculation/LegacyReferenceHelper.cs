using System;

namespace App.Calculation
{
	/// <summary>
	/// Tells a cell reference in A1 text.
	/// </summary>
	internal class LegacyReferenceHelper
	{
		/// <summary>
		/// Whether the text is one A1 cell name, $ signs allowed ("B3", "$B$3").
		/// </summary>
		internal static bool IsCellName(string text)
		{
			int row;
			int column;
			return ValueConverter.CellNameToIndex(text, out row, out column);
		}
	}
}
