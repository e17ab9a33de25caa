/*
 * Keeps one row's cells as a packed byte record inside a block supplied by a RowStorageBase, and
 * serves RowData calls by reading or rewriting those bytes in place. A row header is followed by
 * variable-length cell entries in increasing column order, ended by a zero byte or by the block
 * limit. A lazily built list of entry positions backs all indexed access; dataEnd of -1 marks that
 * list as unbuilt, so public members call BuildIndex first. Every change of byte length goes
 * through ShiftEntries, which may move the block through storage and returns the displacement that
 * callers add to positions they hold. Structural changes bump a version byte that TruncateAt
 * checks.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Helpers;
using ArrayCollections;

namespace App.Layout
{
    /// <summary>
    /// Header layout, counted from blockOffset: bytes 0 and 1 are flags, byte 2 is a version
    /// counter, byte 3 is the entry-data end measured past the first 7 header bytes (255 means
    /// scan), and byte 4 holds width bits. After that come the row index in (bits 0-1)+1 bytes, a
    /// middle field of 1 byte (2 when bit 2 is set), and an optional field of (bits 3-4) bytes
    /// holding a value minus 16. Each entry is a tag byte, a 1- or 2-byte column (tag bit 2), 0-3
    /// style bytes (tag bits 0-1) and a payload sized by the type code in tag bits 3-7.
    /// </summary>
    internal class PackedCellList : RowData
    {
        /// <summary>
        /// String entries store an index into strings.entries rather than the text.
        /// </summary>
        private SharedStringTable strings;
        /// <summary>
        /// Formula entries store an index into formulas.Formulas.
        /// </summary>
        private CellFormulaList formulas;
        /// <summary>
        /// Supplies the array, start offset and limit of a block by id, and finds room when the
        /// block must grow or be resized.
        /// </summary>
        private RowStorageBase storage;
        /// <summary>
        /// Row index taken from the header or from restored state; Capacity returns it and
        /// GetCellCount passes it to storage.
        /// </summary>
        private int rowIndex;
        /// <summary>
        /// Id of this row's block; it changes when storage relocates the block.
        /// </summary>
        private int blockId;
        /// <summary>
        /// Start of the block within data; every header field sits at a fixed offset from it.
        /// </summary>
        private int blockOffset;
        /// <summary>
        /// Exclusive limit of the block within data, read from storage.GetRowFlags.
        /// </summary>
        private int blockEnd;
        /// <summary>
        /// Array holding the block, which occupies blockOffset up to blockEnd; Reload and
        /// TruncateAt may replace it after a move.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// Position in data of each entry's tag byte, in entry order; it is only valid while
        /// dataEnd is not -1.
        /// </summary>
        private FreeIndexStack offsets;
        /// <summary>
        /// Cached copy of header byte 2. TruncateAt compares it with the block to detect changes
        /// made without this instance.
        /// </summary>
        private byte version;
        /// <summary>
        /// Cached copy of header byte 3, compared in TruncateAt the same way as the version.
        /// </summary>
        private byte tailLength;
        /// <summary>
        /// Position just past the last entry, where the zero terminator goes, or -1 while the index
        /// is unbuilt or after TruncateAt dropped it.
        /// </summary>
        private int dataEnd = -1;
        /// <summary>
        /// Scratch space for one encoded entry. Fourteen bytes is the largest possible entry: 1
        /// tag, 2 column, 3 style and an 8-byte double.
        /// </summary>
        private byte[] buffer = new byte[14];

        /// <summary>
        /// Binds to an existing block and reads the row index from its header; the offsets index
        /// stays unbuilt until first use.
        /// </summary>
        public PackedCellList(RowStorageBase rowStorage, int block, SharedStringTable stringTable, CellFormulaList formulaList)
        {
            strings = stringTable;
            formulas = formulaList;
            storage = rowStorage;
            blockId = block;
            LoadBlock();
            rowIndex = ReadBigEndian(blockOffset + 5, (data[blockOffset + 4] & 3) + 1);
        }

        /// <summary>
        /// Restores an instance from the array produced by GetData. Its last three slots are
        /// blockId, rowIndex and dataEnd, and the slots before them are entry positions that become
        /// the index without a rescan. The header bytes are still read fresh through LoadBlock.
        /// </summary>
        public PackedCellList(RowStorageBase rowStorage, SharedStringTable stringTable, CellFormulaList formulaList, object state)
        {
            strings = stringTable;
            formulas = formulaList;
            storage = rowStorage;
            var array = (int[])state;
            blockId = array[array.Length - 1];
            LoadBlock();
            rowIndex = array[array.Length - 2];
            dataEnd = array[array.Length - 3];
            offsets = new FreeIndexStack(array, array.Length - 3);
        }

        /// <summary>
        /// Fetches the array, start offset and limit of blockId from storage and caches the version
        /// and tail bytes that TruncateAt later compares.
        /// </summary>
        private void LoadBlock()
        {
            data = storage.GetRowPayload(blockId);
            blockOffset = storage.GetRowLength(blockId);
            blockEnd = storage.GetRowFlags(blockId);
            version = data[blockOffset + 2];
            tailLength = data[blockOffset + 3];
        }

        internal byte[] Data
        {
            get { return data; }
        }

        internal int GetBlockId()
        {
            return blockId;
        }

        /// <summary>
        /// Uses dataEnd when the index is built. Otherwise it derives the end from the header
        /// without building the index; that derivation walks the entries only when the tail byte is
        /// 255.
        /// </summary>
        internal int GetDataEnd()
        {
            if (dataEnd > -1)
            {
                return dataEnd;
            }
            return ComputeDataEnd(data, blockOffset, blockEnd);
        }

        internal int GetBlockOffset()
        {
            return blockOffset;
        }

        /// <summary>
        /// Header length: 5 fixed bytes, the row index ((bits 0-1)+1), the middle field and 0-3
        /// optional bytes. The 2-or-3 term covers the row index's extra byte plus the middle field.
        /// Example: header byte 13 (row width 2, 2-byte middle field, 1 optional byte) gives
        /// 5+1+3+1 = 10.
        /// </summary>
        private int HeaderLength()
        {
            byte header = data[blockOffset + 4];
            return 5 + (header & 3) + ((header & 4) == 0 ? 2 : 3) + ((header & 24) >> 3);
        }

        /// <summary>
        /// Scans the entries from the end of the header and records each tag position. It stops at
        /// a zero tag or at blockEnd, and that stop position becomes dataEnd. An existing list is
        /// cleared and reused. The first allocation guesses one slot per 7 block bytes, at least
        /// 10, so a 140-byte block reserves 20 slots.
        /// </summary>
        private void BuildIndex()
        {
            if (offsets == null)
            {
                offsets = new FreeIndexStack(Math.Max((blockEnd - blockOffset) / 7, 10));
            }
            else
            {
                offsets.Clear();
            }
            int pos = blockOffset + HeaderLength();
            for (; pos < blockEnd; pos += EntryLength(pos))
            {
                // EncodeValue ORs a nonzero type code into every tag it builds, so a zero byte can
                // only be the terminator.
                if (data[pos] == 0)
                {
                    break;
                }
                offsets.Add(pos);
            }
            dataEnd = pos;
        }

        /// <summary>
        /// Entry size is the tag byte, plus a 1- or 2-byte column, plus the style bytes and the
        /// payload. Example: tag 37 (1 style byte, 2-byte column, type 32) gives 1+3+8 = 12.
        /// </summary>
        private int EntryLength(int pos)
        {
            if (data[pos] == 0)
            {
                return 0;
            }
            byte tag = data[pos];
            return (tag & 3) + ((tag & 4) == 0 ? 2 : 3) + PayloadLength(tag & 248);
        }

        /// <summary>
        /// Skips the tag, column and style bytes to reach the value payload.
        /// </summary>
        private int PayloadOffset(int pos)
        {
            byte tag = data[pos];
            return pos + (tag & 3) + ((tag & 4) == 0 ? 2 : 3);
        }

        /// <summary>
        /// Payload byte count per type code (tag &amp; 248). Within the string, flagged-string and
        /// formula families, each step of 16 in the code adds one byte; SwapCells relies on this.
        /// Blank (16), boolean and error codes carry no payload and return 0.
        /// </summary>
        private static int PayloadLength(int typeBits)
        {
            switch (typeBits)
            {
                case 8:
                case 40:
                case 64:
                case 128:
                case 192:
                    return 1;
                case 24:
                case 56:
                case 80:
                case 144:
                case 208:
                    return 2;
                case 96:
                case 160:
                case 224:
                    return 3;
                case 48:
                case 112:
                case 176:
                case 240:
                    return 4;
                case 32:
                    return 8;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps an error type code back to the byte EncodeValue received. Code 232 stands for any
        /// byte not listed there and returns 255, so such bytes do not survive a round trip.
        /// </summary>
        private static byte ErrorCode(int typeBits)
        {
            switch (typeBits)
            {
                case 104:
                    return 7;
                case 120:
                    return 0;
                case 136:
                    return 15;
                case 152:
                    return 23;
                case 168:
                    return 29;
                case 184:
                    return 36;
                case 200:
                    return 42;
                case 216:
                    return 254;
                default:
                    return 255;
            }
        }

        /// <summary>
        /// Bytes needed for a value: 1 up to 255, 2 up to 65535, 3 up to 16777215, otherwise 4.
        /// Negative input returns 1.
        /// </summary>
        private static int ByteCount(int value)
        {
            if (value > 16777215)
            {
                return 4;
            }
            if (value > 65535)
            {
                return 3;
            }
            if (value > 255)
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Builds a complete entry in buffer, header first and payload after it, and returns the
        /// total length. Callers copy buffer into data before the next encode overwrites it.
        /// </summary>
        private int EncodeEntry(CellValue value, int index, int mask)
        {
            int length = EncodeHeader(value, index, mask);
            return length + EncodeValue(value, length);
        }

        /// <summary>
        /// Writes the width bits into the tag and the column and style bytes after it. Mask value 1
        /// takes the column from value and mask value 2 takes the style. A part not selected is
        /// copied from the existing entry at offsets[index], so index must then be a valid entry;
        /// with mask 7 and index -1 nothing is read from data. Returns the header length.
        /// </summary>
        private int EncodeHeader(CellValue value, int index, int mask)
        {
            byte oldTag = 0;
            int length = 1;
            byte tag = 0;
            if ((mask & 1) != 0)
            {
                if (value.Column > 255)
                {
                    tag |= 4;
                    BufferUInt16(length, value.Column);
                    length += 2;
                }
                else
                {
                    buffer[length++] = (byte)value.Column;
                }
                // The column comes from value but the style is kept, so skip the old tag and
                // column bytes and leave index on the old style bytes.
                if ((mask & 2) == 0)
                {
                    index = offsets[index];
                    oldTag = data[index];
                    index += (oldTag & 4) != 0 ? 3 : 2;
                }
            }
            else
            {
                // The column is kept: its bytes and width bit are copied, and index ends on the
                // old style bytes.
                index = offsets[index];
                oldTag = data[index];
                index++;
                if ((oldTag & 4) != 0)
                {
                    tag |= 4;
                    buffer[length++] = data[index++];
                    buffer[length++] = data[index++];
                }
                else
                {
                    buffer[length++] = data[index++];
                }
            }
            if ((mask & 2) != 0)
            {
                // Styles are stored minus 15. A StyleIndex below 15 writes no style bytes, and
                // that absence reads back as -1. Example: StyleIndex 300 stores 285 in two bytes
                // with width code 2.
                int style = value.StyleIndex - 15;
                if (style > -1)
                {
                    if (style <= 255)
                    {
                        tag |= 1;
                        buffer[length++] = (byte)style;
                    }
                    else if (style < 65535)
                    {
                        tag |= 2;
                        BufferUInt16(length, style);
                        length += 2;
                    }
                    else
                    {
                        tag |= 3;
                        BufferUInt24(length, style);
                        length += 3;
                    }
                }
            }
            else
            {
                // Copies the old style bytes with their width code, oldTag & 3, which is their byte
                // count; an entry without a style (code 0) copies nothing.
                switch (oldTag & 3)
                {
                    case 1:
                        tag |= 1;
                        buffer[length++] = data[index++];
                        break;
                    case 2:
                        tag |= 2;
                        buffer[length++] = data[index++];
                        buffer[length++] = data[index++];
                        break;
                    case 3:
                        tag |= 3;
                        buffer[length++] = data[index++];
                        buffer[length++] = data[index++];
                        buffer[length++] = data[index++];
                        break;
                }
            }
            // The width bits were gathered in a local and are placed now; EncodeValue later ORs
            // the type code into this same byte.
            buffer[0] = tag;
            return length;
        }

        /// <summary>
        /// ORs the type code into buffer[0] and writes the payload from buffer[offset], returning
        /// the payload length. buffer[0] must already hold the width bits, which EncodeHeader or
        /// SetCell arrange.
        /// </summary>
        private int EncodeValue(CellValue value, int offset)
        {
            switch (value.Type)
            {
                case CellValueType2.Number:
                    {
                        buffer[0] |= 32;
                        long bits = BitConverter.DoubleToInt64Bits((double)value.Value);
                        buffer[offset] = (byte)(bits & 255L);
                        buffer[offset + 1] = (byte)(bits >> 8 & 255L);
                        buffer[offset + 2] = (byte)(bits >> 16 & 255L);
                        buffer[offset + 3] = (byte)(bits >> 24 & 255L);
                        buffer[offset + 4] = (byte)(bits >> 32 & 255L);
                        buffer[offset + 5] = (byte)(bits >> 40 & 255L);
                        buffer[offset + 6] = (byte)(bits >> 48 & 255L);
                        buffer[offset + 7] = (byte)(bits >> 56);
                        return 8;
                    }
                case CellValueType2.Boolean:
                    // A boolean is just a tag code, 72 for true and 88 for false, with no payload.
                    buffer[0] |= (byte)((bool)value.Value ? 72 : 88);
                    return 0;
                case CellValueType2.Error:
                    {
                        // Each known error byte gets its own code, from 104 to 216 in steps of 16.
                        // ErrorCode reverses this mapping.
                        byte code = (byte)value.Value;
                        switch (code)
                        {
                            case 7:
                                buffer[0] |= 104;
                                break;
                            case 0:
                                buffer[0] |= 120;
                                break;
                            case 15:
                                buffer[0] |= 136;
                                break;
                            case 23:
                                buffer[0] |= 152;
                                break;
                            case 29:
                                buffer[0] |= 168;
                                break;
                            case 36:
                                buffer[0] |= 184;
                                break;
                            case 42:
                                buffer[0] |= 200;
                                break;
                            case 254:
                                buffer[0] |= 216;
                                break;
                            default:
                                buffer[0] |= 232;
                                break;
                        }
                        return 0;
                    }
                case CellValueType2.String:
                    {
                        // The string index uses one byte only below 255, then 2, 3 or 4 bytes.
                        // IsFlagged selects codes 128-176 instead of 64-112. Example: unflagged
                        // index 300 gives code 80 and the bytes 1 and 44.
                        int index = ((TextValue)value.Value).Index;
                        if (index < 255)
                        {
                            buffer[0] |= (byte)(value.IsFlagged ? 128 : 64);
                            buffer[offset] = (byte)index;
                            return 1;
                        }
                        if (index <= 65535)
                        {
                            buffer[0] |= (byte)(value.IsFlagged ? 144 : 80);
                            BufferUInt16(offset, index);
                            return 2;
                        }
                        if (index <= 16777215)
                        {
                            buffer[0] |= (byte)(value.IsFlagged ? 160 : 96);
                            BufferUInt24(offset, index);
                            return 3;
                        }
                        buffer[0] |= (byte)(value.IsFlagged ? 176 : 112);
                        BufferUInt32(offset, index);
                        return 4;
                    }
                case CellValueType2.Formula:
                    {
                        // The formula index follows the same width rule as strings, using codes
                        // 192, 208, 224 and 240.
                        int index = ((CellFormula)value.Value).Index;
                        if (index < 255)
                        {
                            buffer[0] |= 192;
                            buffer[offset] = (byte)index;
                            return 1;
                        }
                        if (index <= 65535)
                        {
                            buffer[0] |= 208;
                            BufferUInt16(offset, index);
                            return 2;
                        }
                        if (index <= 16777215)
                        {
                            buffer[0] |= 224;
                            BufferUInt24(offset, index);
                            return 3;
                        }
                        buffer[0] |= 240;
                        BufferUInt32(offset, index);
                        return 4;
                    }
                case CellValueType2.Integer:
                    {
                        // An integer whose two low bits are binary 10 is stored as number >> 2 in
                        // one or two bytes when that fits, and GetCellValue rebuilds it with << 2
                        // | 2. Example: 42 becomes 10, stored as code 8 with byte 10. Another: -6
                        // becomes -2, stored as code 40 with byte 254.
                        int number = (int)value.Value;
                        if ((number & 3) == 2)
                        {
                            int small = EncodeSmallInt(number >> 2, offset);
                            if (small > -1)
                            {
                                return small;
                            }
                        }
                        // Any other integer, or a shifted value too wide for two bytes, takes 4
                        // bytes, least significant first, under code 48.
                        buffer[0] |= 48;
                        buffer[offset] = (byte)(number & 255);
                        buffer[offset + 1] = (byte)(number >> 8 & 255);
                        buffer[offset + 2] = (byte)(number >> 16 & 255);
                        buffer[offset + 3] = (byte)(number >> 24 & 255);
                        return 4;
                    }
                // Any remaining type encodes as code 16 with no payload, which GetCellType reports
                // as Blank.
                default:
                    buffer[0] |= 16;
                    return 0;
            }
        }

        /// <summary>
        /// Reads a big-endian value of 1 to 4 bytes. Size 0 (an absent style) returns -1, which
        /// callers turn into "no style".
        /// </summary>
        private int ReadBigEndian(int pos, int size)
        {
            switch (size)
            {
                case 1:
                    return data[pos];
                case 2:
                    return data[pos] << 8 | data[pos + 1];
                case 3:
                    return data[pos] << 16 | data[pos + 1] << 8 | data[pos + 2];
                case 4:
                    return data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3];
            }
            return -1;
        }

        /// <summary>
        /// Big-endian write for sizes 1 to 4; size 0 writes nothing, so an absent field stays
        /// absent.
        /// </summary>
        private void WriteBigEndian(int pos, int value, int size)
        {
            switch (size)
            {
                case 1:
                    data[pos] = (byte)value;
                    return;
                case 2:
                    WriteUInt16(pos, value);
                    return;
                case 3:
                    WriteUInt24(pos, value);
                    return;
                case 4:
                    WriteUInt32(pos, value);
                    return;
            }
        }

        /// <summary>
        /// Header fields, columns, styles and table indexes are big-endian, unlike the 4-byte
        /// integer and double payloads.
        /// </summary>
        private void WriteUInt16(int pos, int value)
        {
            data[pos] = (byte)(value >> 8);
            data[pos + 1] = (byte)(value & 255);
        }

        private void WriteUInt24(int pos, int value)
        {
            data[pos] = (byte)(value >> 16);
            data[pos + 1] = (byte)(value >> 8 & 255);
            data[pos + 2] = (byte)(value & 255);
        }

        private void WriteUInt32(int pos, int value)
        {
            data[pos] = (byte)(value >> 24);
            data[pos + 1] = (byte)(value >> 16 & 255);
            data[pos + 2] = (byte)(value >> 8 & 255);
            data[pos + 3] = (byte)(value & 255);
        }

        /// <summary>
        /// Same big-endian layout, written into the scratch buffer at a position counted from the
        /// start of the entry being built.
        /// </summary>
        private void BufferUInt16(int pos, int value)
        {
            buffer[pos] = (byte)(value >> 8);
            buffer[pos + 1] = (byte)(value & 255);
        }

        private void BufferUInt24(int pos, int value)
        {
            buffer[pos] = (byte)(value >> 16);
            buffer[pos + 1] = (byte)(value >> 8 & 255);
            buffer[pos + 2] = (byte)(value & 255);
        }

        private void BufferUInt32(int pos, int value)
        {
            buffer[pos] = (byte)(value >> 24);
            buffer[pos + 1] = (byte)(value >> 16 & 255);
            buffer[pos + 2] = (byte)(value >> 8 & 255);
            buffer[pos + 3] = (byte)(value & 255);
        }

        /// <summary>
        /// Increments the version byte in the block and the cached copy together, so this
        /// instance's own changes never look stale to TruncateAt. The byte wraps from 255 to 0.
        /// </summary>
        private void BumpVersion()
        {
            data[blockOffset + 2]++;
            version++;
        }

        /// <summary>
        /// Stores dataEnd as its distance past the first 7 header bytes, capped at 255, a value
        /// ComputeDataEnd treats as "scan the entries". Example: blockOffset 100 and dataEnd 130
        /// store 23. The zero terminator is rewritten at dataEnd when room remains.
        /// </summary>
        private void UpdateTail()
        {
            tailLength = (byte)Math.Min(255, dataEnd - blockOffset - 7);
            data[blockOffset + 3] = tailLength;
            if (dataEnd < blockEnd)
            {
                data[dataEnd] = 0;
            }
        }

        /// <summary>
        /// Turns the required size into a shortfall against the free bytes between dataEnd and
        /// blockEnd. Only a positive shortfall asks storage for a larger block and then reloads.
        /// Returns how far the block start moved, or 0 when nothing was requested. Example: 10
        /// bytes needed with 4 free asks for 6 more.
        /// </summary>
        private int EnsureSpace(int size)
        {
            size -= blockEnd - dataEnd;
            if (size > 0)
            {
                blockId = storage.FindRange(blockId, blockOffset, dataEnd, blockEnd, size);
                return Reload();
            }
            return 0;
        }

        /// <summary>
        /// Rebinds to blockId after storage moved or resized it. moved is the change of start
        /// offset, and every indexed position, dataEnd and blockOffset shift by it; offsets must
        /// already exist whenever a move is possible. The limit is refreshed and the terminator
        /// rewritten.
        /// </summary>
        private int Reload()
        {
            data = storage.GetRowPayload(blockId);
            int moved = storage.GetRowLength(blockId) - blockOffset;
            if (moved != 0)
            {
                int[] positions = offsets.GetBuffer();
                int count = offsets.Count;
                for (int i = 0; i < count; i++)
                {
                    positions[i] += moved;
                }
                dataEnd += moved;
                blockOffset += moved;
            }
            blockEnd = storage.GetRowFlags(blockId);
            if (dataEnd < blockEnd)
            {
                data[dataEnd] = 0;
            }
            return moved;
        }

        /// <summary>
        /// Moves the bytes from pos up to dataEnd by delta, so a positive delta opens a gap and a
        /// negative one closes it. It then adds delta to indexed positions from fromIndex on. Space
        /// is secured first and pos is corrected by any move. Callers must therefore add the
        /// returned displacement to positions they computed before the call.
        /// </summary>
        private int ShiftEntries(int fromIndex, int pos, int delta)
        {
            int moved = EnsureSpace(delta);
            pos += moved;
            // Array.Copy handles overlapping ranges within one array, so the same call serves both
            // directions.
            Array.Copy(data, pos, data, pos + delta, dataEnd - pos);
            if (fromIndex < offsets.Count)
            {
                int[] positions = offsets.GetBuffer();
                for (int count = offsets.Count; fromIndex < count; fromIndex++)
                {
                    positions[fromIndex] += delta;
                }
            }
            dataEnd += delta;
            UpdateTail();
            return moved;
        }

        /// <summary>
        /// Entry count, building the index on first use.
        /// </summary>
        public override int Count
        {
            get
            {
                if (dataEnd < 0)
                {
                    BuildIndex();
                }
                return offsets.Count;
            }
        }

        /// <summary>
        /// Asks storage for this row's current block, starting from the cached id, and rebinds to
        /// it through TruncateAt. A negative result is stored in blockId and returned without
        /// rebinding.
        /// </summary>
        public override int GetCellCount()
        {
            blockId = storage.FindNextIndex(rowIndex, blockId);
            if (blockId < 0)
            {
                return blockId;
            }
            TruncateAt(blockId);
            return blockId;
        }

        /// <summary>
        /// Only relocates the block as GetCellCount does; no entry bytes are changed here.
        /// </summary>
        public override void Compact()
        {
            GetCellCount();
        }

        /// <summary>
        /// Rebinds to block and refreshes the array, start offset and limit. If the version or tail
        /// byte differs from the cached copy, the bytes changed without this instance, so the index
        /// is dropped and rebuilt on next use. Otherwise a built index is just shifted by the
        /// change of start offset.
        /// </summary>
        public override void TruncateAt(int block)
        {
            blockId = block;
            data = storage.GetRowPayload(blockId);
            int moved = storage.GetRowLength(blockId) - blockOffset;
            if (moved != 0)
            {
                blockOffset += moved;
            }
            blockEnd = storage.GetRowFlags(blockId);
            if (version != data[blockOffset + 2])
            {
                version = data[blockOffset + 2];
                tailLength = data[blockOffset + 3];
                dataEnd = -1;
                offsets = null;
                return;
            }
            if (tailLength != data[blockOffset + 3])
            {
                tailLength = data[blockOffset + 3];
                dataEnd = -1;
                offsets = null;
                return;
            }
            if (moved != 0 && dataEnd > -1)
            {
                int[] positions = offsets.GetBuffer();
                for (int i = offsets.Count - 1; i > -1; i--)
                {
                    positions[i] += moved;
                }
                dataEnd += moved;
            }
        }

        /// <summary>
        /// Searches the whole row for column key, using FindIndexFrom's return encoding. An empty
        /// row returns -1, which also means "insert at 0".
        /// </summary>
        public override int LowerBound(int key)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (offsets.Count < 1)
            {
                return -1;
            }
            return FindIndexFrom(key, -1, -1);
        }

        /// <summary>
        /// Starts at a hint entry and narrows the search by the column gap: columns are distinct
        /// and increasing, so a key d columns away lies at most d entries away. Example: hint 5
        /// holds column 20 and key is 17, so only entries 2 to 4 are searched.
        /// </summary>
        public override int FindIndexInRange(int key, int hint)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (offsets.Count < 1)
            {
                return -1;
            }
            if (hint >= offsets.Count)
            {
                hint = offsets.Count - 1;
            }
            else if (hint < 0)
            {
                hint = 0;
            }
            int found = FindIndex(hint);
            if (found == key)
            {
                return hint;
            }
            if (found > key)
            {
                if (hint == 0)
                {
                    return -1;
                }
                return FindIndexFrom(key, hint - (found - key), hint - 1);
            }
            // The key lies past the last entry, and -Count-1 encodes insertion at the end.
            if (hint == offsets.Count - 1)
            {
                return -offsets.Count - 1;
            }
            return FindIndexFrom(key, hint + 1, hint + (key - found));
        }

        /// <summary>
        /// Finds column key among entries low..high. It returns the index when found, otherwise
        /// -(insertion point)-1, so -1 means before the first entry and -Count-1 after the last. A
        /// negative low means 0, and a negative or too-large high means the last entry. Every probe
        /// also narrows the window by the column difference.
        /// </summary>
        public override int FindIndexFrom(int key, int low, int high)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (low < 0)
            {
                low = 0;
            }
            else if (low >= offsets.Count)
            {
                return -offsets.Count - 1;
            }
            int found = FindIndex(low);
            if (key == found)
            {
                return low;
            }
            if (key < found)
            {
                return -low - 1;
            }
            if (high < 0 || high >= offsets.Count)
            {
                high = offsets.Count - 1;
            }
            if (low == high)
            {
                return -high - 2;
            }
            // Because columns increase by at least one per entry, key can lie at most key - found
            // entries past low. Example: low 0 holds column 3 and key is 5, so entries past 2 are
            // not checked.
            high = Math.Min(high, low + (key - found));
            found = FindIndex(high);
            if (key == found)
            {
                return high;
            }
            if (key > found)
            {
                return -high - 2;
            }
            // The key is below the column at high, so it lies at least found - key entries before
            // high. The window shrinks from both ends before bisecting.
            low = Math.Max(low + 1, high - (found - key));
            high--;
            if (high < low)
            {
                return -low - 1;
            }
            if (high == low)
            {
                found = FindIndex(high);
                if (key < found)
                {
                    return -high - 1;
                }
                if (key == found)
                {
                    return high;
                }
                return -high - 2;
            }
            // Bisects and tightens the opposite bound by the column gap after each probe. Windows
            // that collapse to one or two entries are resolved by direct comparison.
            while (true)
            {
                int mid = low + high >> 1;
                found = FindIndex(mid);
                if (mid == low)
                {
                    if (key == found)
                    {
                        return low;
                    }
                    if (key < found)
                    {
                        return -low - 1;
                    }
                    if (low < high)
                    {
                        found = FindIndex(high);
                        if (key == found)
                        {
                            return high;
                        }
                        if (key < found)
                        {
                            return -high - 1;
                        }
                    }
                    return -high - 2;
                }
                if (key < found)
                {
                    high = mid - 1;
                    if (high == low)
                    {
                        found = FindIndex(low);
                        if (key == found)
                        {
                            return low;
                        }
                        if (key < found)
                        {
                            return -low - 1;
                        }
                        return -mid - 1;
                    }
                    low = Math.Max(low, mid - (found - key));
                }
                else
                {
                    if (key == found)
                    {
                        return mid;
                    }
                    low = mid + 1;
                    if (high == low)
                    {
                        found = FindIndex(low);
                        if (key == found)
                        {
                            return low;
                        }
                        if (key > found)
                        {
                            return -low - 2;
                        }
                        return -low - 1;
                    }
                    high = Math.Min(high, mid + (key - found));
                }
            }
        }

        /// <summary>
        /// Linear walk from start: forward when key is above the start column, backward otherwise,
        /// which suits keys near start. Returns use FindIndexFrom's encoding; a backward stop at a
        /// smaller column returns -start-2, meaning insertion just after it.
        /// </summary>
        public override int FindNextIndex(int key, int start)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (start < 0)
            {
                start = 0;
            }
            else if (start >= offsets.Count)
            {
                if (offsets.Count < 1)
                {
                    return -1;
                }
                // The clamp sets start to the last entry, Count-1, as FindIndexInRange does.
                start = offsets.Count - 1;
            }
            int found = FindIndex(start);
            if (key == found)
            {
                return start;
            }
            if (key >= found)
            {
                while (++start < offsets.Count)
                {
                    found = FindIndex(start);
                    if (found == key)
                    {
                        return start;
                    }
                    if (found > key)
                    {
                        return -start - 1;
                    }
                }
                return -offsets.Count - 1;
            }
            while (--start >= 0)
            {
                found = FindIndex(start);
                if (found == key)
                {
                    return start;
                }
                if (found < key)
                {
                    return -start - 2;
                }
            }
            return -1;
        }

        /// <summary>
        /// Steps an iteration index. Backward from a negative index gives the last entry; otherwise
        /// it gives index-1, which reaches -1 past the start. Forward from a negative index gives
        /// 0, or -1 for an empty row. Forward past the end gives -Count-1.
        /// </summary>
        public override int FindEdge(int index, bool backward)
        {
            if (backward)
            {
                if (index < 0)
                {
                    if (dataEnd < 0)
                    {
                        BuildIndex();
                    }
                    return offsets.Count - 1;
                }
                return index - 1;
            }
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (index < 0)
            {
                if (offsets.Count <= 0)
                {
                    return -1;
                }
                return 0;
            }
            index++;
            if (index >= offsets.Count)
            {
                return -offsets.Count - 1;
            }
            return index;
        }

        /// <summary>
        /// Ascending cursor over every entry: indexes 0..Count-1 with -1 as both bound columns.
        /// </summary>
        public override ICellEnumerator CreateCursor()
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            return new AscendingEnumerator(this, -1, 0, -1, offsets.Count - 1, 1);
        }

        /// <summary>
        /// A negative first or last opens that end and passes -1 as its bound column; otherwise the
        /// bound column is read from that entry.
        /// </summary>
        public override ICellEnumerator CreateRangeCursor(int first, int last, bool descending)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int startValue;
            if (first < 0)
            {
                first = 0;
                startValue = -1;
            }
            else
            {
                startValue = FindIndex(first);
            }
            int endValue;
            if (last < 0)
            {
                last = offsets.Count - 1;
                endValue = -1;
            }
            else
            {
                endValue = FindIndex(last);
            }
            if (descending)
            {
                return new DescendingEnumerator(this, startValue, first, endValue, last, 1);
            }
            return new AscendingEnumerator(this, startValue, first, endValue, last, 1);
        }

        /// <summary>
        /// Same as CreateRangeCursor, but with bounds the caller already resolved, so no entry is
        /// read.
        /// </summary>
        public override ICellEnumerator CreateRangeViewFromBounds(int startValue, int first, int endValue, int last, bool descending)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (descending)
            {
                return new DescendingEnumerator(this, startValue, first, endValue, last, 1);
            }
            return new AscendingEnumerator(this, startValue, first, endValue, last, 1);
        }

        /// <summary>
        /// Entry indexes need no translation, so index is returned unchanged once the offsets list
        /// exists.
        /// </summary>
        public override int LastIndexBefore(int index)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            return index;
        }

        /// <summary>
        /// Returns index unchanged, without building the index.
        /// </summary>
        public override int FirstIndexAfter(int index)
        {
            return index;
        }

        /// <summary>
        /// Removes nothing. When count exceeds the entries present, room is requested for the extra
        /// ones at the 14-byte maximum entry size. Example: 3 entries and count 5 ask EnsureSpace
        /// for 28 bytes.
        /// </summary>
        public override void RemoveIndex(int count)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (count <= offsets.Count)
            {
                return;
            }
            EnsureSpace((count - offsets.Count) * 14);
        }

        /// <summary>
        /// Deletes entries through CountRange. A negative count removes backward so that index is
        /// the last entry removed, and a negative index then means the last entry: index 5 with
        /// count -2 removes entries 4 and 5. A positive count removes forward from index, starting
        /// at 0 when index is negative.
        /// </summary>
        public override void Remove(int index, int count)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (count < 0)
            {
                if (index < 0)
                {
                    index = offsets.Count - 1;
                }
                CountRange(index + count + 1, index);
                return;
            }
            if (index < 0)
            {
                index = 0;
            }
            CountRange(index, index + count - 1);
        }

        /// <summary>
        /// Deletes entries first..last inclusive and returns how many were removed; a negative
        /// first means 0 and a negative last means through the end. Removing up to the end only
        /// moves dataEnd back; otherwise the bytes after the range are shifted down over it.
        /// </summary>
        public override int CountRange(int first, int last)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (first < 0)
            {
                if (last < 0)
                {
                    last = offsets.Count;
                }
                first = 0;
            }
            // last becomes exclusive here; a last already at or past Count is kept as the
            // exclusive end.
            if (last < 0)
            {
                last = offsets.Count;
            }
            else if (last < offsets.Count)
            {
                last++;
            }
            if (first == last)
            {
                return 0;
            }
            if (last < offsets.Count)
            {
                // Example: entries at 10, 13, 16 and 20 with range 1..1. last becomes 2 and the
                // bytes from 16 move down by 3, so positions become 10, 13, 13, 17. Removing slot
                // 1 leaves 10, 13, 17.
                ShiftEntries(last, offsets[last], offsets[first] - offsets[last]);
            }
            else
            {
                dataEnd = offsets[first];
            }
            offsets.Remove(first, last - first);
            UpdateTail();
            BumpVersion();
            return last - first;
        }

        /// <summary>
        /// Counts entries in an inclusive range without touching the bytes, with negative ends
        /// open. Example: with 5 entries, first 2 and last -1 give 3.
        /// </summary>
        public override int SpanLength(int first, int last)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (first < 0)
            {
                if (last < 0)
                {
                    return offsets.Count;
                }
                first = 0;
            }
            else if (last < 0)
            {
                return offsets.Count - first;
            }
            return last - first + 1;
        }

        /// <summary>
        /// Drops every entry by moving the data end back to the header end. When the index is
        /// unbuilt, the entries are not scanned. A capacity of 0 or more, counted in 14-byte
        /// entries, first passes the block to storage.FindRangeChecked if more room than that lies
        /// past the header; first is then corrected by the resulting move.
        /// </summary>
        public override void Clear(int capacity)
        {
            int first;
            if (dataEnd >= 0 && offsets.Count >= 1)
            {
                first = offsets[0];
            }
            else
            {
                first = blockOffset + HeaderLength();
            }
            if (capacity > -1)
            {
                capacity *= 14;
                if (blockEnd - first > capacity)
                {
                    if (dataEnd < 0)
                    {
                        BuildIndex();
                    }
                    blockId = storage.FindRangeChecked(blockId, blockOffset, first, blockEnd, capacity, true);
                    first += Reload();
                }
            }
            if (dataEnd > first)
            {
                dataEnd = first;
                UpdateTail();
                offsets.Clear();
                BumpVersion();
                return;
            }
            // With the index unbuilt, the stored end comes from the header, and only the tail byte
            // and terminator are rewritten to mark the row empty.
            if (dataEnd < 0 && ComputeDataEnd(data, blockOffset, blockEnd) > first)
            {
                // first - blockOffset - 7 is the header length beyond its 7-byte minimum, so
                // ComputeDataEnd now yields first.
                tailLength = (byte)(first - blockOffset - 7);
                data[blockOffset + 3] = tailLength;
                data[first] = 0;
                BumpVersion();
            }
        }

        /// <summary>
        /// Both variants call Reserve and differ only in the flag forwarded to storage.
        /// </summary>
        public override bool ContainsRange(int minFree, int keep)
        {
            return Reserve(minFree, keep, false);
        }

        public override bool ContainsRange2(int minFree, int keep)
        {
            return Reserve(minFree, keep, true);
        }

        /// <summary>
        /// Returns false unless the free bytes after dataEnd exceed both thresholds. Only then does
        /// it pass the block to storage.FindRangeChecked with keep as the size and reload. minFree
        /// below -1 is a percentage of the block, -minFree-1: -11 on a 200-byte block gives 20
        /// bytes. -1 uses storage.ColumnCount(), 0 means no threshold, and a positive value counts
        /// 14-byte entries. keep follows the same rules but has no percentage form.
        /// </summary>
        private bool Reserve(int minFree, int keep, bool flag)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (minFree < -1)
            {
                minFree = (int)((blockEnd - blockOffset) / 100f * (-minFree - 1));
            }
            else if (minFree < 0)
            {
                minFree = storage.ColumnCount();
            }
            else if (minFree > 0)
            {
                minFree *= 14;
            }
            if (blockEnd - dataEnd <= minFree)
            {
                return false;
            }
            if (keep < 0)
            {
                keep = storage.ColumnCount();
            }
            else if (keep > 0)
            {
                keep *= 14;
            }
            if (blockEnd - dataEnd <= keep)
            {
                return false;
            }
            blockId = storage.FindRangeChecked(blockId, blockOffset, dataEnd, blockEnd, keep, flag);
            Reload();
            return true;
        }

        /// <summary>
        /// Produces the state the second constructor accepts: entry positions followed by dataEnd,
        /// rowIndex and blockId. When the array from GetBuffer already has exactly three slots
        /// beyond the count, that array is filled and returned instead of a new one.
        /// </summary>
        public override object GetData()
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int count = offsets.Count;
            int[] positions = offsets.GetBuffer();
            int[] result;
            if (positions.Length != count + 3)
            {
                result = new int[count + 3];
                Array.Copy(positions, 0, result, 0, count);
            }
            else
            {
                result = positions;
            }
            result[count] = dataEnd;
            result[count + 1] = rowIndex;
            result[count + 2] = blockId;
            return result;
        }

        /// <summary>
        /// Adds delta to the column of every entry from start on, changing a column's width when it
        /// crosses 255. Example: a 1-byte column 250 with delta 10 becomes 260. One byte opens
        /// after the column, tag bit 2 is set and two bytes are written. Only later entries shift,
        /// and pos is corrected by any block move.
        /// </summary>
        public override void InsertRange(int start, int delta)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (start < 0)
            {
                start = 0;
            }
            for (; start < offsets.Count; start++)
            {
                int pos = offsets[start];
                if ((data[pos] & 4) == 0)
                {
                    int column = data[pos + 1] + delta;
                    if (column <= 255)
                    {
                        data[pos + 1] = (byte)column;
                    }
                    else
                    {
                        pos += ShiftEntries(start + 1, pos + 2, 1);
                        BumpVersion();
                        data[pos] |= 4;
                        WriteUInt16(pos + 1, column);
                    }
                }
                else
                {
                    int column = (data[pos + 1] << 8 | data[pos + 2]) + delta;
                    if (column > 255)
                    {
                        WriteUInt16(pos + 1, column);
                    }
                    else
                    {
                        pos += ShiftEntries(start + 1, pos + 3, -1);
                        BumpVersion();
                        // 251 clears the 2-byte column bit; the shift just above already removed
                        // the spare byte.
                        data[pos] &= 251;
                        data[pos + 1] = (byte)column;
                    }
                }
            }
        }

        /// <summary>
        /// Encodes with mask 7, so nothing is read from existing entries, and adds the entry after
        /// the last one, returning its index. The copy comes after AppendEntry because the block
        /// may have moved, and dataEnd has by then advanced past the new entry.
        /// </summary>
        public int AppendValue(CellValue value)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int length = EncodeEntry(value, -1, 7);
            AppendEntry(length);
            Array.Copy(buffer, 0, data, dataEnd - length, length);
            return offsets.Count - 1;
        }

        /// <summary>
        /// Reserves length bytes, then records the new entry at the current dataEnd, which already
        /// includes any move. It advances dataEnd and rewrites the tail and version bytes.
        /// </summary>
        private void AppendEntry(int length)
        {
            EnsureSpace(length);
            offsets.Add(dataEnd);
            dataEnd += length;
            UpdateTail();
            BumpVersion();
        }

        /// <summary>
        /// Encodes all values into a temporary array first, recording their future positions as
        /// dataEnd plus a running total, then reserves the whole length at once. The positions are
        /// added before EnsureSpace, so a block move shifts them in Reload along with the existing
        /// ones. The temporary array allows 14 bytes per element of values.
        /// </summary>
        private int AppendValues(CellValue[] values, int start, int count)
        {
            if (count == 1)
            {
                return AppendValue(values[start]);
            }
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            byte[] encoded = new byte[buffer.Length * values.Length];
            offsets.EnsureCapacity(values.Length);
            int total = 0;
            int first = offsets.Count;
            count += start;
            for (; start < count; start++)
            {
                CellValue value = values[start];
                offsets.Add(dataEnd + total);
                int length = EncodeEntry(value, -1, 7);
                Array.Copy(buffer, 0, encoded, total, length);
                total += length;
            }
            EnsureSpace(total);
            Array.Copy(encoded, 0, data, dataEnd, total);
            dataEnd += total;
            UpdateTail();
            BumpVersion();
            return first;
        }

        /// <summary>
        /// Inserts the value before the entry at index, moving that entry and later ones forward,
        /// and returns index.
        /// </summary>
        public override int InsertCell(int index, CellValue value)
        {
            // The index is built before the range check; an index out of range appends the
            // value.
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (index >= 0 && index < offsets.Count)
            {
                int length = EncodeEntry(value, -1, 7);
                int pos = InsertEntry(index, length);
                Array.Copy(buffer, 0, data, pos, length);
                return index;
            }
            return AppendValue(value);
        }

        /// <summary>
        /// Opens length bytes at entry index. ShiftEntries moves that entry and later ones forward,
        /// so the new position is inserted at index ahead of them. Returns the corrected position
        /// for the copy.
        /// </summary>
        private int InsertEntry(int index, int length)
        {
            int pos = offsets[index];
            pos += ShiftEntries(index, pos, length);
            BumpVersion();
            offsets.Insert(index, pos);
            return pos;
        }

        /// <summary>
        /// A count below 1 changes nothing. Within range, all values are encoded into a temporary
        /// array with positions counted from the target, one shift opens the whole gap, and
        /// positions and target are corrected by any block move before insertion. Otherwise the
        /// values are appended.
        /// </summary>
        public override int InsertCells(int index, CellValue[] values, int start, int count)
        {
            if (count < 1)
            {
                return index;
            }
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (index >= 0 && index < offsets.Count)
            {
                if (count == 1)
                {
                    return InsertCell(index, values[start]);
                }
                byte[] encoded = new byte[buffer.Length * count];
                int[] positions = new int[count];
                int pos = offsets[index];
                int total = 0;
                for (int i = 0; i < count; i++)
                {
                    positions[i] = pos + total;
                    int length = EncodeEntry(values[i + start], -1, 7);
                    Array.Copy(buffer, 0, encoded, total, length);
                    total += length;
                }
                // The positions were computed before the shift, so they need the same displacement
                // as pos.
                int moved = ShiftEntries(index, pos, total);
                if (moved != 0)
                {
                    for (int i = 0; i < positions.Length; i++)
                    {
                        positions[i] += moved;
                    }
                    pos += moved;
                }
                offsets.Insert(index, positions, 0, positions.Length);
                Array.Copy(encoded, 0, data, pos, total);
                BumpVersion();
                return index;
            }
            return AppendValues(values, start, count);
        }

        /// <summary>
        /// Between two PackedCellList instances, entries are copied as raw bytes, since an entry
        /// holds only column, style and value, never a position; positions are rebased instead.
        /// Example: source entries at 20, 24 and 30 with start 0 and count 2 copy 10 bytes, and
        /// with target 100 the new positions are 100 and 104. A negative index appends. Other
        /// sources go to the base implementation.
        /// </summary>
        public override int CopyFrom(int index, RowData source, int start, int count, bool flag)
        {
            if (count < 1)
            {
                return index;
            }
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (source is PackedCellList)
            {
                if (index < 0)
                {
                    index = offsets.Count;
                }
                PackedCellList other = (PackedCellList)source;
                if (other.dataEnd < 0)
                {
                    other.BuildIndex();
                }
                if (start < 0)
                {
                    start = 0;
                }
                // length starts as the exclusive end index and becomes a byte count; a range
                // running past the source is cut at its dataEnd and count is reduced.
                int length = start + count;
                if (length < other.offsets.Count)
                {
                    length = other.offsets[length] - other.offsets[start];
                }
                else
                {
                    length = other.dataEnd - other.offsets[start];
                    count = other.offsets.Count - start;
                }
                if (index < offsets.Count)
                {
                    int[] positions = new int[count];
                    int[] sourcePositions = other.offsets.GetBuffer();
                    int sourceStart = sourcePositions[start];
                    int target = offsets[index];
                    for (int i = 0; i < positions.Length; i++)
                    {
                        positions[i] = sourcePositions[start + i] - sourceStart + target;
                    }
                    int moved = ShiftEntries(index, target, length);
                    if (moved != 0)
                    {
                        for (int i = 0; i < positions.Length; i++)
                        {
                            positions[i] += moved;
                        }
                        target += moved;
                    }
                    offsets.Insert(index, positions, 0, positions.Length);
                    Array.Copy(other.data, sourceStart, data, target, length);
                }
                else
                {
                    // Appending: space is secured first, so the rebased positions already use the
                    // moved dataEnd.
                    EnsureSpace(length);
                    int[] sourcePositions = other.offsets.GetBuffer();
                    int sourceStart = sourcePositions[start];
                    offsets.EnsureCapacity(count);
                    for (int i = 0; i < count; i++)
                    {
                        offsets.Add(sourcePositions[start + i] - sourceStart + dataEnd);
                    }
                    Array.Copy(other.data, sourceStart, data, dataEnd, length);
                    dataEnd += length;
                    UpdateTail();
                }
                BumpVersion();
                return index;
            }
            return base.CopyFrom(index, source, start, count, flag);
        }

        /// <summary>
        /// Returns the column of the entry at index, read as 1 or 2 big-endian bytes after the tag.
        /// The searches compare keys against this value.
        /// </summary>
        public override int FindIndex(int index)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            index = offsets[index];
            if ((data[index] & 4) == 0)
            {
                return data[index + 1];
            }
            return data[index + 1] << 8 | data[index + 2];
        }

        /// <summary>
        /// Returns the entry's style with the stored offset of 15 added back, or -1 when the entry
        /// has no style bytes.
        /// </summary>
        public override int FindCellIndex(int index)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            index = offsets[index];
            byte tag = data[index];
            int style = ReadBigEndian(index + ((tag & 4) == 0 ? 2 : 3), tag & 3);
            if (style < 0)
            {
                return -1;
            }
            return style + 15;
        }

        /// <summary>
        /// Sets the entry's style and resizes its style bytes. A style below 15 removes them;
        /// otherwise the width is ByteCount(style - 15). Example: a 1-byte style set to StyleIndex
        /// 400 stores 385 in 2 bytes, so one byte opens after the old style byte. pos is corrected
        /// by any block move before the write.
        /// </summary>
        public override void SetRange(int index, int style)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int pos = offsets[index];
            byte tag = data[pos];
            int oldSize = tag & 3;
            style -= 15;
            if (style < 0)
            {
                if (oldSize > 0)
                {
                    // 252 clears the style width bits before the trailing style bytes are shifted
                    // out.
                    data[pos] &= 252;
                    ShiftEntries(index + 1, pos + ((tag & 4) == 0 ? 2 : 3) + oldSize, -oldSize);
                    BumpVersion();
                }
                return;
            }
            int size = ByteCount(style);
            if (oldSize != size)
            {
                data[pos] &= 252;
                data[pos] |= (byte)size;
                pos += ShiftEntries(index + 1, pos + ((tag & 4) == 0 ? 2 : 3) + oldSize, size - oldSize);
                BumpVersion();
            }
            WriteBigEndian(pos + ((tag & 4) == 0 ? 2 : 3), style, size);
        }

        /// <summary>
        /// Maps the type code in tag bits 3-7 to a cell type. Codes 8, 24, 40, 48 and 56 are
        /// integers, and code 16 or any unknown code is Blank.
        /// </summary>
        public override CellValueType2 GetCellType(int index)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int tag = data[offsets[index]] & 248;
            switch (tag)
            {
                case 8:
                case 24:
                case 40:
                case 48:
                case 56:
                    return CellValueType2.Integer;
                case 32:
                    return CellValueType2.Number;
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                    return CellValueType2.String;
                case 72:
                case 88:
                    return CellValueType2.Boolean;
                case 104:
                case 120:
                case 136:
                case 152:
                case 168:
                case 184:
                case 200:
                case 216:
                case 232:
                    return CellValueType2.Error;
                case 192:
                case 208:
                case 224:
                case 240:
                    return CellValueType2.Formula;
                default:
                    return CellValueType2.Blank;
            }
        }

        /// <summary>
        /// Decodes the value as a boxed object. Compact integers are rebuilt with &lt;&lt; 2 | 2,
        /// strings and formulas are looked up by stored index, booleans come from WorkbookDefaults,
        /// and errors return their error byte. A blank entry returns the CellValueType2.Blank value
        /// itself rather than null.
        /// </summary>
        public override object GetCellValue(int index)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int pos = offsets[index];
            int tag = data[pos] & 248;
            switch (tag)
            {
                case 8:
                    return data[PayloadOffset(pos)] << 2 | 2;
                case 24:
                    return ReadBigEndian(PayloadOffset(pos), 2) << 2 | 2;
                case 32:
                    return BitConverter.ToDouble(data, PayloadOffset(pos));
                case 40:
                    // Code 40 stores the shifted value plus 256, so subtracting 256 restores
                    // -256..-1. Example: byte 254 gives -2, and (-2 << 2) | 2 = -6.
                    return (data[PayloadOffset(pos)] - 256) << 2 | 2;
                case 48:
                    // Code 48 was written least significant byte first in EncodeValue and is read
                    // back with BitConverter.ToInt32.
                    return BitConverter.ToInt32(data, PayloadOffset(pos));
                case 56:
                    return (ReadBigEndian(PayloadOffset(pos), 2) - 65536) << 2 | 2;
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                    // The width of the stored table index comes from the code through
                    // PayloadLength.
                    return strings.entries[ReadBigEndian(PayloadOffset(pos), PayloadLength(tag))];
                case 72:
                    return WorkbookDefaults.TrueValue;
                case 88:
                    return WorkbookDefaults.FalseValue;
                case 104:
                case 120:
                case 136:
                case 152:
                case 168:
                case 184:
                case 200:
                case 216:
                case 232:
                    return ErrorCode(tag);
                case 192:
                case 208:
                case 224:
                case 240:
                    return formulas.Formulas[ReadBigEndian(PayloadOffset(pos), PayloadLength(tag))];
                default:
                    return CellValueType2.Blank;
            }
        }

        /// <summary>
        /// Tries 1 or 2 bytes for the shifted integer: -256..-1 as value + 256 (code 40),
        /// -65535..-257 as value + 65536 (code 56), 0..255 (code 8) and 256..65535 (code 24).
        /// Returns -1 without touching the buffer when none fits, so EncodeValue falls back to 4
        /// bytes.
        /// </summary>
        private int EncodeSmallInt(int value, int offset)
        {
            if (value < 0)
            {
                if (value > -257)
                {
                    buffer[0] |= 40;
                    buffer[offset] = (byte)(value + 256);
                    return 1;
                }
                if (value > -65536)
                {
                    buffer[0] |= 56;
                    BufferUInt16(offset, value + 65536);
                    return 2;
                }
                return -1;
            }
            if (value <= 255)
            {
                buffer[0] |= 8;
                buffer[offset] = (byte)value;
                return 1;
            }
            if (value <= 65535)
            {
                buffer[0] |= 24;
                BufferUInt16(offset, value);
                return 2;
            }
            return -1;
        }

        /// <summary>
        /// Replaces only the value. buffer[0] starts from the entry's width bits and the payload is
        /// encoded at buffer[1]. When the tag changes and the payload length differs, the bytes
        /// after the old payload shift by the difference; an unchanged tag means an unchanged
        /// length, so the payload is overwritten in place. Example: a 1-byte string index replaced
        /// by a double grows by 7.
        /// </summary>
        public override void SetCell(int index, CellValue value)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int pos = offsets[index];
            int payload = PayloadOffset(pos);
            buffer[0] = (byte)(data[pos] & 7);
            int length = EncodeValue(value, 1);
            if (data[pos] != buffer[0])
            {
                int oldLength = PayloadLength(data[pos] & 248);
                if (oldLength != length)
                {
                    int moved = ShiftEntries(index + 1, payload + oldLength, length - oldLength);
                    BumpVersion();
                    if (moved != 0)
                    {
                        pos += moved;
                        payload += moved;
                    }
                }
                data[pos] = buffer[0];
            }
            if (length > 0)
            {
                Array.Copy(buffer, 1, data, payload, length);
            }
        }

        /// <summary>
        /// For string and formula entries returns the stored table index; every other type returns
        /// -1.
        /// </summary>
        public override int GetCellStyleId(int index)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            index = offsets[index];
            int tag = data[index] & 248;
            switch (tag)
            {
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                case 192:
                case 208:
                case 224:
                case 240:
                    return ReadBigEndian(PayloadOffset(index), PayloadLength(tag));
                default:
                    return -1;
            }
        }

        /// <summary>
        /// For string and formula entries, replaces the stored table index with reference, resized
        /// to ByteCount(reference) bytes. Each family's codes step by 16 per payload byte, so
        /// adding (size - oldSize) &lt;&lt; 4 to the tag yields the matching code: code 64 given a
        /// 2-byte index becomes 80. Other entry types are left untouched.
        /// </summary>
        public override void SwapCells(int index, int reference)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            int pos = offsets[index];
            int tag = data[pos] & 248;
            switch (tag)
            {
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                case 192:
                case 208:
                case 224:
                case 240:
                    break;
                default:
                    return;
            }
            int oldSize = PayloadLength(tag);
            int size = ByteCount(reference);
            int payload = PayloadOffset(pos);
            if (size != oldSize)
            {
                int moved = ShiftEntries(index + 1, payload + oldSize, size - oldSize);
                BumpVersion();
                if (moved != 0)
                {
                    pos += moved;
                    payload += moved;
                }
                data[pos] = (byte)(data[pos] + (size - oldSize << 4));
            }
            WriteBigEndian(payload, reference, size);
        }

        /// <summary>
        /// Fills value's type and value from the entry after resetting IsFlagged; only strings with
        /// codes 128-176 set it again. The compact integer codes pass their stored payload, without
        /// the &lt;&lt; 2 | 2 rebuild, to CompactNumber.EncodeLong along with value. Error bytes go
        /// through ValueConverter.ByteToObject.
        /// </summary>
        public override CellValue GetCellInto(int index, CellValue value)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            value.IsFlagged = false;
            int pos = offsets[index];
            int tag = data[pos] & 248;
            switch (tag)
            {
                case 8:
                    CompactNumber.EncodeLong(data[PayloadOffset(pos)] & 255, value);
                    break;
                case 24:
                    CompactNumber.EncodeLong(ReadBigEndian(PayloadOffset(pos), 2), value);
                    break;
                case 32:
                    value.Type = CellValueType2.Number;
                    value.Value = BitConverter.ToDouble(data, PayloadOffset(pos));
                    break;
                case 40:
                    CompactNumber.EncodeLong(data[PayloadOffset(pos)] - 256, value);
                    break;
                case 48:
                    value.Type = CellValueType2.Integer;
                    value.Value = BitConverter.ToInt32(data, PayloadOffset(pos));
                    break;
                case 56:
                    CompactNumber.EncodeLong(ReadBigEndian(PayloadOffset(pos), 2) - 65536, value);
                    break;
                case 64:
                case 80:
                case 96:
                case 112:
                case 128:
                case 144:
                case 160:
                case 176:
                    // Codes 128-176 are the family EncodeValue chose for a flagged string.
                    value.IsFlagged = tag >= 128;
                    value.Type = CellValueType2.String;
                    value.Value = strings.entries[ReadBigEndian(PayloadOffset(pos), PayloadLength(tag))];
                    break;
                case 72:
                    value.Type = CellValueType2.Boolean;
                    value.Value = WorkbookDefaults.TrueValue;
                    break;
                case 88:
                    value.Type = CellValueType2.Boolean;
                    value.Value = WorkbookDefaults.FalseValue;
                    break;
                case 104:
                case 120:
                case 136:
                case 152:
                case 168:
                case 184:
                case 200:
                case 216:
                case 232:
                    value.Type = CellValueType2.Error;
                    value.Value = ValueConverter.ByteToObject(ErrorCode(tag));
                    break;
                case 192:
                case 208:
                case 224:
                case 240:
                    value.Type = CellValueType2.Formula;
                    value.Value = formulas.Formulas[ReadBigEndian(PayloadOffset(pos), PayloadLength(tag))];
                    break;
                default:
                    value.Type = CellValueType2.Blank;
                    value.Value = null;
                    break;
            }
            return value;
        }

        public override bool IsEmpty()
        {
            return false;
        }

        public override bool IsLocked()
        {
            return false;
        }

        /// <summary>
        /// Reads the parts selected by mask. Value 4 reads the value through GetCellInto, value 1
        /// the column, and value 2 the style, which is the stored style plus 15 or -1 when absent.
        /// The column and style are read straight from offsets[index].
        /// </summary>
        public override CellValue ReadCell(int index, CellValue value, int mask)
        {
            if ((mask & 4) != 0)
            {
                GetCellInto(index, value);
            }
            index = offsets[index];
            byte tag = data[index];
            if ((tag & 4) == 0)
            {
                if ((mask & 1) != 0)
                {
                    value.Column = data[index + 1];
                }
                if ((mask & 2) != 0)
                {
                    value.StyleIndex = ReadBigEndian(index + 2, tag & 3);
                    value.StyleIndex = value.StyleIndex < 0 ? -1 : value.StyleIndex + 15;
                }
            }
            else
            {
                if ((mask & 1) != 0)
                {
                    // A 2-byte column is read big-endian and cast to short.
                    value.Column = (short)(data[index + 1] << 8 | data[index + 2]);
                }
                if ((mask & 2) != 0)
                {
                    value.StyleIndex = ReadBigEndian(index + 3, tag & 3);
                    value.StyleIndex = value.StyleIndex < 0 ? -1 : value.StyleIndex + 15;
                }
            }
            return value;
        }

        /// <summary>
        /// Writes the parts selected by mask (1 column, 2 style, 4 value); a column alone throws.
        /// Style alone goes to SetRange and value alone to SetCell. Without the value bit, only the
        /// header is re-encoded and the type bits are kept. With it, the whole entry is rebuilt,
        /// taking unselected header parts from the old entry, and the bytes after it shift by the
        /// length difference.
        /// </summary>
        public override void WriteCell(int index, CellValue value, int mask)
        {
            if (dataEnd < 0)
            {
                BuildIndex();
            }
            if (mask == 1)
            {
                throw new CellsException(ExceptionType.InvalidOperator, "Column index should not be changed when setting properties");
            }
            if (mask == 2)
            {
                SetRange(index, value.StyleIndex);
                return;
            }
            if (mask == 4)
            {
                SetCell(index, value);
                return;
            }
            int pos = offsets[index];
            if ((mask & 4) == 0)
            {
                byte tag = data[pos];
                int oldLength = ((tag & 4) == 0 ? 2 : 3) + (tag & 3);
                int length = EncodeHeader(value, index, mask);
                if (length != oldLength)
                {
                    pos += ShiftEntries(index + 1, pos + oldLength, length - oldLength);
                    BumpVersion();
                }
                // tag was read before the shift, so its type bits are the old ones, combined here
                // with the new width bits.
                tag = (byte)(buffer[0] | tag & 248);
                data[pos] = tag;
                Array.Copy(buffer, 1, data, pos + 1, length - 1);
                return;
            }
            int newLength = EncodeEntry(value, index, mask);
            // The old entry runs to the next entry's position, or to dataEnd for the last entry.
            int oldEntryLength = (index < offsets.Count - 1 ? offsets[index + 1] : dataEnd) - pos;
            if (newLength != oldEntryLength)
            {
                pos += ShiftEntries(index + 1, pos + oldEntryLength, newLength - oldEntryLength);
                BumpVersion();
            }
            Array.Copy(buffer, 0, data, pos, newLength);
        }

        /// <summary>
        /// Returns the row index read from the header or restored from state.
        /// </summary>
        public override int Capacity()
        {
            return rowIndex;
        }

        /// <summary>
        /// Reads the optional header field after the middle field, which stores its value minus 16;
        /// an absent field reads as 15. Example: a 1-byte field holding 4 gives 20.
        /// </summary>
        public override int Count2()
        {
            byte header = data[blockOffset + 4];
            int size = (header & 24) >> 3;
            if (size > 0)
            {
                return ReadBigEndian(blockOffset + 5 + (header & 3) + ((header & 4) == 0 ? 2 : 3), size) + 16;
            }
            return 15;
        }

        /// <summary>
        /// Stores value - 16 in the optional header field and removes the field when value is below
        /// 16. A change of width shifts every entry (fromIndex 0) and rewrites header bits 3-4; 231
        /// clears them before the new width is set. Example: 300 stores 284 in 2 bytes.
        /// </summary>
        public override void SetCount(int value)
        {
            value -= 16;
            int size = value < 0 ? 0 : ByteCount(value);
            byte header = data[blockOffset + 4];
            int oldSize = (header & 24) >> 3;
            int pos = blockOffset + 5 + (header & 3) + ((header & 4) == 0 ? 2 : 3);
            if (size != oldSize)
            {
                if (dataEnd < 0)
                {
                    BuildIndex();
                }
                pos += ShiftEntries(0, pos + oldSize, size - oldSize);
                BumpVersion();
                WriteBigEndian(pos, value, size);
                pos = blockOffset + 4;
                data[pos] &= 231;
                data[pos] |= (byte)(size << 3);
                return;
            }
            WriteBigEndian(pos, value, size);
        }

        /// <summary>
        /// Reads the header's middle field right after the row index: 1 byte, or 2 when header bit
        /// 2 is set.
        /// </summary>
        public override int FirstIndex()
        {
            byte header = data[blockOffset + 4];
            return ReadBigEndian(blockOffset + 5 + (header & 3) + 1, (header & 4) == 0 ? 1 : 2);
        }

        /// <summary>
        /// Writes the middle field and switches between 1 and 2 bytes when the value crosses 255,
        /// which moves every entry by one byte. The width bit changes before the shift, and pos is
        /// corrected by any block move.
        /// </summary>
        public override void SetFirstIndex(int value)
        {
            byte header = data[blockOffset + 4];
            int pos = blockOffset + 5 + (header & 3) + 1;
            if ((header & 4) != 0)
            {
                if (value > 255)
                {
                    WriteUInt16(pos, value);
                    return;
                }
                if (dataEnd < 0)
                {
                    BuildIndex();
                }
                data[blockOffset + 4] &= 251;
                pos += ShiftEntries(0, pos + 2, -1);
                BumpVersion();
                data[pos] = (byte)value;
                return;
            }
            if (value > 255)
            {
                if (dataEnd < 0)
                {
                    BuildIndex();
                }
                data[blockOffset + 4] |= 4;
                pos += ShiftEntries(0, pos + 1, 1);
                BumpVersion();
                WriteUInt16(pos, value);
                return;
            }
            data[pos] = (byte)value;
        }

        /// <summary>
        /// Raw access to a header byte at an offset from the block start, with no width handling.
        /// </summary>
        public override byte GetFlags(int offset)
        {
            return data[blockOffset + offset];
        }

        public override void SetFlags(int offset, byte value)
        {
            data[blockOffset + offset] = value;
        }

        public override CellFormat GetFormat(CellFormat format, int mask)
        {
            UnpackAddress(data, blockOffset, format, mask);
            return format;
        }

        /// <summary>
        /// Mask values: 1 the two flag bytes, 2 the row index, 4 the middle field, 8 the optional
        /// field. A mask of exactly 2 throws, and other masks below 4 write at most the flags.
        /// Masks with 4 or 8 rebuild both variable fields together in buffer, taking selected parts
        /// from format and copying the rest, while oldEnd tracks the end of the old bytes. A single
        /// shift then absorbs the length change.
        /// </summary>
        public override void SetFormat(CellFormat format, int mask)
        {
            if (mask == 8)
            {
                SetCount(format.CopyMask);
                return;
            }
            if (mask == 1)
            {
                data[blockOffset] = format.Flags;
                data[blockOffset + 1] = format.ExtraFlags;
                return;
            }
            if (mask == 2)
            {
                throw new CellsException(ExceptionType.InvalidOperator, "Row index should not be changed when setting properties");
            }
            if (mask == 4)
            {
                SetFirstIndex(format.Height);
                return;
            }
            if ((mask & 1) != 0)
            {
                data[blockOffset] = format.Flags;
                data[blockOffset + 1] = format.ExtraFlags;
            }
            if (mask < 4)
            {
                return;
            }
            byte header = data[blockOffset + 4];
            int start = blockOffset + 5 + (header & 3) + 1;
            int oldEnd = start;
            int length = 0;
            if ((mask & 4) != 0)
            {
                // A middle value above 255 takes 2 bytes. oldEnd steps past the old field's width,
                // while header takes the new width bit.
                if (format.Height > 255)
                {
                    BufferUInt16(length, format.Height);
                    length += 2;
                    if ((header & 4) == 0)
                    {
                        header |= 4;
                        oldEnd++;
                    }
                    else
                    {
                        oldEnd += 2;
                    }
                }
                else
                {
                    buffer[length++] = (byte)format.Height;
                    if ((header & 4) != 0)
                    {
                        header &= 251;
                        oldEnd += 2;
                    }
                    else
                    {
                        oldEnd++;
                    }
                }
            }
            else
            {
                buffer[length++] = data[oldEnd++];
                if ((header & 4) != 0)
                {
                    buffer[length++] = data[oldEnd++];
                }
            }
            if ((mask & 8) != 0)
            {
                // Optional field widths 1, 2 and 3 map to header bits 3-4 values 8, 16 and 24.
                // Each case switches those bits to the new width and moves oldEnd past the old
                // field. Example: a 2-byte field (16) replaced by a 1-byte value is cleared, set
                // to 8, and its 2 old bytes are skipped.
                if (format.CopyMask > 15)
                {
                    int value = format.CopyMask - 16;
                    int oldSize = header & 24;
                    if (value <= 255)
                    {
                        buffer[length++] = (byte)value;
                        switch (oldSize)
                        {
                            case 0:
                                header |= 8;
                                break;
                            case 8:
                                oldEnd++;
                                break;
                            case 16:
                                header &= 231;
                                header |= 8;
                                oldEnd += 2;
                                break;
                            case 24:
                                header &= 239;
                                oldEnd += 3;
                                break;
                        }
                    }
                    else if (value <= 65535)
                    {
                        BufferUInt16(length, value);
                        length += 2;
                        switch (oldSize)
                        {
                            case 0:
                                header |= 16;
                                break;
                            case 8:
                                header &= 231;
                                header |= 16;
                                oldEnd++;
                                break;
                            case 16:
                                oldEnd += 2;
                                break;
                            case 24:
                                header &= 247;
                                oldEnd += 3;
                                break;
                        }
                    }
                    else
                    {
                        BufferUInt24(length, value);
                        length += 3;
                        switch (oldSize)
                        {
                            case 0:
                                header |= 24;
                                break;
                            case 8:
                                header |= 16;
                                oldEnd++;
                                break;
                            case 16:
                                header |= 8;
                                oldEnd += 2;
                                break;
                            case 24:
                                oldEnd += 3;
                                break;
                        }
                    }
                }
                else
                {
                    // A CopyMask of 15 or less removes the field: its old bytes are skipped and
                    // its width bits cleared.
                    oldEnd += (header & 24) >> 3;
                    header &= 231;
                }
            }
            else
            {
                switch (header & 24)
                {
                    case 24:
                        buffer[length++] = data[oldEnd++];
                        buffer[length++] = data[oldEnd++];
                        buffer[length++] = data[oldEnd++];
                        break;
                    case 16:
                        buffer[length++] = data[oldEnd++];
                        buffer[length++] = data[oldEnd++];
                        break;
                    case 8:
                        buffer[length++] = data[oldEnd++];
                        break;
                }
            }
            // When the rebuilt fields differ in length from the old span, the bytes from oldEnd
            // onward, including every entry, shift by the difference.
            if (length != oldEnd - start)
            {
                if (dataEnd < 0)
                {
                    BuildIndex();
                }
                start += ShiftEntries(0, oldEnd, length - (oldEnd - start));
                BumpVersion();
            }
            data[blockOffset + 4] = header;
            Array.Copy(buffer, 0, data, start, length);
        }

        internal static int GetHeaderLength(int value)
        {
            return 10 + ByteCount(value);
        }

        internal static int GetMinimalSize(int value)
        {
            return 7 + ByteCount(value);
        }

        internal static int ScaleByTwo(int value)
        {
            return value * 2;
        }

        internal static int ScaleBySeven(int value)
        {
            return value * 7;
        }

        /// <summary>
        /// Reads the row index field of a block at offset, with its width taken from header bits
        /// 0-1, as the first constructor does.
        /// </summary>
        internal static int ReadCount(byte[] bytes, int offset)
        {
            switch (bytes[offset + 4] & 3)
            {
                case 0:
                    return bytes[offset + 5];
                case 1:
                    offset += 5;
                    return bytes[offset] << 8 | bytes[offset + 1];
                case 2:
                    offset += 5;
                    return bytes[offset] << 16 | bytes[offset + 1] << 8 | bytes[offset + 2];
                case 3:
                    offset += 5;
                    return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Fills the format fields selected by mask from the block at offset. The fields have a
        /// fixed order, so reading stops once mask is below the next field's value, and offset
        /// still advances past fields whose bit is clear. Example: mask 8 reads only CopyMask.
        /// CopyMask is the stored value plus 16, or 15 when the field is absent.
        /// </summary>
        internal static void UnpackAddress(byte[] bytes, int offset, CellFormat format, int mask)
        {
            if ((mask & 1) != 0)
            {
                format.Flags = bytes[offset];
                format.ExtraFlags = bytes[offset + 1];
            }
            if (mask < 2)
            {
                return;
            }
            byte header = bytes[offset + 4];
            offset += 5;
            int size = (header & 3) + 1;
            if ((mask & 2) != 0)
            {
                format.RowIndex = ReadValue(bytes, offset, size);
            }
            if (mask < 4)
            {
                return;
            }
            offset += size;
            size = (header & 4) == 0 ? 1 : 2;
            if ((mask & 4) != 0)
            {
                format.Height = (short)ReadValue(bytes, offset, size);
            }
            if (mask < 8)
            {
                return;
            }
            offset += size;
            size = (header & 24) >> 3;
            if (size > 0)
            {
                format.CopyMask = ReadValue(bytes, offset, size) + 16;
                return;
            }
            format.CopyMask = 15;
        }

        internal static byte ReadByte(byte[] bytes, int offset, int index)
        {
            return bytes[offset + index];
        }

        internal static void WriteByte(byte[] bytes, int offset, int index, byte value)
        {
            bytes[offset + index] = value;
        }

        /// <summary>
        /// Raw-array form of FirstIndex.
        /// </summary>
        internal static int ReadIndex(byte[] bytes, int offset)
        {
            byte header = bytes[offset + 4];
            return ReadValue(bytes, offset + 5 + (header & 3) + 1, (header & 4) == 0 ? 1 : 2);
        }

        /// <summary>
        /// Writes a fresh header with no entries at offset and returns where entries begin. Each
        /// field takes the smallest width for its value, and the widths go into header byte 4. Byte
        /// 3 makes ComputeDataEnd return that same position, and byte 2 is not written. Example:
        /// RowIndex 300, Height 20 and CopyMask 15 give header byte 1, a 2-byte row and a 1-byte
        /// middle field, ending at offset + 8 with byte 3 = 1.
        /// </summary>
        internal static int PackCell(byte[] bytes, int offset, int limit, CellFormat format)
        {
            bytes[offset] = format.Flags;
            bytes[offset + 1] = format.ExtraFlags;
            byte header = 0;
            int pos = offset + 5;
            if (format.RowIndex > 16777215)
            {
                header = 3;
                PutUInt32(bytes, pos, format.RowIndex);
                pos += 4;
            }
            else if (format.RowIndex > 65535)
            {
                header = 2;
                PutUInt24(bytes, pos, format.RowIndex);
                pos += 3;
            }
            else if (format.RowIndex > 255)
            {
                header = 1;
                PutUInt16(bytes, pos, format.RowIndex);
                pos += 2;
            }
            else
            {
                bytes[pos] = (byte)format.RowIndex;
                pos++;
            }
            if (format.Height > 255)
            {
                header |= 4;
                PutUInt16(bytes, pos, format.Height);
                pos += 2;
            }
            else
            {
                bytes[pos] = (byte)format.Height;
                pos++;
            }
            if (format.CopyMask > 15)
            {
                int value = format.CopyMask - 16;
                if (value <= 255)
                {
                    header |= 8;
                    bytes[pos] = (byte)value;
                    pos++;
                }
                else if (value <= 65535)
                {
                    header |= 16;
                    PutUInt16(bytes, pos, value);
                    pos += 2;
                }
                else
                {
                    header |= 24;
                    PutUInt24(bytes, pos, value);
                    pos += 3;
                }
            }
            bytes[offset + 4] = header;
            bytes[offset + 3] = (byte)(pos - offset - 7);
            if (pos < limit)
            {
                bytes[pos] = 0;
            }
            return pos;
        }

        /// <summary>
        /// Adds delta to a block's row index. If the result still fits its current width (and, for
        /// wider fields, still needs it), it is written in place and 0 is returned. Otherwise
        /// nothing is written and the return is how many bytes the field must grow, or shrink when
        /// negative, as ShiftPayload expects. Example: 1-byte row 250 with delta 10 gives 260,
        /// returning 2 - 1 = 1.
        /// </summary>
        internal static int GrowValue(byte[] bytes, int offset, int delta)
        {
            int value;
            switch (bytes[offset + 4] & 3)
            {
                case 0:
                    value = bytes[offset + 5] + delta;
                    if (value <= 255)
                    {
                        bytes[offset + 5] = (byte)value;
                        return 0;
                    }
                    delta = 1;
                    break;
                case 1:
                    offset += 5;
                    value = (bytes[offset] << 8 | bytes[offset + 1]) + delta;
                    if (value > 255 && value <= 65535)
                    {
                        PutUInt16(bytes, offset, value);
                        return 0;
                    }
                    delta = 2;
                    break;
                case 2:
                    offset += 5;
                    value = (bytes[offset] << 16 | bytes[offset + 1] << 8 | bytes[offset + 2]) + delta;
                    if (value > 65535 && value <= 16777215)
                    {
                        PutUInt24(bytes, offset, value);
                        return 0;
                    }
                    delta = 3;
                    break;
                default:
                    offset += 5;
                    value = (bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3]) + delta;
                    if (value > 16777215)
                    {
                        PutUInt32(bytes, offset, value);
                        return 0;
                    }
                    delta = 4;
                    break;
            }
            return ByteCount(value) - delta;
        }

        /// <summary>
        /// Rewrites the row index with its width changed by growth. It adds delta to the value,
        /// moves the bytes after the old field up to end by growth, rewrites the terminator, and
        /// stores the value in old width + growth bytes with matching header bits. Byte 3 grows by
        /// growth, capped at 255. Example: 1-byte row 250, delta 10, growth 1 moves the bytes from
        /// offset+6 to offset+7 and writes 260 in 2 bytes at offset+5.
        /// </summary>
        internal static void ShiftPayload(byte[] bytes, int offset, int end, int limit, int delta, int growth)
        {
            bytes[offset + 3] = (byte)Math.Min(255, bytes[offset + 3] + growth);
            int value = bytes[offset + 4];
            // 252 clears the row width bits; the final switch ORs the new width back in.
            bytes[offset + 4] &= 252;
            offset += 5;
            switch (value & 3)
            {
                case 0:
                    value = bytes[offset] + delta;
                    delta = 1;
                    break;
                case 1:
                    value = (bytes[offset] << 8 | bytes[offset + 1]) + delta;
                    delta = 2;
                    break;
                case 2:
                    value = (bytes[offset] << 16 | bytes[offset + 1] << 8 | bytes[offset + 2]) + delta;
                    delta = 3;
                    break;
                default:
                    value = (bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3]) + delta;
                    delta = 4;
                    break;
            }
            offset += delta;
            Array.Copy(bytes, offset, bytes, offset + growth, end - offset);
            end += growth;
            if (end < limit)
            {
                bytes[end] = 0;
            }
            offset -= delta;
            switch (delta + growth)
            {
                case 1:
                    bytes[offset] = (byte)value;
                    return;
                case 2:
                    // offset now sits 5 bytes past the block start, so offset - 5 + 4 is header
                    // byte 4.
                    bytes[offset - 5 + 4] |= 1;
                    PutUInt16(bytes, offset, value);
                    return;
                case 3:
                    bytes[offset - 5 + 4] |= 2;
                    PutUInt24(bytes, offset, value);
                    return;
                case 4:
                    bytes[offset - 5 + 4] |= 3;
                    PutUInt32(bytes, offset, value);
                    return;
            }
        }

        internal static void TerminateBlock(byte[] bytes, int pos, int limit)
        {
            if (pos < limit)
            {
                bytes[pos] = 0;
            }
        }

        /// <summary>
        /// Finds where entries end. Below 255, byte 3 gives the end directly as offset + 7 + byte
        /// 3, so 12 gives offset + 19. At 255, it walks the entries from the header end until a
        /// zero tag or the limit.
        /// </summary>
        internal static int ComputeDataEnd(byte[] bytes, int offset, int limit)
        {
            if (bytes[offset + 3] != 255)
            {
                return offset + 7 + bytes[offset + 3];
            }
            byte tag = bytes[offset + 4];
            int pos = offset + 5 + (tag & 3) + ((tag & 4) == 0 ? 2 : 3) + ((tag & 24) >> 3);
            while (pos < limit)
            {
                if (bytes[pos] == 0)
                {
                    break;
                }
                tag = bytes[pos];
                pos += (tag & 3) + ((tag & 4) == 0 ? 2 : 3) + PayloadLength(tag & 248);
            }
            return pos;
        }

        private static void PutUInt16(byte[] bytes, int pos, int value)
        {
            bytes[pos] = (byte)(value >> 8);
            bytes[pos + 1] = (byte)(value & 255);
        }

        private static void PutUInt24(byte[] bytes, int pos, int value)
        {
            bytes[pos] = (byte)(value >> 16);
            bytes[pos + 1] = (byte)(value >> 8 & 255);
            bytes[pos + 2] = (byte)(value & 255);
        }

        private static void PutUInt32(byte[] bytes, int pos, int value)
        {
            bytes[pos] = (byte)(value >> 24);
            bytes[pos + 1] = (byte)(value >> 16 & 255);
            bytes[pos + 2] = (byte)(value >> 8 & 255);
            bytes[pos + 3] = (byte)(value & 255);
        }

        /// <summary>
        /// Raw-array big-endian reader like ReadBigEndian; size 0 returns -1.
        /// </summary>
        private static int ReadValue(byte[] bytes, int pos, int size)
        {
            switch (size)
            {
                case 1:
                    return bytes[pos];
                case 2:
                    return bytes[pos] << 8 | bytes[pos + 1];
                case 3:
                    return bytes[pos] << 16 | bytes[pos + 1] << 8 | bytes[pos + 2];
                case 4:
                    return bytes[pos] << 24 | bytes[pos + 1] << 16 | bytes[pos + 2] << 8 | bytes[pos + 3];
            }
            return -1;
        }
    }
}
