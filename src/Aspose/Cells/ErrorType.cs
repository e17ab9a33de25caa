using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The error values a cell can hold: #DIV/0!, #N/A, #NAME?, #NULL!, #NUM!, #REF!, #VALUE!, and
	/// Recursive for a circular reference.
	/// </summary>
	[ComVisible(true)]
	public enum ErrorType
	{
		Div,
		NA,
		Name,
		Null,
		Number,
		Recursive,
		Ref,
		Value
	}
}
