using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// How a connection authenticates.
	/// </summary>
	[ComVisible(true)]
	public enum CredentialsMethodType
	{
		Integrated,
		None,
		Prompt,
		Stored
	}
}
