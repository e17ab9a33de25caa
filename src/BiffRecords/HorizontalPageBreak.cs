/*
 * Serializes either a horizontal or a vertical page break into a 20-byte body under the same
 * record code. The body holds the break position and the start and end of its span, then byte 12
 * set to 1; bytes 13-19 stay zero.
 */
using System;
using System.Text;

namespace BiffRecords
{
    class HorizontalPageBreak : BinaryRecord
    {
        internal HorizontalPageBreak()
        {
            this.Code = 396;
        }

        internal void SetHorizontalPageBreak(Aspose.Cells.HorizontalPageBreak hpb)
        {
            this.ExtraBytes = new byte[20];
            Array.Copy(BitConverter.GetBytes(hpb.Row), 0, this.ExtraBytes, 0, 4);
            Array.Copy(BitConverter.GetBytes(hpb.StartColumn), 0, this.ExtraBytes, 4, 4);
            Array.Copy(BitConverter.GetBytes(hpb.EndColumn), 0, this.ExtraBytes, 8, 4);
            this.ExtraBytes[12] = 1;
        }

        /// <summary>
        /// A vertical break reuses the same layout, storing the column, the start row and the end
        /// row.
        /// </summary>
        internal void SetVerticalPageBreaks(Aspose.Cells.VerticalPageBreak vpb)
        {
            this.ExtraBytes = new byte[20];
            Array.Copy(BitConverter.GetBytes(vpb.Column), 0, this.ExtraBytes, 0, 4);
            Array.Copy(BitConverter.GetBytes(vpb.StartRow), 0, this.ExtraBytes, 4, 4);
            Array.Copy(BitConverter.GetBytes(vpb.EndRow), 0, this.ExtraBytes, 8, 4);
            this.ExtraBytes[12] = 1;

        }

    }
}
