using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// The parameters of a data connection, in the order the file gives them.
	/// </summary>
	[ComVisible(true)]
	public class ConnectionParameterCollection
	{
		private ArrayList list = new ArrayList();

		internal ConnectionParameterCollection()
		{
		}

		public ConnectionParameter this[int index] => (ConnectionParameter)list[index];

		public int Count => list.Count;

		internal void AddParameter(ConnectionParameter parameter)
		{
			list.Add(parameter);
		}

		/// <summary>
		/// Replaces the parameters with copies of those of source.
		/// </summary>
		internal void Copy(ConnectionParameterCollection source)
		{
			list.Clear();
			for (int i = 0; i < source.Count; i++)
			{
				ConnectionParameter parameter = new ConnectionParameter();
				parameter.Copy(source[i]);
				list.Add(parameter);
			}
		}
	}
}
