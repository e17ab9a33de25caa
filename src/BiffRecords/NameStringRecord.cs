/*
 * Builds a binary record with code 386 from a name parsed to an unsigned integer, stored in bytes
 * 0–3, and a string value written from byte 4.
 */
using System;
using System.Text;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NameStringRecord : BinaryRecord
	{
		internal NameStringRecord(string name, string value)
		{
			this.Code = 386;
			int num = 4;
			// Gives two bytes per character plus eight. For value "ab" that is 4 + (4 + 4) = 12. A
			// null value throws here.
			num = 4 + (value.Length * 2 + 4);
			this.ExtraBytes = new byte[num];
			Array.Copy(BitConverter.GetBytes(StringIdResolver.ParseUInt(name)), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 4, value);
		}
	}

}
