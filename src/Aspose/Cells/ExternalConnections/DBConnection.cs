/*
 * Represents a database-backed external connection. It adds command text, command source, an OLE
 * DB command type and connection info to ExternalConnection and exposes them read-only. Copy makes
 * this object mirror another connection: it first assigns all of the base connection state, then
 * the database-specific fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	[ComVisible(true)]
	public class DBConnection : ExternalConnection
	{
		internal string CommandText;

		internal string CommandSource;

		/// <summary>
		/// Defaults to SqlStatement, the same value ConnectionValueParser.ParseOleDbCommandType
		/// falls back to.
		/// </summary>
		internal OLEDBCommandType CommandTypeValue = OLEDBCommandType.SqlStatement;

		internal string ConnectionInfoText;

		internal DBConnection()
		{
		}

		public string ConnectionInfo => ConnectionInfoText;

		public OLEDBCommandType CommandType => CommandTypeValue;

		public string Command => CommandText;

		internal string GetCommandSource()
		{
			return CommandSource;
		}

		/// <summary>
		/// source must be a DBConnection. The base fields are copied for any ExternalConnection,
		/// but the casts at the end throw InvalidCastException otherwise, after those fields have
		/// already been overwritten.
		/// </summary>
		internal override void Copy(ExternalConnection source)
		{
			Parameters.Copy(source.Parameters);
			extensionListXml = source.GetExtensionListXml();
			backgroundRefresh = source.BackgroundRefresh;
			credentials = source.Credentials;
			isDeleted = source.IsDeleted;
			connectionDescription = source.ConnectionDescription;
			connectionId = source.ConnectionId;
			refreshInterval = source.RefreshInternal;
			keepAlive = source.KeepAlive;
			minRefreshableVersion = source.GetMinRefreshableVersion();
			name = source.Name;
			isNew = source.IsNew;
			odcFile = source.OdcFile;
			onlyUseConnectionFile = source.OnlyUseConnectionFile;
			reConnectionMethod = source.ReConnectionMethod;
			refreshedVersion = source.GetRefreshedVersion();
			refreshOnLoad = source.RefreshOnLoad;
			saveData = source.SaveData;
			savePassword = source.SavePassword;
			ssoId = source.SSOId;
			sourceFile = source.SourceFile;
			dataSourceType = source.Type;
			connectionXml = source.connectionXml;
			CommandText = ((DBConnection)source).Command;
			CommandSource = ((DBConnection)source).GetCommandSource();
			CommandTypeValue = ((DBConnection)source).CommandType;
			ConnectionInfoText = ((DBConnection)source).ConnectionInfo;
		}
	}
}
