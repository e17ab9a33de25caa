using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// How a database connection's command is read; the values are the file's commandType codes.
	/// </summary>
	[ComVisible(true)]
	public enum OLEDBCommandType
	{
		CubeName = 1,
		SqlStatement = 2,
		TableName = 3,
		DefaultInformation = 4,
		WebBasedList = 5
	}
}
