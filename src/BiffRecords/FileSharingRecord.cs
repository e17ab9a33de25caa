/*
 * Builds record 548 from workbook settings. Byte 0 flags recommended read-only, bytes 2-3 take
 * Settings.ushort_0, and the author string starts at offset 4.
 */
using System;
using Aspose.Cells;
using PivotTableWriting;
namespace BiffRecords
{
	internal class FileSharingRecord:BinaryRecord
	{
		internal FileSharingRecord(Workbook workbook)
		{
			Code=548;
			string author=workbook.Worksheets.Author;
			if (author == null) author = "Aspose";
			int size = 8 + (author.Length << 1);
			base.ExtraBytes=new byte[size];
			if(workbook.Settings.RecommendReadOnly)
			{
				base.ExtraBytes[0]=(byte)1;
			}
			Array.Copy(BitConverter.GetBytes(workbook.Settings.ushort_0), 0, base.ExtraBytes, 2, 2);
			Array.Copy(BitConverter.GetBytes(author.Length), 0, base.ExtraBytes, 4, 2);
			// WriteString rewrites bytes 4-7 with a 4-byte length, then writes 2 bytes per
			// character, ending exactly at 8 + 2 × length.
			RecordHelpers.WriteString(base.ExtraBytes,4,author);
		}
	}
}
