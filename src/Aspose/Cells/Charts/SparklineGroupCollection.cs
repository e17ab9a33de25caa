using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The sparkline groups of a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class SparklineGroupCollection
	{
		private Worksheet worksheet;

		private ArrayList groups = new ArrayList();

		internal SparklineGroupCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public int Count
		{
			get
			{
				return this.groups.Count;
			}
		}

		public SparklineGroup this[int index]
		{
			get
			{
				return (SparklineGroup)this.groups[index];
			}
		}

		/// <summary>
		/// Adds a group of sparklines of type and returns its index: one sparkline for each row
		/// of dataRange (each column when isVertical), drawn in the cells of locationRange in
		/// order. dataRange is an A1 range such as "A1:D3"; locationRange must hold one cell per
		/// sparkline.
		/// </summary>
		public int Add(SparklineType type, string dataRange, bool isVertical, CellArea locationRange)
		{
			string range = dataRange.Substring(dataRange.IndexOf('!') + 1).Replace("$", "");
			string[] corners = range.Split(':');
			CellArea data = CellArea.CreateCellArea(corners[0], corners[corners.Length - 1]);
			int count = isVertical ? (data.EndColumn - data.StartColumn + 1) : (data.EndRow - data.StartRow + 1);
			int locations = (locationRange.EndRow - locationRange.StartRow + 1) * (locationRange.EndColumn - locationRange.StartColumn + 1);
			if (locations != count)
			{
				throw new CellsException(ExceptionType.InvalidData, "The location range must hold one cell for each sparkline.");
			}
			SparklineGroup group = new SparklineGroup(this.worksheet, type);
			int locationColumns = locationRange.EndColumn - locationRange.StartColumn + 1;
			for (int i = 0; i < count; i++)
			{
				CellArea line = isVertical
					? CellArea.CreateCellArea(data.StartRow, data.StartColumn + i, data.EndRow, data.StartColumn + i)
					: CellArea.CreateCellArea(data.StartRow + i, data.StartColumn, data.StartRow + i, data.EndColumn);
				group.Add(new Sparkline(group, line, locationRange.StartRow + i / locationColumns, locationRange.StartColumn + i % locationColumns));
			}
			return this.groups.Add(group);
		}
	}
}
