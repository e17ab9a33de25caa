using System.Runtime.InteropServices;

namespace Aspose.Cells.ExternalConnections
{
	/// <summary>
	/// The SQL type of a connection parameter; the values are the file's sqlType codes.
	/// </summary>
	[ComVisible(true)]
	public enum SqlDataType
	{
		SqlUnknownType = 0,
		SqlChar = 1,
		SqlNumeric = 2,
		SqlDecimal = 3,
		SqlInteger = 4,
		SqlSmallInt = 5,
		SqlFloat = 6,
		SqlReal = 7,
		SqlDouble = 8,
		SqlTypeDate = 9,
		SqlTypeTime = 10,
		SqlTypeTimestamp = 11,
		SqlVarChar = 12,
		SqlLongVarChar = -1,
		SqlBinary = -2,
		SqlVarBinary = -3,
		SqlLongVarBinary = -4,
		SqlBigInt = -5,
		SqlTinyInt = -6,
		SqlBit = -7,
		SqlWChar = -8,
		SqlWVarchar = -9,
		SqlWLongVarchar = -10,
		SqlGUID = -11,
		SqlSignedOffset = -20,
		SqlUnsignedOffset = -22,
		SqlIntervalYear = 101,
		SqlIntervalMonth = 102,
		SqlIntervalDay = 103,
		SqlIntervalHour = 104,
		SqlIntervalMinute = 105,
		SqlIntervalSecond = 106,
		SqlIntervalYearToMonth = 107,
		SqlIntervalDayToHour = 108,
		SqlIntervalDayToMinute = 109,
		SqlIntervalDayToSecond = 110,
		SqlIntervalHourToMinute = 111,
		SqlIntervalHourToSecond = 112,
		SqlIntervalMinuteToSecond = 113
	}
}
