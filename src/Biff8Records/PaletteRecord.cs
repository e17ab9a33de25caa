/*
 * Builds the record with code 146 from the palette's entries keyed 8 through 63.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.Cells;

namespace Biff8Records
{
    internal class PaletteRecord: RecordBase
    {
        internal PaletteRecord()
        {
            base.SetCode(146);
            base.SetLength(226);
        }

        internal void WriteColors(Palette palette)
        {
            System.Collections.SortedList sortedList = palette.GetColors();
            this.recordData = new byte[this.Length];
            // 56 is the number of entries for keys 8–63, and 2 + 56*4 = 226 matches the length set
            // in the constructor.
            this.recordData[0] = 56;
            int num = 2;
            for (int i = 8; i < 64; i++)
            {
                System.Array.Copy((System.Array)System.BitConverter.GetBytes((int)sortedList[i]), 0, (System.Array)this.recordData, num, 4);
                num += 4;
            }
        }
    }
}
