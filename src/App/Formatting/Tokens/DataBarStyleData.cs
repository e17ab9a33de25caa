using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The data bar a cell shows; DataBar.ToImage draws it for the cell.
	/// </summary>
	internal class DataBarStyleData
	{
		internal DataBar dataBar;

		internal DataBarStyleData(DataBar dataBar)
		{
			this.dataBar = dataBar;
		}
	}
}
