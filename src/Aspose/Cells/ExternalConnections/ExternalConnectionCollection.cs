using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// The data connections of a workbook, in the order of its connections part.
	/// </summary>
	[ComVisible(true)]
	public class ExternalConnectionCollection
	{
		/// <summary>
		/// The connections element's attribute read by the part reader, kept as read.
		/// </summary>
		internal string string_0;

		private ArrayList list = new ArrayList();

		internal ExternalConnectionCollection()
		{
		}

		public ExternalConnection this[int index] => (ExternalConnection)list[index];

		public int Count => list.Count;

		internal void AddConnection(ExternalConnection connection)
		{
			list.Add(connection);
		}
	}
}
