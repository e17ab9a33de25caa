using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// When the program that opens a workbook calculates its formulas: on each change, on each
	/// change but data tables, or only when asked.
	/// </summary>
	[ComVisible(true)]
	public enum CalcModeType
	{
		Automatic,
		AutomaticExceptTable,
		Manual
	}
}
