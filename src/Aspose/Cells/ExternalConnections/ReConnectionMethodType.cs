using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// When a connection reconnects; the values are the file's reconnectionMethod codes.
	/// </summary>
	[ComVisible(true)]
	public enum ReConnectionMethodType
	{
		Required = 1,
		Always = 2,
		Never = 3
	}
}
