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
		internal string extensionListXml;

		internal bool backgroundRefresh;

		internal CredentialsMethodType credentials = CredentialsMethodType.Integrated;

		internal bool isDeleted;

		internal string connectionDescription;

		internal int connectionId;

		internal int refreshInterval;

		internal bool keepAlive;

		internal byte minRefreshableVersion;

		internal string name;

		internal bool isNew;

		internal string odcFile;

		internal bool onlyUseConnectionFile;

		internal ReConnectionMethodType reConnectionMethod = ReConnectionMethodType.Required;

		internal byte refreshedVersion;

		internal bool refreshOnLoad;

		internal bool saveData;

		internal bool savePassword;

		internal string ssoId;

		internal string sourceFile;

		internal ConnectionDataSourceType dataSourceType;

		/// <summary>
		/// The whole connection element as read.
		/// </summary>
		internal string connectionXml;

		private ConnectionParameterCollection parameters = new ConnectionParameterCollection();

		internal ExternalConnection()
		{
		}

		public ConnectionParameterCollection Parameters => parameters;

		public bool BackgroundRefresh => backgroundRefresh;

		public CredentialsMethodType Credentials => credentials;

		public bool IsDeleted => isDeleted;

		public string ConnectionDescription => connectionDescription;

		public int ConnectionId => connectionId;

		/// <summary>
		/// Minutes between automatic refreshes.
		/// </summary>
		public int RefreshInternal => refreshInterval;

		public bool KeepAlive => keepAlive;

		public string Name => name;

		public bool IsNew => isNew;

		public string OdcFile => odcFile;

		public bool OnlyUseConnectionFile => onlyUseConnectionFile;

		public ReConnectionMethodType ReConnectionMethod => reConnectionMethod;

		public bool RefreshOnLoad => refreshOnLoad;

		public bool SaveData => saveData;

		public bool SavePassword => savePassword;

		public string SSOId => ssoId;

		public string SourceFile => sourceFile;

		public ConnectionDataSourceType Type => dataSourceType;

		/// <summary>
		/// The version of the program that last refreshed the connection.
		/// </summary>
		internal byte GetRefreshedVersion()
		{
			return refreshedVersion;
		}

		/// <summary>
		/// The oldest program version that can refresh the connection.
		/// </summary>
		internal byte GetMinRefreshableVersion()
		{
			return minRefreshableVersion;
		}

		internal string GetExtensionListXml()
		{
			return extensionListXml;
		}

		/// <summary>
		/// Copies the shared settings and the parameters of another connection.
		/// </summary>
		internal virtual void Copy(ExternalConnection source)
		{
			parameters.Copy(source.Parameters);
			extensionListXml = source.extensionListXml;
			backgroundRefresh = source.backgroundRefresh;
			credentials = source.credentials;
			isDeleted = source.isDeleted;
			connectionDescription = source.connectionDescription;
			connectionId = source.connectionId;
			refreshInterval = source.refreshInterval;
			keepAlive = source.keepAlive;
			minRefreshableVersion = source.minRefreshableVersion;
			name = source.name;
			isNew = source.isNew;
			odcFile = source.odcFile;
			onlyUseConnectionFile = source.onlyUseConnectionFile;
			reConnectionMethod = source.reConnectionMethod;
			refreshedVersion = source.refreshedVersion;
			refreshOnLoad = source.refreshOnLoad;
			saveData = source.saveData;
			savePassword = source.savePassword;
			ssoId = source.ssoId;
			sourceFile = source.sourceFile;
			dataSourceType = source.dataSourceType;
			connectionXml = source.connectionXml;
		}
	}
}
