using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// The selections of a window (PaneSelection), one per pane at most.
	/// </summary>
	internal class PaneSelectionCollection : ArrayList
	{
	}
}
