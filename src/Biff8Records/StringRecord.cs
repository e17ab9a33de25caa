/*
 * Builds and writes a record with code 133 holding a string, stored one byte per character when
 * every character is at most 127, and as UTF-16 otherwise.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Helpers;
using BiffStreams;

namespace Biff8Records
{
    internal class StringRecord: RecordBase
    {
        private int reserved;

        private short recordIndex;

        [Enabled(true)]
        internal StringRecord(short index, string text, FileFormatType fileFormatType)
        {
            this.SetCode(133);
            this.reserved = 0;
            this.recordIndex = index;
            this.fileFormat = fileFormatType;
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
            bool flag = false;
            // In the UTF-16 little-endian bytes, even offsets are low bytes and odd offsets are
            // high bytes, so any low byte above 127 or any nonzero high byte forces the two-byte
            // form.
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i % 2 == 0)
                {
                    if (bytes[i] > 127)
                    {
                        flag = true;
                        break;
                    }
                }
                else if (bytes[i] != 0)
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                this.recordData = new byte[2 * text.Length + 2];
                // Byte 0 is the character count cast to a byte, and byte 1 is the width flag,
                // which is 1 for two-byte characters.
                this.recordData[0] = (byte)text.Length;
                this.recordData[1] = 1;
                System.Array.Copy((System.Array)bytes, 0, (System.Array)this.recordData, 2, bytes.Length);
                this.SetLength((short)(8 + 2 * text.Length));
                return;
            }
            this.recordData = new byte[text.Length + 2];
            this.recordData[0] = (byte)text.Length;
            byte[] array = new byte[text.Length];
            this.recordData[1] = 0;
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = bytes[2 * i];
            }
            System.Array.Copy((System.Array)array, 0, (System.Array)this.recordData, 2, array.Length);
            // Length counts the 4 reserved bytes, the 2-byte index and the data that WriteTo
            // emits; e.g. "abc" in the one-byte form gives 5 data bytes and a length of 11.
            this.SetLength((short)(8 + text.Length));
        }

        internal override void WriteTo(RecordWriter writer)
        {
            writer.WriteInt16(GetCode());
            writer.WriteInt16(Length);
            writer.WriteInt32(reserved);
            writer.WriteInt16(recordIndex);
            writer.WriteBytes(recordData);
        }
    }
}
