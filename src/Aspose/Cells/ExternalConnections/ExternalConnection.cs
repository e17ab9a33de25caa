using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// A data connection of the workbook: the settings every kind of connection shares, as the
	/// connections part stores them.
	/// </summary>
	[ComVisible(true)]
	public class ExternalConnection
	{
		/// <summary>
		/// The connection's extLst markup, kept as read.
		/// </summary>
		internal string string_0;

		internal bool bool_0;

		internal CredentialsMethodType credentialsMethodType_0 = CredentialsMethodType.Integrated;

		internal bool bool_1;

		internal string string_1;

		internal int int_0;

		internal int int_1;

		internal bool bool_2;

		internal byte byte_0;

		internal string string_2;

		internal bool bool_3;

		internal string string_3;

		internal bool bool_4;

		internal ReConnectionMethodType reConnectionMethodType_0 = ReConnectionMethodType.Required;

		internal byte byte_1;

		internal bool bool_5;

		internal bool bool_6;

		internal bool bool_7;

		internal string string_4;

		internal string string_5;

		internal ConnectionDataSourceType connectionDataSourceType_0;

		/// <summary>
		/// The whole connection element as read.
		/// </summary>
		internal string string_6;

		private ConnectionParameterCollection parameters = new ConnectionParameterCollection();

		internal ExternalConnection()
		{
		}

		public ConnectionParameterCollection Parameters => parameters;

		public bool BackgroundRefresh => bool_0;

		public CredentialsMethodType Credentials => credentialsMethodType_0;

		public bool IsDeleted => bool_1;

		public string ConnectionDescription => string_1;

		public int ConnectionId => int_0;

		/// <summary>
		/// Minutes between automatic refreshes.
		/// </summary>
		public int RefreshInternal => int_1;

		public bool KeepAlive => bool_2;

		public string Name => string_2;

		public bool IsNew => bool_3;

		public string OdcFile => string_3;

		public bool OnlyUseConnectionFile => bool_4;

		public ReConnectionMethodType ReConnectionMethod => reConnectionMethodType_0;

		public bool RefreshOnLoad => bool_5;

		public bool SaveData => bool_6;

		public bool SavePassword => bool_7;

		public string SSOId => string_4;

		public string SourceFile => string_5;

		public ConnectionDataSourceType Type => connectionDataSourceType_0;

		/// <summary>
		/// The version of the program that last refreshed the connection.
		/// </summary>
		internal byte GetRefreshedVersion()
		{
			return byte_1;
		}

		/// <summary>
		/// The oldest program version that can refresh the connection.
		/// </summary>
		internal byte GetMinRefreshableVersion()
		{
			return byte_0;
		}

		internal string GetExtensionListXml()
		{
			return string_0;
		}

		/// <summary>
		/// Copies the shared settings and the parameters of another connection.
		/// </summary>
		internal virtual void Copy(ExternalConnection source)
		{
			parameters.Copy(source.Parameters);
			string_0 = source.string_0;
			bool_0 = source.bool_0;
			credentialsMethodType_0 = source.credentialsMethodType_0;
			bool_1 = source.bool_1;
			string_1 = source.string_1;
			int_0 = source.int_0;
			int_1 = source.int_1;
			bool_2 = source.bool_2;
			byte_0 = source.byte_0;
			string_2 = source.string_2;
			bool_3 = source.bool_3;
			string_3 = source.string_3;
			bool_4 = source.bool_4;
			reConnectionMethodType_0 = source.reConnectionMethodType_0;
			byte_1 = source.byte_1;
			bool_5 = source.bool_5;
			bool_6 = source.bool_6;
			bool_7 = source.bool_7;
			string_4 = source.string_4;
			string_5 = source.string_5;
			connectionDataSourceType_0 = source.connectionDataSourceType_0;
			string_6 = source.string_6;
		}
	}
}
