using System.Collections.Generic;

namespace Office.Vba
{
	/// <summary>
	/// The [Workspace] lines of the PROJECT stream: one per module, giving its editor window.
	/// </summary>
	internal class WorkspaceList : List<WorkspaceEntry>
	{
	}
}
