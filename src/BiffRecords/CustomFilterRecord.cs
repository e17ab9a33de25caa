/*
 * Encodes one custom autofilter condition. Byte 0 tags the criterion's type (4 number, 6 string, 8
 * boolean), byte 1 holds the operator code, and the value follows from offset 2.
 */
using System;
using System.Text;
using Aspose.Cells;
using PivotTableWriting;

namespace BiffRecords
{
    /// <summary>
    /// CustomFilter
    /// </summary>
    class CustomFilterRecord : BinaryRecord
    {
        internal CustomFilterRecord()
        {
            this.Code = 0x00AE;
        }

        internal void SetCustomFilter(CustomFilter cf)
        {
            int len = 10;
            byte optype = EnumConverter.GetFilterOperatorCode(cf.FilterOperatorType);
            object obj1 = cf.Criteria;
            // A null criterion leaves ten zero bytes and returns before the operator byte is set,
            // so that byte stays 0.
            if (obj1 == null)
            {
                this.ExtraBytes = new byte[len];
                return;
            }
            TypeCode code1 = Type.GetTypeCode(obj1.GetType());
            switch (code1)
            {
                case TypeCode.Double:
                // Int32 values are widened to double and stored the same way as doubles, under tag
                // 4.
                case TypeCode.Int32:
                    {
                        this.ExtraBytes = new byte[len];
                        this.ExtraBytes[0] = 0x04;
                        Array.Copy(BitConverter.GetBytes(Convert.ToDouble(obj1)), 0, this.ExtraBytes, 2, 8);
                        break;
                    }
                case TypeCode.String:
                    {
                        string s = (string)obj1;
                        // Ten fixed bytes are followed by the string at offset 10, sized as four
                        // bytes plus two per character, so "abc" gives 20 bytes.
                        len += (s.Length * 2) + 4;
                        this.ExtraBytes = new byte[len];
                        this.ExtraBytes[0] = 0x06;
                        RecordHelpers.WriteString(this.ExtraBytes, 10, s);
                        break;
                    }
                case TypeCode.Boolean:
                    {
                        this.ExtraBytes = new byte[len];
                        this.ExtraBytes[0] = 0x08;
                        if (((bool)obj1))
                        {
                            this.ExtraBytes[2] = 0x01;
                        }
                        break;
                    }
                // Any other type, such as a date, gets ten bytes with no type tag but still gets
                // its operator byte.
                default:
                    this.ExtraBytes = new byte[len];
                    break;
            }
            this.ExtraBytes[1] = optype;
        }
    }
}
