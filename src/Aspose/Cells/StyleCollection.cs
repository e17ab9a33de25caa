using System.Collections.Generic;

namespace Aspose.Cells
{
	/// <summary>
	/// The workbook's table of styles that cells refer to by index; the first 16 entries are the
	/// default style, entry 15 being the one a cell without its own takes.
	/// </summary>
	internal class StyleCollection
	{
		private readonly List<Style> styles = new List<Style>();

		internal StyleCollection(WorksheetCollection worksheets)
		{
			for (int i = 0; i < 16; i++)
			{
				this.styles.Add(new Style(worksheets));
			}
		}

		internal int Count
		{
			get
			{
				return this.styles.Count;
			}
		}

		internal Style this[int index]
		{
			get
			{
				return this.styles[index];
			}
		}

		/// <summary>
		/// The index of style in the table, added when it is not there yet.
		/// </summary>
		internal int IndexOf(Style style)
		{
			int index = this.styles.IndexOf(style);
			if (index < 0)
			{
				index = this.styles.Count;
				this.styles.Add(style);
			}
			return index;
		}

		/// <summary>
		/// The entries' custom number format codes, each once, in the order of first use; the
		/// styles part numbers them from 164 in this order.
		/// </summary>
		internal System.Collections.ArrayList GetCustomFormats()
		{
			System.Collections.ArrayList codes = new System.Collections.ArrayList();
			for (int i = 0; i < this.styles.Count; i++)
			{
				if (this.styles[i].Custom != null && !codes.Contains(this.styles[i].Custom))
				{
					codes.Add(this.styles[i].Custom);
				}
			}
			return codes;
		}

		/// <summary>
		/// Drops the entries no cell, row or column uses and gives each old index its new one.
		/// Element 0 holds the highest index that stays as it is; null when nothing is dropped.
		/// </summary>
		internal int[] BuildIndexMap()
		{
			bool[] used = this.MarkUsed();
			int first = 16;
			while (first < used.Length && used[first])
			{
				first++;
			}
			if (first == used.Length)
			{
				return null;
			}
			int[] map = new int[used.Length];
			map[0] = first - 1;
			int next = first;
			for (int i = first; i < used.Length; i++)
			{
				map[i] = used[i] ? next++ : 15;
				if (used[i])
				{
					this.styles[map[i]] = this.styles[i];
				}
			}
			this.styles.RemoveRange(next, this.styles.Count - next);
			return map;
		}

		/// <summary>
		/// Per entry, the row border flags it gives (thick top or bottom borders); null, for the
		/// styles keep no borders and so give none.
		/// </summary>
		internal byte[] BuildFlagTable()
		{
			return null;
		}

		/// <summary>
		/// Which entries the cells, rows and columns of every sheet refer to.
		/// </summary>
		private bool[] MarkUsed()
		{
			bool[] used = new bool[this.styles.Count];
			WorksheetCollection sheets = this.styles[15].GetOwner();
			for (int i = 0; i < sheets.Count; i++)
			{
				Cells cells = sheets[i].Cells;
				for (int j = -1; j < cells.Columns.Count; j++)
				{
					Column column = j < 0 ? cells.Columns.defaultColumn : cells.Columns.GetColumnByIndex(j);
					if (column != null && column.GetStyleIndex() > -1)
					{
						used[column.GetStyleIndex()] = true;
					}
				}
				App.Layout.RowStore rows = cells.GetRowStore();
				App.Layout.ICellEnumerator rowCursor = rows.CreateCursor();
				int position;
				while ((position = rowCursor.MoveNext()) >= 0)
				{
					App.Layout.RowData row = rows.GetRow(position);
					used[Row.GetStyleIndex(row)] = true;
					if (row.Count == 0)
					{
						continue;
					}
					App.Layout.ICellEnumerator cellCursor = row.CreateCursor();
					int index;
					while ((index = cellCursor.MoveNext()) >= 0)
					{
						int style = row.FindCellIndex(index);
						if (style > -1)
						{
							used[style] = true;
						}
					}
				}
			}
			return used;
		}
	}
}
