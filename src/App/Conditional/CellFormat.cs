/*
 * A plain bag of cell alignment, protection and per-side border line settings, plus flags saying
 * which setting groups apply.
 */
using Aspose.Cells;

namespace App.Conditional
{
	internal class CellFormat
	{
		/// <summary>
		/// Starts at -1 rather than 0, like ForegroundColorIndex below.
		/// </summary>
		internal int Rotation = -1;

		internal bool WrapText = false;

		internal TextAlignmentType HorizontalAlignment = TextAlignmentType.General;

		internal TextAlignmentType VerticalAlignment = TextAlignmentType.Center;

		internal int IndentLevel = 0;

		internal bool ShrinkToFit = false;

		internal int Orientation = 0;

		internal bool Justified = false;

		internal bool IsLocked = true;

		internal bool IsHidden = false;

		internal bool QuotePrefix;

		internal bool Merged;

		/// <summary>
		/// Border line values are shorts starting at zero: one per side, plus the diagonal.
		/// </summary>
		internal short LeftBorderLine = 0;

		internal short RightBorderLine = 0;

		internal short TopBorderLine = 0;

		internal short BottomBorderLine = 0;

		internal short DiagonalBorderLine = 0;

		internal short ForegroundColorIndex = -1;

		internal TextDirectionType TextDirection;

		/// <summary>
		/// All the Apply flags start false, so each must be set explicitly for its group to count.
		/// </summary>
		internal bool ApplyFont = false;

		internal bool ApplyNumberFormat = false;

		internal bool ApplyBorder = false;

		internal bool ApplyFill = false;

		internal bool ApplyAlignment = false;

		internal bool ApplyProtection = false;
	}
}
