using System;
using System.Text;

using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NameHashBlock : BinaryRecord
	{
		internal NameHashBlock(NameSource source)
		{
			this.Code = 644;
			// Buffer is a 4-byte value, then two strings at two bytes per char; e.g. strings of 3
			// and 5 chars give 12 + 6 + 10 = 28 bytes.
			int length = source.relationshipId.Length;
			int length2 = source.name.Length;
			this.ExtraBytes = new byte[12 + length * 2 + length2 * 2];
			// The resolved value of shapeId goes in the first 4 bytes, so the first string starts
			// at offset 4.
			Array.Copy(BitConverter.GetBytes(StringIdResolver.ParseInt(source.shapeId)), 0, this.ExtraBytes, 0, 4);
			int offset = 4;
			offset = RecordHelpers.WriteString(this.ExtraBytes, 4, source.relationshipId);
			offset = RecordHelpers.WriteString(this.ExtraBytes, offset, source.name);
		}
	}
}
