/*
 * Keeps one cell's style, looked up by index in the workbook's style collection. It starts out
 * shared and is swapped for a private copy before any edit. Bind resets the cache and cell
 * references, so call it before MakeStyleWritable.
 */
using Aspose.Cells;
using App.Formatting.Tokens;
using System;
using System.Collections;

namespace App.Layout
{
	internal class CellStyleHolder
	{
		internal Style CellStyle;

		internal int StyleIndex;

		internal bool IsSharedStyle;

		internal Hashtable StyleCache;

		internal Cell Cell;

		public CellStyleHolder()
		{
			StyleIndex = -1;
			IsSharedStyle = true;
		}

		public CellStyleHolder(int styleIndex, Cells cells)
		{
			Bind(styleIndex, cells);
		}

		public void Bind(int styleIndex, Cells cells)
		{
			IsSharedStyle = true;
			StyleCollection styles = cells.GetWorkbook().GetStyles();
			if (styleIndex >= 0 && styleIndex < styles.Count)
			{
				StyleIndex = styleIndex;
			}
			else
			{
				// A negative or out-of-range index falls back to style 15 instead of failing.
				StyleIndex = 15;
			}
			CellStyle = styles[StyleIndex];
			StyleCache = null;
			Cell = null;
		}

		public void MakeStyleWritable()
		{
			if (IsSharedStyle)
			{
				// The copy keeps the original's owner, and only the first call copies; later calls
				// reuse the private copy.
				IsSharedStyle = false;
				Style style = new Style(CellStyle.GetOwner());
				style.Copy(CellStyle);
				CellStyle = style;
			}
		}
	}
}
