using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// The source type of a connection; the values are the file's type codes.
	/// </summary>
	[ComVisible(true)]
	public enum ConnectionDataSourceType
	{
		Unknown = 0,
		ODBCBasedSource = 1,
		DAOBasedSource = 2,
		FileBasedDataBaseSource = 3,
		WebQuery = 4,
		OLEDBBasedSource = 5,
		TextBasedSource = 6,
		ADORecordSet = 7,
		DSP = 8
	}
}
