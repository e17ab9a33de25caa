using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.Cells;

namespace App.Layout
{
	/// <summary>
	/// Walks the stored rows of a RowCollection from a first to a last index. It reads from a
	/// list of the rows taken when it starts (or resynchronises), so cells made while walking do
	/// not disturb it. Rows here hold cells, not packed records: CurrentRecord is null.
	/// </summary>
	internal class RowRangeEnumerator : IRowEnumerator
	{
		private RowCollection rows;

		private int first;

		private int last;

		private bool onlyDataRows;

		private List<Row> list;

		private int position;

		internal RowRangeEnumerator(RowCollection rows, int first, int last, bool onlyDataRows)
		{
			this.rows = rows;
			this.first = first;
			this.last = last;
			this.onlyDataRows = onlyDataRows;
			this.Load(first);
		}

		public object Current
		{
			get
			{
				return this.imethod_1();
			}
		}

		public bool MoveNext()
		{
			this.position++;
			return this.position < this.list.Count;
		}

		public void Reset()
		{
			this.Load(this.first);
		}

		public int CurrentRowNumber()
		{
			return this.HasCurrent() ? this.list[this.position].Index : -1;
		}

		public Row imethod_1()
		{
			return this.HasCurrent() ? this.list[this.position] : null;
		}

		public RowData CurrentRecord()
		{
			return null;
		}

		/// <summary>
		/// Takes the rows again after the current one, for rows added while walking.
		/// </summary>
		public void imethod_3()
		{
			if (this.HasCurrent())
			{
				Row current = this.list[this.position];
				this.Load(current.Index + 1);
				this.list.Insert(0, current);
				this.position = 0;
			}
		}

		public bool HasCurrent()
		{
			return this.position >= 0 && this.position < this.list.Count;
		}

		public void SetBounds(int first, int last)
		{
			this.first = first;
			this.last = last;
			this.Load(first);
		}

		public void MoveTo(int index)
		{
			this.Load(index);
		}

		private void Load(int from)
		{
			this.list = new List<Row>();
			for (int i = 0; i < this.rows.Count; i++)
			{
				Row row = this.rows.GetRowByIndex(i);
				if (row.Index >= from && row.Index >= this.first && row.Index <= this.last && (!this.onlyDataRows || row.GetEverCreatedCellCount() > 0))
				{
					this.list.Add(row);
				}
			}
			this.position = -1;
		}
	}
}
