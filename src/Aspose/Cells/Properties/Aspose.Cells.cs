/*
 * Custom document properties are kept as name/value pairs in a collection that updates an existing
 * entry when a name repeats. Each property can be turned into a binary record. The record
 * constructor builds one buffer holding a 7-byte header, an ASCII name and a UTF-16 value.
 * WriteChunks then writes that buffer in pieces of at most 0x2020 bytes, each with a 4-byte code
 * and length header. A second record type writes a base record followed by an optional
 * length-prefixed byte block.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Properties
{
    [ComVisibleAttribute(true)]
    public class CustomProperty
    {
        /// <summary>
        /// The collection compares names with ordinal, case-sensitive string equality, so "Title"
        /// and "title" are separate properties.
        /// </summary>
        public string Name
        {
            set
            {
                this.name = value;
            }
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Shares its backing field with Value, so the two properties always read and write the
        /// same data.
        /// </summary>
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never), ObsoleteAttribute("Use CustomProperty.Value property instead.")]
        public string StringValue
        {
            set
            {
                this.value = value;
            }
            get
            {
                return this.value == null ? null : this.value.ToString();
            }
        }

        public string Value
        {
            set
            {
                this.value = value;
            }
            get
            {
                // A null value stays null here rather than becoming an empty string.
                return this.value == null ? null : this.value.ToString();
            }
        }

        public CustomProperty()
        {
        }

        /// <summary>
        /// Declared as object, but both setters only ever store strings, and the getters apply
        /// ToString on read.
        /// </summary>
        private object value;

        private string name;
    }
}

namespace Biff8Records
{
    internal class CustomPropertyRecord : RecordBase
    {
        [App.Helpers.EnabledAttribute(true)]
        internal CustomPropertyRecord(Aspose.Cells.Properties.CustomProperty property)
        {
            base.SetCode(1048);
            string name = property.Name;
            // A null value is serialized as an empty string, so the record still gets a zero value
            // length.
            string value = property.Value ?? string.Empty;
            // Layout: byte 1 is 0x10, bytes 2-5 hold the value's byte count, byte 6 the name
            // length, then the name at one byte per character and the value at two. For name "Ab"
            // and value "xyz" this gives 7 + 2 + 6 = 15 bytes, with 6 stored at bytes 2-5 and the
            // value starting at byte 9.
            this.length = (7 + name.Length) + (value.Length * 2);
            this.recordData = new byte[this.length];
            this.recordData[1] = 0x10;
            System.Array.Copy(BitConverter.GetBytes((int) (value.Length * 2)), 0, this.recordData, 2, 4);
            this.recordData[6] = (byte) name.Length;
            System.Array.Copy(System.Text.Encoding.ASCII.GetBytes(name), 0, this.recordData, 7, name.Length);
            System.Array.Copy(System.Text.Encoding.Unicode.GetBytes(value), 0, this.recordData, 7 + name.Length, value.Length * 2);
        }

        /// <summary>
        /// Payloads shorter than 0x2020 bytes go out as a single record through the base writer,
        /// and larger ones are split here by hand.
        /// </summary>
        internal void WriteChunks(BiffStreams.RecordWriter writer)
        {
            if (this.length < 0x2020)
            {
                this.SetLength((short) this.length);
                base.WriteTo(writer);
            }
            else
            {
                // Each chunk header is 2 bytes of record code followed by 2 bytes of chunk length,
                // both taken from BitConverter output.
                byte[] header = new byte[4];
                System.Array.Copy(BitConverter.GetBytes(this.GetCode()), 0, header, 0, 2);
                System.Array.Copy(BitConverter.GetBytes((short) 0x2020), 0, header, 2, 2);
                writer.WriteBytes(header);
                // Only the first chunk carries this record's own code, and every later chunk uses
                // code 1084.
                writer.WriteByteRange(this.recordData, 0, 0x2020);
                int offset;
                // The loop runs while more than one full chunk remains, which leaves the tail for
                // the final write. For 20000 bytes it writes 8224 at offset 0, then 8224 at offset
                // 8224, and finally 3552 at offset 16448.
                for (offset = 0x2020; (this.recordData.Length - offset) > 0x2020; offset += 0x2020)
                {
                    System.Array.Copy(BitConverter.GetBytes(1084), 0, header, 0, 2);
                    System.Array.Copy(BitConverter.GetBytes((short) 0x2020), 0, header, 2, 2);
                    writer.WriteBytes(header);
                    writer.WriteByteRange(this.recordData, offset, 0x2020);
                }
                System.Array.Copy(BitConverter.GetBytes(1084), 0, header, 0, 2);
                System.Array.Copy(BitConverter.GetBytes(this.recordData.Length - offset), 0, header, 2, 2);
                writer.WriteBytes(header);
                writer.WriteByteRange(this.recordData, offset, this.recordData.Length - offset);
            }
        }

        internal static int SharedCounter;

        private int length;
    }
}

namespace Aspose.Cells.Properties
{
    [ComVisibleAttribute(true)]
    public class CustomPropertyCollection : CollectionBase
    {
        internal CustomPropertyCollection()
        {
        }

        /// <summary>
        /// On a name match the existing value is replaced and that index is returned, so Add keeps
        /// names unique. Otherwise the new property is appended and its new index is returned.
        /// </summary>
        public int Add(string name, string value)
        {
            for (int index = 0; index < this.Count; index++)
            {
                if (this[index].Name == name)
                {
                    this[index].Value = value;
                    return index;
                }
            }
            CustomProperty property = new CustomProperty();
            property.Name = name;
            property.Value = value;
            this.InnerList.Add(property);
            return (this.InnerList.Count - 1);
        }

        public CustomProperty this[int index]
        {
            get
            {
                return (CustomProperty) this.InnerList[index];
            }
        }

        /// <summary>
        /// Returns the first property whose name matches exactly, or null when none does.
        /// </summary>
        public CustomProperty this[string name]
        {
            get
            {
                for (int index = 0; index < this.Count; index++)
                {
                    if (this[index].Name == name)
                    {
                        return this[index];
                    }
                }
                return null;
            }
        }
    }
}

namespace Biff8Records
{

    internal class ByteDataRecord : RecordBase
    {
        internal ByteDataRecord()
        {
            base.SetCode(144);
        }

        /// <summary>
        /// After the base record it writes the optional block as the word 512, a 16-bit data
        /// length, then the bytes. With no data, only the base record is written.
        /// </summary>
        internal override void WriteTo(BiffStreams.RecordWriter writer)
        {
            base.WriteTo(writer);
            if (this.data != null)
            {
                writer.WriteLowWord(512);
                writer.WriteInt16((short) this.data.Length);
                writer.WriteBytes(this.data);
            }
        }

        private byte[] data;
    }

}
