/*
 * Encodes a sheet's link target as a two-byte kind tag followed by strings. It chooses one of
 * three layouts by the sheet's link type. The constructor sets only the code, so WriteLinkTarget
 * must run before any payload exists.
 */
using System;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class SupBookRecord : BinaryRecord
	{
		internal SupBookRecord()
		{
			this.Code = 360;
		}

		internal void WriteLinkTarget(SheetData sheetData)
		{
			// Every layout starts with a two-byte tag of 0, 1 or 2, copied from the first two
			// bytes of the int's encoding.
			int num = 2;
			if (sheetData.Type == LinkEntryType.Item0)
			{
				num += 12;
				num += 4;
				// The size is 2 + 12 + 4 = 18 bytes. "rId1" takes 4 + 4*2 = 12 bytes from offset
				// 2, and four 0xFF bytes then fill offsets 14 to 17.
				this.ExtraBytes = new byte[num];
				byte[] array = new byte[]
				{
					byte.MaxValue,
					byte.MaxValue,
					byte.MaxValue,
					byte.MaxValue
				};
				Array.Copy(BitConverter.GetBytes(0), 0, this.ExtraBytes, 0, 2);
				int num2 = 2;
				num2 = RecordHelpers.WriteString(this.ExtraBytes, 2, "rId1");
				Array.Copy(array, 0, this.ExtraBytes, num2, 4);
				return;
			}
			if (sheetData.Type == LinkEntryType.Item3)
			{
				string linkName;
				string linkPath;
				sheetData.GetLinkParts(out linkName, out linkPath);
				// Both strings cost four bytes plus two per character, so path "a" and name "bc"
				// give 2 + 8 + 2 + 4 = 16 bytes, with the path written first.
				num += 8 + linkPath.Length * 2 + linkName.Length * 2;
				this.ExtraBytes = new byte[num];
				Array.Copy(BitConverter.GetBytes(1), 0, this.ExtraBytes, 0, 2);
				int num3 = 2;
				num3 = RecordHelpers.WriteString(this.ExtraBytes, num3, linkPath);
				num3 = RecordHelpers.WriteString(this.ExtraBytes, num3, linkName);
				return;
			}
			// Any other link type uses tag 2: "rId1" (12 bytes) followed by the external name, for
			// 18 bytes plus two per name character.
			string externalName;
			string externalTarget;
			sheetData.GetExternalLink(out externalName, out externalTarget);
			num += 16 + externalName.Length * 2;
			this.ExtraBytes = new byte[num];
			Array.Copy(BitConverter.GetBytes(2), 0, this.ExtraBytes, 0, 2);
			int num4 = 2;
			num4 = RecordHelpers.WriteString(this.ExtraBytes, num4, "rId1");
			num4 = RecordHelpers.WriteString(this.ExtraBytes, num4, externalName);
		}
	}
}
