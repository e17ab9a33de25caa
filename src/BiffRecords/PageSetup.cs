/*
 * Packs page settings into a 24-byte body: four printer values, an optional first page number, a
 * two-byte flag word at 18, and four 0xFF bytes at the end.
 */
using System;
using System.Text;

namespace BiffRecords
{
    class PageSetup:BinaryRecord
    {
        internal PageSetup(Aspose.Cells.PageSetup ps)
        {
            this.Code = 0x028C;
            this.ExtraBytes = new byte[24];
            // Flag bits are 1 for landscape, 4 for black and white, 0x10 for an explicit first
            // page number and 0x20 for draft. Landscape plus draft gives 0x21.
            ushort gridoptions = 0;
            // Without print information, bytes 0-15 stay zero and landscape is never flagged.
            if (ps.IsPrintInformationAvailable())
            {
                if (ps.Orientation == Aspose.Cells.PageOrientationType.Landscape)
                    gridoptions = (ushort)(gridoptions | 1);
                Array.Copy(BitConverter.GetBytes(ps.GetPaperSize()), 0, this.ExtraBytes, 0, 4);
                Array.Copy(BitConverter.GetBytes(ps.GetRowResolution()), 0, this.ExtraBytes, 4, 4);
                Array.Copy(BitConverter.GetBytes(ps.GetColumnResolution()), 0, this.ExtraBytes, 8, 4);
                Array.Copy(BitConverter.GetBytes(ps.PrintCopies), 0, this.ExtraBytes, 12, 4);
            }

            if (!ps.IsAutoFirstPageNumber)
            {
                Array.Copy(BitConverter.GetBytes((ushort)ps.FirstPageNumber), 0, this.ExtraBytes, 16, 2);
                gridoptions = (ushort)(gridoptions | 0x0010);
            }


            if (ps.BlackAndWhite)
                gridoptions = (ushort)(gridoptions | 0x0004);
            if (ps.PrintDraft)
                gridoptions = (ushort)(gridoptions | 0x0020);

            Array.Copy(BitConverter.GetBytes(gridoptions), 0, this.ExtraBytes, 18, 2);

            byte[] bs = { 0xff, 0xff, 0xff, 0xff };
            Array.Copy(bs, 0, this.ExtraBytes, 20, 4);

        }

    }
}
