/*
 * List box control whose items are the rows of its input range, with the selection kept as a list
 * of ushort indexes. SelectedIndex updates the linked cell, if any, then replaces the selection
 * with one index. SelectedItem adds or removes single indexes for non-single selection and
 * otherwise goes through SelectedIndex. SelectedCells maps the indexes to cells in the input
 * range's first column.
 */
namespace Aspose.Cells.Drawing
{
	using App.Formatting.Tokens;
	using App.Calculation;
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class ListBox : Shape
	{
		private ArrayList selectedIndexes;
		private bool shadow;
		private SelectionType selectionType;
		private int firstIndex;
		private int lastIndex;
		private int anchorIndex;
		private int incrementalChange = 1;
		private int pageChange = 8;

		internal ListBox(Aspose.Cells.Drawing.ShapeCollection collection) : base(collection, Aspose.Cells.Drawing.MsoDrawingType.ListBox, collection)
		{
		}

		public int ItemCount
		{
			get
			{
				// Without input range tokens, or when they resolve to no range, there are no
				// items; otherwise the count is the range's row count.
				if (this.inputRangeTokens == null)
				{
					return 0;
				}
				Range range = this.GetInputRange();
				if (range == null)
				{
					return 0;
				}
				return range.RowCount;
			}
		}
		public int SelectedIndex
		{
			get
			{
				if (this.selectedIndexes != null && this.selectedIndexes.Count > 0)
				{
					// The first stored index is reported; -1 means nothing is selected.
					return (ushort)this.selectedIndexes[0];
				}
				return -1;
			}
			set
			{
				Cell cell = this.GetLinkedCell();
				if (cell != null)
				{
					// In Multi mode the linked cell keeps its own numeric value, capped at
					// ItemCount, and a non-numeric value becomes 0. The value being set is not
					// written.
					if (this.SelectionType == SelectionType.Multi)
					{
						if (cell.Type == CellValueType.IsNumeric)
						{
							int intValue = cell.IntValue;
							int itemCount = this.ItemCount;
							if (intValue > itemCount)
							{
								intValue = itemCount;
							}
							cell.PutValue(intValue);
						}
						else
						{
							cell.PutValue(0);
						}
					}
					else if (value >= 0)
					{
						// The cell holds a 1-based position: index 2 stores 3, capped at
						// ItemCount, so with 2 items it stores 2.
						int position = value + 1;
						int itemCount2 = this.ItemCount;
						if (position > itemCount2)
						{
							position = itemCount2;
						}
						cell.PutValue(position);
					}
					else
					{
						cell.PutValue((string)null);
					}
				}
				// The linked cell is written before these checks. -1 clears the stored selection,
				// and any other value must fit a ushort (0 to 65535).
				if (value == -1)
				{
					this.selectedIndexes = null;
					return;
				}
				if (value < 0 || value > 65535)
				{
					throw new ArgumentException("Invalid selected index.");
				}
				if (this.selectedIndexes == null)
				{
					this.selectedIndexes = new ArrayList();
				}
				this.selectedIndexes.Clear();
				this.selectedIndexes.Add((ushort)value);
			}
		}

		/// <summary>
		/// Sets the stored selection directly, without touching the linked cell or checking the
		/// value against the item count.
		/// </summary>
		internal void SetSelectedIndexRaw(int index)
		{
			if (index == -1)
			{
				this.selectedIndexes = null;
			}
			else
			{
				this.selectedIndexes = new ArrayList();
				this.selectedIndexes.Add((ushort)index);
			}
		}

		public void SelectedItem(int itemIndex, bool isSelected)
		{
			if (itemIndex < 0 || itemIndex >= this.ItemCount)
			{
				throw new ArgumentException("Invalid selected index.");
			}
			// When SelectionType is not Single and something is already selected, only the one
			// index is toggled, and it is added only when absent, so no duplicates arise.
			// Otherwise the setter replaces the whole selection.
			if (this.SelectionType != SelectionType.Single && this.selectedIndexes != null && this.selectedIndexes.Count > 0)
			{
				bool found = false;
				for (int i = 0; i < this.selectedIndexes.Count; i++)
				{
					if ((ushort)this.selectedIndexes[i] == itemIndex)
					{
						found = true;
						if (!isSelected)
						{
							this.selectedIndexes.RemoveAt(i);
						}
						break;
					}
				}
				if (isSelected && !found)
				{
					this.selectedIndexes.Add((ushort)itemIndex);
				}
			}
			else if (isSelected)
			{
				this.SelectedIndex = itemIndex;
			}
			else
			{
				this.SelectedIndex = -1;
			}
		}

		public bool IsSelected(int itemIndex)
		{
			if (this.selectedIndexes != null && this.selectedIndexes.Count > 0)
			{
				foreach (ushort index in this.selectedIndexes)
				{
					if (index == itemIndex)
					{
						return true;
					}
				}
				return false;
			}
			return false;
		}

		public Cell[] SelectedCells
		{
			get
			{
				if (this.inputRangeTokens != null && this.selectedIndexes != null && this.selectedIndexes.Count > 0)
				{
					ArrayList arrayList = new ArrayList();
					WorksheetCollection worksheets = this.GetWorksheets();
					Worksheet worksheet = this.GetWorksheet();
					Range range = this.GetInputRange();
					if (range != null)
					{
						foreach (ushort index in this.selectedIndexes)
						{
							// Each index picks a row in the range's first column. If the range
							// does not resolve, an empty array is returned rather than null.
							arrayList.Add(range[index, 0]);
						}
					}
					Cell[] array = new Cell[arrayList.Count];
					for (int i = 0; i < array.Length; i++)
					{
						array[i] = (Cell)arrayList[i];
					}
					return array;
				}
				return null;
			}
		}

		internal ArrayList GetSelectedList()
		{
			return this.selectedIndexes;
		}

		internal void SetSelectedList(ArrayList list)
		{
			this.selectedIndexes = list;
		}

		public bool Shadow
		{
			get
			{
				return this.shadow;
			}
			set
			{
				this.shadow = value;
			}
		}

		public SelectionType SelectionType
		{
			get
			{
				return this.selectionType;
			}
			set
			{
				this.selectionType = value;
			}
		}

		internal int GetFirstIndex()
		{
			return this.firstIndex;
		}

		internal void SetFirstIndex(int value)
		{
			this.firstIndex = value;
		}

		internal int GetLastIndex()
		{
			return this.lastIndex;
		}

		internal void SetLastIndex(int value)
		{
			this.lastIndex = value;
		}

		internal int GetAnchorIndex()
		{
			return this.anchorIndex;
		}

		internal void SetAnchorIndex(int value)
		{
			this.anchorIndex = value;
		}

		internal int IncrementalChange
		{
			get
			{
				return this.incrementalChange;
			}
			set
			{
				this.incrementalChange = value;
			}
		}

		public int PageChange
		{
			get
			{
				return this.pageChange;
			}
			set
			{
				this.pageChange = value;
			}
		}

		internal void Copy(ListBox source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
			this.selectionType = source.selectionType;
			this.shadow = source.shadow;
			// Input range tokens are copied through this control's Formula from the source's
			// Formula.
			this.inputRangeTokens = this.GetWorksheets().Formula.CopyTokens(source.GetWorksheets().Formula, source.inputRangeTokens);
			if (source.selectedIndexes != null)
			{
				// A new list is built from the source's indexes, so later selection changes on
				// either control do not affect the other.
				this.selectedIndexes = new ArrayList();
				foreach (ushort index in source.selectedIndexes)
				{
					this.selectedIndexes.Add(index);
				}
				return;
			}
			this.selectedIndexes = null;
		}
	}
}
