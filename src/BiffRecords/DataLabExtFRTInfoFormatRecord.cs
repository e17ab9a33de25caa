/*
 * Serializes a rich-text label into one body: a leading 1, the text, a font-run count, then one
 * pair of two-byte values per run. Each pair holds the run's start and its position in the
 * workbook font list. The size is 5 + 2 × text length + 4 + 4 × runs, so text "Hi" with one font
 * gives 17 bytes.
 */
using System;
using System.Collections;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using PivotTableWriting;

namespace BiffRecords
{
    class DataLabExtFRTInfoFormatRecord : BinaryRecord
    {
        internal DataLabExtFRTInfoFormatRecord()
        {
            this.Code = 0x027D;
        }

        internal void SetDataLabExtFRTInfoFormat(RichTextCell format, Aspose.Cells.Workbook workbook)
        {
            int num = 0;
           // Plain text counts as one run. A rich text with an empty run list gives zero, which
           // takes the loop branch and writes no pairs.
           ArrayList fonts = format.IsRichText ? format.GetCharacters() : null;

            if(fonts!=null)
                num =fonts.Count;
            else
                num =1;
            
            if(format.Text != null)
                this.ExtraBytes = new byte[5 + format.Text.Length*2 + 4 + num*4];

            this.ExtraBytes[0] = 0x01;
            int dataOutIdx = 1;

            dataOutIdx = RecordHelpers.WriteString(this.ExtraBytes, 1, format.Text);

            //Write FontCount  
            Array.Copy(BitConverter.GetBytes(num), 0, this.ExtraBytes, dataOutIdx, 4);
            dataOutIdx += 4;

            // When the count is one, even for a rich text with a single run, start 0 and the
            // cell's own font are written instead of the run's font.
            if(num == 1)
            {
                int oldIndex = format.Font.GetFontIndex();
                Array.Copy(BitConverter.GetBytes(0), 0, this.ExtraBytes, dataOutIdx, 2);
                dataOutIdx += 2;
                int fontIdx =FindFont(oldIndex, workbook.Worksheets);
                Array.Copy(BitConverter.GetBytes(fontIdx), 0, this.ExtraBytes, dataOutIdx, 2);
                //FontCount -- FontSettings 
                dataOutIdx += 2;

            }
            else
            {
                for(int i = 0; i <num ; i++)
                {
                    FontSetting fs = (FontSetting)fonts[i];
                    int startIndex = fs.StartIndex;
                    int oldIndex = fs.Font.GetFontIndex();
                    int fontIdx =FindFont(oldIndex, workbook.Worksheets);
                    // Only the low two bytes of each int are copied, so on a little-endian machine
                    // a font that was not found (-1) is written as 0xFFFF.
                    Array.Copy(BitConverter.GetBytes(startIndex), 0, this.ExtraBytes, dataOutIdx, 2);                        
                    dataOutIdx += 2;
                    Array.Copy(BitConverter.GetBytes(fontIdx), 0, this.ExtraBytes, dataOutIdx, 2);
                    //FontCount -- FontSettings 
                    dataOutIdx += 2;

                }
            }



        }

        /// <summary>
        /// Searches the workbook font list linearly for the font whose GetFontIndex equals
        /// ofontIdx. Returns that font's list position, or -1 when none matches.
        /// </summary>
        private int FindFont(int ofontIdx, WorksheetCollection wsc)
        {
            int fidx;
            for(fidx = 0; fidx < wsc.GetFonts().Count; fidx++)
            {
                Font font = (Font)wsc.GetFonts()[fidx];
                if(ofontIdx == font.GetFontIndex())
                    break;
            }
            if(fidx >= wsc.GetFonts().Count)
                return -1;

            return fidx;        
        }

    }
}
