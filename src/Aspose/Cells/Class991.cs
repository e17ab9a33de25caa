using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// The custom views of a worksheet (Class990).
	/// </summary>
	internal class Class991 : ArrayList
	{
	}
}
