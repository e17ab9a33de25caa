/*
 * Holds one color for conditional formatting. The record code and a four-byte zero prefix depend
 * on the 2007 flag, and the color fills the eight bytes after that prefix, at offset 4 or 0.
 */
using Aspose.Cells;
using System.Diagnostics;

namespace BiffRecords
{
    /// <summary>
    /// Conditional Formatting
    /// </summary>
    class ConditionalFormattingColorRecord : BinaryRecord
    {
        internal ConditionalFormattingColorRecord(Aspose.Cells.InternalColor interalcolor, Workbook workbook, bool fileFormat2007)
        {
            this.Code = fileFormat2007 ? 0x041F : 0x234;
            int startIndex = fileFormat2007 ? 4 : 0;

            this.ExtraBytes = new byte[startIndex + 8];

            //Write Internal Color Record
            BinaryRecord.WriteColor(ExtraBytes, startIndex, interalcolor, 0, workbook);


        }
    }
}
