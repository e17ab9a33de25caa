using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// Where a connection parameter takes its value from.
	/// </summary>
	[ComVisible(true)]
	public enum ConnectionParameterType
	{
		Cell,
		Prompt,
		Value
	}
}
