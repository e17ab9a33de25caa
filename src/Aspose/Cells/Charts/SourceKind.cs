using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Which of the sources a value comes from.
	/// </summary>
	[ComVisible(true)]
	public enum SourceKind
	{
		First,
		Second,
		Third,
		Other
	}
}
