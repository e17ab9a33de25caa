/*
 * Data holder for one page region with no logic of its own. It records row and column ranges,
 * column widths, edges, margins, scale factors, repeated row and column spans, row and column
 * break lists, and bounds.
 */
using System.Collections;
using System.Drawing;
using CellWriting;

namespace ArabicShaping
{
	internal class PageLayout
	{
		public int RowIndex;

		public int ColumnIndex;

		public LayoutStruct Layout;

		internal double[] ColumnWidths;

		internal int FirstRow;

		internal int LastRow;

		internal int FirstColumn;

		internal int LastColumn;

		internal double Left;

		internal double Top;

		internal double Right;

		internal double Bottom;

		internal double ScaleX;

		internal double ScaleY;

		internal ArrayList RowBreaks;

		internal int RepeatRowStart;

		internal int RepeatRowEnd;

		internal int RepeatColumnStart;

		internal int RepeatColumnEnd;

		internal ArrayList ColumnBreaks;

		internal RectangleF Bounds;

		internal double MarginLeft;

		internal double MarginTop;

		internal double MarginRight;

		internal double MarginBottom;
	}
}
