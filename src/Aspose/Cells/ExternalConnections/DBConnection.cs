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
		/// Defaults to an SQL statement when no command type was stored.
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
		/// Copies every shared connection setting and then the command fields, so the source must
		/// itself be a DBConnection or the casts below throw InvalidCastException.
		/// </summary>
		internal override void Copy(ExternalConnection source)
		{
			// Parameters are copied through the collection rather than by assigning the reference.
			Parameters.Copy(source.Parameters);
			string_0 = source.GetExtensionListXml();
			bool_0 = source.BackgroundRefresh;
			credentialsMethodType_0 = source.Credentials;
			bool_1 = source.IsDeleted;
			string_1 = source.ConnectionDescription;
			int_0 = source.ConnectionId;
			int_1 = source.RefreshInternal;
			bool_2 = source.KeepAlive;
			byte_0 = source.GetMinRefreshableVersion();
			string_2 = source.Name;
			bool_3 = source.IsNew;
			string_3 = source.OdcFile;
			bool_4 = source.OnlyUseConnectionFile;
			reConnectionMethodType_0 = source.ReConnectionMethod;
			byte_1 = source.GetRefreshedVersion();
			bool_5 = source.RefreshOnLoad;
			bool_6 = source.SaveData;
			bool_7 = source.SavePassword;
			string_4 = source.SSOId;
			string_5 = source.SourceFile;
			connectionDataSourceType_0 = source.Type;
			string_6 = source.string_6;
			CommandText = ((DBConnection)source).Command;
			CommandSource = ((DBConnection)source).GetCommandSource();
			CommandTypeValue = ((DBConnection)source).CommandType;
			ConnectionInfoText = ((DBConnection)source).ConnectionInfo;
		}
	}
}
