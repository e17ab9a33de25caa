using System.Collections.Generic;

namespace Office.Vba
{
	/// <summary>
	/// The Name=Value lines of one section of the PROJECT stream, in order.
	/// </summary>
	internal class ProjectPropertyList : List<ProjectProperty>
	{
	}
}
