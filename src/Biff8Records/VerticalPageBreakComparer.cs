/*
 * Orders VerticalPageBreak objects by Column and then by StartRow, for non-generic IComparer
 * sorts.
 */
using System.Collections;
using Aspose.Cells;

namespace Biff8Records
{
	internal class VerticalPageBreakComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			VerticalPageBreak verticalPageBreak = (VerticalPageBreak)x;
			VerticalPageBreak verticalPageBreak2 = (VerticalPageBreak)y;
			if (verticalPageBreak.Column > verticalPageBreak2.Column)
			{
				return 1;
			}
			else if (verticalPageBreak.Column == verticalPageBreak2.Column)
			{
				if (verticalPageBreak.StartRow > verticalPageBreak2.StartRow)
				{
                    return 1;
				}
				else
				{
					// Breaks with equal Column and StartRow also get -1, so this never returns 0.
					return -1;
				}
			}
			else
			{
				return -1;
			}
		}
	}
}
