/*
 * Holds one parameter of an external data connection, with read-only public properties over
 * internal fields. Copy overwrites every field from another parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	[ComVisible(true)]
	public class ConnectionParameter
	{
		internal object ParameterValue;

		internal string CellReferenceText;

		internal string NameText;

		/// <summary>
		/// A new parameter is a Prompt parameter of unknown SQL type that does not refresh on
		/// change.
		/// </summary>
		internal ConnectionParameterType ParameterKind = ConnectionParameterType.Prompt;

		internal string PromptText;

		internal bool RefreshOnChangeFlag = false;

		internal SqlDataType SqlDataKind = SqlDataType.SqlUnknownType;

		internal ConnectionParameter()
		{
		}

		public SqlDataType SqlType => SqlDataKind;

		public bool RefreshOnChange => RefreshOnChangeFlag;

		public string Prompt => PromptText;

		public ConnectionParameterType Type => ParameterKind;

		public string Name => NameText;

		public string CellReference => CellReferenceText;

		public object Value => ParameterValue;

		/// <summary>
		/// Each field is assigned from the source's matching getter, so this object matches source
		/// field for field. A null source throws NullReferenceException.
		/// </summary>
		internal void Copy(ConnectionParameter source)
		{
			ParameterValue = source.Value;
			CellReferenceText = source.CellReference;
			NameText = source.Name;
			ParameterKind = source.Type;
			PromptText = source.Prompt;
			RefreshOnChangeFlag = source.RefreshOnChange;
			SqlDataKind = source.SqlType;
		}
	}
}
