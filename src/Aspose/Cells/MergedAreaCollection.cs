using System.Collections.Generic;

namespace Aspose.Cells
{
	/// <summary>
	/// The merged areas of a worksheet, in the order they were merged; no two overlap.
	/// </summary>
	internal class MergedAreaCollection
	{
		private List<CellArea> areas = new List<CellArea>();

		internal int Count
		{
			get
			{
				return this.areas.Count;
			}
		}

		internal CellArea this[int index]
		{
			get
			{
				return this.areas[index];
			}
		}

		/// <summary>
		/// Adds an area; it may not share a cell with one already merged.
		/// </summary>
		internal void Add(CellArea area)
		{
			foreach (CellArea merged in this.areas)
			{
				if (merged.IsIntersect(area))
				{
					throw new CellsException(ExceptionType.InvalidData, "Cannot merge " + CellsHelper.CellIndexToName(area.StartRow, area.StartColumn) + ":" + CellsHelper.CellIndexToName(area.EndRow, area.EndColumn) + ": it overlaps a merged area.");
				}
			}
			this.areas.Add(area);
		}

		/// <summary>
		/// Moves the areas below rowIndex down by count rows and stretches those crossing it; an
		/// area pushed past the last row is dropped, one reaching past it is cut there.
		/// </summary>
		internal void InsertRows(int rowIndex, int count)
		{
			for (int i = this.areas.Count - 1; i >= 0; i--)
			{
				CellArea area = this.areas[i];
				if (area.EndRow < rowIndex)
				{
					continue;
				}
				if (area.StartRow >= rowIndex)
				{
					area.StartRow += count;
				}
				area.EndRow = System.Math.Min(area.EndRow + count, 1048575);
				if (area.StartRow > area.EndRow || area.IsSingleCell())
				{
					this.areas.RemoveAt(i);
				}
				else
				{
					this.areas[i] = area;
				}
			}
		}
	}
}
