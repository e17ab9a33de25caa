/*
 * Translates raw strings and integer codes into the connection enums used by the
 * ExternalConnections types. Each method is a pure switch lookup with a fallback arm, so
 * unrecognized input never throws. Instead, credentials fall back to Integrated, reconnection to
 * Required, data source to Unknown, SQL type to SqlUnknownType, OLE DB command to SqlStatement and
 * parameter type to Prompt.
 */
using Aspose.Cells.ExternalConnections;

namespace ExternalConnectionVariants;

internal class ConnectionValueParser
{
	/// <summary>
	/// Matching is case-sensitive, so "Stored" falls back to Integrated. A null string also reaches
	/// the default arm.
	/// </summary>
	internal static CredentialsMethodType ParseCredentialsMethod(string value)
	{
		return value switch
		{
			"integrated" => CredentialsMethodType.Integrated, 
			"none" => CredentialsMethodType.None, 
			"prompt" => CredentialsMethodType.Prompt, 
			"stored" => CredentialsMethodType.Stored, 
			_ => CredentialsMethodType.Integrated, 
		};
	}

	/// <summary>
	/// Codes 0 and 1, and every unlisted code, all give Required, so a Required result does not
	/// tell which code was read.
	/// </summary>
	internal static ReConnectionMethodType ParseReConnectionMethod(int value)
	{
		return value switch
		{
			0 => ReConnectionMethodType.Required, 
			1 => ReConnectionMethodType.Required, 
			2 => ReConnectionMethodType.Always, 
			3 => ReConnectionMethodType.Never, 
			_ => ReConnectionMethodType.Required, 
		};
	}

	/// <summary>
	/// Codes 0 to 8 map one-to-one. Any other value, including a negative one, is Unknown.
	/// </summary>
	internal static ConnectionDataSourceType ParseDataSourceType(int value)
	{
		return value switch
		{
			0 => ConnectionDataSourceType.Unknown, 
			1 => ConnectionDataSourceType.ODBCBasedSource, 
			2 => ConnectionDataSourceType.DAOBasedSource, 
			3 => ConnectionDataSourceType.FileBasedDataBaseSource, 
			4 => ConnectionDataSourceType.WebQuery, 
			5 => ConnectionDataSourceType.OLEDBBasedSource, 
			6 => ConnectionDataSourceType.TextBasedSource, 
			7 => ConnectionDataSourceType.ADORecordSet, 
			8 => ConnectionDataSourceType.DSP, 
			_ => ConnectionDataSourceType.Unknown, 
		};
	}

	/// <summary>
	/// Codes are signed: negatives such as -7 map to SqlBit, and 101 to 113 map to interval types.
	/// 0 and any unlisted value, such as 13 or 100, give SqlUnknownType.
	/// </summary>
	internal static SqlDataType ParseSqlDataType(int value)
	{
		switch (value)
		{
		default:
			return SqlDataType.SqlUnknownType;
		case 101:
			return SqlDataType.SqlIntervalYear;
		case 102:
			return SqlDataType.SqlIntervalMonth;
		case 103:
			return SqlDataType.SqlIntervalDay;
		case 104:
			return SqlDataType.SqlIntervalHour;
		case 105:
			return SqlDataType.SqlIntervalMinute;
		case 106:
			return SqlDataType.SqlIntervalSecond;
		case 107:
			return SqlDataType.SqlIntervalYearToMonth;
		case 108:
			return SqlDataType.SqlIntervalDayToHour;
		case 109:
			return SqlDataType.SqlIntervalDayToMinute;
		case 110:
			return SqlDataType.SqlIntervalDayToSecond;
		case 111:
			return SqlDataType.SqlIntervalHourToMinute;
		case 112:
			return SqlDataType.SqlIntervalHourToSecond;
		case 113:
			return SqlDataType.SqlIntervalMinuteToSecond;
		case -22:
			return SqlDataType.SqlUnsignedOffset;
		case -20:
			return SqlDataType.SqlSignedOffset;
		case -11:
			return SqlDataType.SqlGUID;
		case -10:
			return SqlDataType.SqlWLongVarchar;
		case -9:
			return SqlDataType.SqlWVarchar;
		case -8:
			return SqlDataType.SqlWChar;
		case -7:
			return SqlDataType.SqlBit;
		case -6:
			return SqlDataType.SqlTinyInt;
		case -5:
			return SqlDataType.SqlBigInt;
		case -4:
			return SqlDataType.SqlLongVarBinary;
		case -3:
			return SqlDataType.SqlVarBinary;
		case -2:
			return SqlDataType.SqlBinary;
		case -1:
			return SqlDataType.SqlLongVarChar;
		case 0:
			return SqlDataType.SqlUnknownType;
		case 1:
			return SqlDataType.SqlChar;
		case 2:
			return SqlDataType.SqlNumeric;
		case 3:
			return SqlDataType.SqlDecimal;
		case 4:
			return SqlDataType.SqlInteger;
		case 5:
			return SqlDataType.SqlSmallInt;
		case 6:
			return SqlDataType.SqlFloat;
		case 7:
			return SqlDataType.SqlReal;
		case 8:
			return SqlDataType.SqlDouble;
		case 9:
			return SqlDataType.SqlTypeDate;
		case 10:
			return SqlDataType.SqlTypeTime;
		case 11:
			return SqlDataType.SqlTypeTimestamp;
		case 12:
			return SqlDataType.SqlVarChar;
		}
	}

	/// <summary>
	/// Codes 1 to 5 map directly. 0 and any other value fall back to SqlStatement, matching
	/// DBConnection's default command type.
	/// </summary>
	internal static OLEDBCommandType ParseOleDbCommandType(int value)
	{
		return value switch
		{
			1 => OLEDBCommandType.CubeName, 
			2 => OLEDBCommandType.SqlStatement, 
			3 => OLEDBCommandType.TableName, 
			4 => OLEDBCommandType.DefaultInformation, 
			5 => OLEDBCommandType.WebBasedList, 
			_ => OLEDBCommandType.SqlStatement, 
		};
	}

	/// <summary>
	/// An unknown or null string becomes Prompt, the same kind a new ConnectionParameter starts
	/// with.
	/// </summary>
	internal static ConnectionParameterType ParseParameterType(string value)
	{
		return value switch
		{
			"cell" => ConnectionParameterType.Cell, 
			"prompt" => ConnectionParameterType.Prompt, 
			"value" => ConnectionParameterType.Value, 
			_ => ConnectionParameterType.Prompt, 
		};
	}
}
