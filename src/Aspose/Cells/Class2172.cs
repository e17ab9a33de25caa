using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// The selections of a window (Class2171), one per pane at most.
	/// </summary>
	internal class Class2172 : ArrayList
	{
	}
}
