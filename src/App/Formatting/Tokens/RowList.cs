/*
 * Holds a sheet's stored rows as ElementStore objects in an ArrayList sorted by ascending Index.
 * GetRow is the path that adds rows here: it returns an existing row or inserts a new one at its
 * sorted place. That order is what FindRow, FirstRowInRange and the key search behind
 * LowerBoundIndex depend on. Reads never create rows, while SetValue creates the row before
 * storing the value.
 */
using System;
using System.Collections;
using App.Layout;
using App.Records;
using ArrayCollections;
using App.Calculation;

namespace App.Formatting.Tokens
{
	internal class RowList : IKeyedList
	{
		internal ArrayList rows;

		internal RowMetadata metadata;

		public int Count => rows.Count;

		/// <summary>
		/// Exposes each row's Index as its key so ArraySearch.IndexOfSorted can binary-search this
		/// list.
		/// </summary>
		public int GetKey(int index)
		{
			return ((ElementStore)rows[index]).Index;
		}

		/// <summary>
		/// Created on first request; Copy does not carry it over.
		/// </summary>
		internal RowMetadata GetMetadata()
		{
			if (metadata == null)
			{
				metadata = new RowMetadata();
			}
			return metadata;
		}

		internal RowList()
		{
			rows = new ArrayList();
		}

		/// <summary>
		/// Builds one new ElementStore per source row, in the same order, each filled by
		/// ElementStore.Copy.
		/// </summary>
		internal void Copy(RowList source)
		{
			rows = new ArrayList(source.rows.Count);
			for (int i = 0; i < source.rows.Count; i++)
			{
				ElementStore row = (ElementStore)source.rows[i];
				ElementStore copy = new ElementStore(row.Index);
				rows.Add(copy);
				copy.Copy(row);
			}
		}

		/// <summary>
		/// An empty list reports 0 here and in MinRow, the same as a list whose row is 0, so
		/// HasRows tells them apart.
		/// </summary>
		internal int MaxRow
		{
			get
			{
				if (rows.Count == 0)
				{
					return 0;
				}
				return ((ElementStore)rows[rows.Count - 1]).Index;
			}
		}

		internal int MinRow
		{
			get
			{
				if (rows.Count == 0)
				{
					return 0;
				}
				return ((ElementStore)rows[0]).Index;
			}
		}

		internal bool HasRows()
		{
			return rows.Count != 0;
		}

		/// <summary>
		/// Because rows are sorted, the scan stops at the first index above endRow; e.g. indexes 2,
		/// 5, 9 with range 3..8 return position 1.
		/// </summary>
		internal int FirstRowInRange(int startRow, int endRow)
		{
			if (rows.Count == 0)
			{
				return -1;
			}
			int i = 0;
			while (i < rows.Count)
			{
				ElementStore row = (ElementStore)rows[i];
				if (row.Index <= endRow)
				{
					if (row.Index >= startRow)
					{
						return i;
					}
					i++;
					continue;
				}
				return -1;
			}
			return -1;
		}

		/// <summary>
		/// Checking the last row first answers any request at or above the highest index without a
		/// binary search.
		/// </summary>
		internal ElementStore FindRow(int rowIndex)
		{
			if (rows.Count == 0)
			{
				return null;
			}
			int i = 0;
			int num = rows.Count - 1;
			int num2 = 0;
			ElementStore row = (ElementStore)rows[num];
			if (row.Index == rowIndex)
			{
				return row;
			}
			if (row.Index < rowIndex)
			{
				return null;
			}
			while (i <= num)
			{
				num2 = (i + num) / 2;
				row = (ElementStore)rows[num2];
				if (row.Index == rowIndex)
				{
					return row;
				}
				if (row.Index < rowIndex)
				{
					i = num2 + 1;
				}
				else
				{
					num = num2 - 1;
				}
			}
			return null;
		}

		internal ElementStore RowAt(int position)
		{
			return (ElementStore)rows[position];
		}

		/// <summary>
		/// The range views read a negative result as -(insertion point) - 1.
		/// </summary>
		internal int LowerBoundIndex(int rowIndex)
		{
			return ArraySearch.IndexOfSorted(this, rowIndex, 0);
		}

		/// <summary>
		/// Null when the row is missing or when the column left in the cell after FindCellEntry is
		/// not the one asked for.
		/// </summary>
		internal CellValue GetCell(int rowIndex, int columnIndex)
		{
			ElementStore row = FindRow(rowIndex);
			if (row != null)
			{
				CellValue cell = new CellValue(columnIndex);
				int num = row.FindCellEntry(cell, -1, -1, false, true);
				if (cell.Column == columnIndex)
				{
					// The column is moved back by one before SeekCell is called with the found
					// position.
					cell.Column = (short)(cell.Column - 1);
					row.SeekCell(num, cell);
					return cell;
				}
			}
			return null;
		}

		internal object GetValue(int rowIndex, int columnIndex)
		{
			ElementStore row = FindRow(rowIndex);
			if (row != null)
			{
				return row.GetValue(columnIndex);
			}
			return null;
		}

		/// <summary>
		/// After a failed search, num2 is the last probed position and the new row goes after it
		/// when that row's index is smaller, otherwise at it. E.g. indexes 2, 5, 9 and request 7
		/// probe 5 then 9, so 7 goes in at position 2.
		/// </summary>
		internal ElementStore GetRow(int rowIndex)
		{
			ElementStore created;
			if (rows.Count == 0)
			{
				created = new ElementStore(rowIndex);
				rows.Add(created);
				return created;
			}
			int i = 0;
			int num = rows.Count - 1;
			int num2 = 0;
			ElementStore row = (ElementStore)rows[num];
			if (row.Index == rowIndex)
			{
				return row;
			}
			if (row.Index < rowIndex)
			{
				ElementStore appended = new ElementStore(rowIndex);
				rows.Add(appended);
				return appended;
			}
			while (i <= num)
			{
				num2 = (i + num) / 2;
				row = (ElementStore)rows[num2];
				if (row.Index == rowIndex)
				{
					return row;
				}
				if (row.Index < rowIndex)
				{
					i = num2 + 1;
				}
				else
				{
					num = num2 - 1;
				}
			}
			created = new ElementStore(rowIndex);
			if (row.Index < rowIndex)
			{
				rows.Insert(num2 + 1, created);
			}
			else
			{
				rows.Insert(num2, created);
			}
			return created;
		}

		internal void SetValue(int rowIndex, int columnIndex, object value)
		{
			ElementStore row = GetRow(rowIndex);
			row.Add(columnIndex, value);
		}
	}
}
