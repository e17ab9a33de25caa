using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// How a workbook keeps its cells: Normal keeps each row as arrays of cells, MemoryPreference
	/// packs rows and cells into byte blocks.
	/// </summary>
	[ComVisible(true)]
	public enum MemorySetting
	{
		Normal,
		MemoryPreference
	}
}
