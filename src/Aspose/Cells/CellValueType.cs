using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The type of a cell's value.
	/// </summary>
	[ComVisible(true)]
	public enum CellValueType
	{
		IsBool,
		IsDateTime,
		IsError,
		IsNull,
		IsNumeric,
		IsString,
		IsUnknown
	}
}
