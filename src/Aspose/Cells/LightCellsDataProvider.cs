using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Supplies cell data while a workbook is saved, in place of the cells held in memory.
	/// </summary>
	[ComVisible(true)]
	public interface LightCellsDataProvider
	{
	}
}
