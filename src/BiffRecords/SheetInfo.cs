/*
 * Describes one sheet: a visibility byte at 0, the sheet id at 4, then two strings, the
 * relationship id ("rId" plus link.intId) and the sheet name.
 */
using System;
using System.Text;
using BR = System.IO.BinaryReader;
using Aspose.Cells;
using App.Records;
using PivotTableWriting;


namespace BiffRecords
{
    class SheetInfo : BinaryRecord
    {
        internal SheetInfo()
        {
            this.Code = 156;
        }

        internal void SetSheetInfo(LinkElement link, int sid)
        {
            int len = 8;
            string relID = "rId" + link.intId;
            // For example, intId 3 and name "Sheet1" give 8 + 4 + 8 + 4 + 12 = 36 bytes.
            len = 8 + 4 + relID.Length * 2;
            len += 4 + link.worksheet.Name.Length * 2;
            this.ExtraBytes = new byte[len];

            // Byte 0 is 0 for visible, 1 for hidden and 2 for very hidden. Very hidden is checked
            // only on sheets that are not visible.
            if (!link.worksheet.IsVisible)
            {
                this.ExtraBytes[0] = 0x01;
                if ( link.worksheet.IsVeryHidden())
                    this.ExtraBytes[0] =0x02;
            }

            Array.Copy(BitConverter.GetBytes(sid), 0, ExtraBytes, 4, 4);
            int startI = 8;
            startI = RecordHelpers.WriteString(ExtraBytes, 8, relID);
            startI = RecordHelpers.WriteString(ExtraBytes, startI, link.worksheet.Name);

        }
    }
}
