/*
 * Serializes a formula expression into a record with code 35: an 8-byte header, then the name
 * bytes, then the expression's method_12 bytes when those are present.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace Biff8Records
{
    internal class NameRecord: RecordBase
    {
        internal NameRecord()
        {
            base.method_2(35);
        }

        internal void WriteName(FormulaExpression expression)
        {
            byte[] array;
            if (expression.method_14())
            {
                byte[] array2 = new byte[1];
                array2[0] = (byte)expression.int_1;
                array = array2;
            }
            else
            {
                array = NumberParser.smethod_10(expression.Name);
            }
            // Length starts at 8 header bytes plus the name bytes; method_12 bytes add their
            // count, otherwise a Type of 0 adds two bytes that stay zero.
            this.method_0((short)(8 + array.Length));
            if (expression.method_12() != null)
            {
                this.method_0((short)((int)this.Length + expression.method_12().Length));
            }
            else if ((int)expression.method_0().Type == 0)
            {
                this.method_0((short)((int)this.Length + 2));
            }
            this.byte_0 = new byte[(int)(this.Length - 1) + 1];
            System.Array.Copy((System.Array)System.BitConverter.GetBytes(expression.method_10()), 0, (System.Array)this.byte_0, 0, 2);
            System.Array.Copy((System.Array)System.BitConverter.GetBytes(expression.method_1()), 0, (System.Array)this.byte_0, 2, 4);
            if (expression.method_14())
            {
                // When method_14 holds, byte 6 is 1, matching the single name byte taken from
                // int_1.
                this.byte_0[6] = 1;
            }
            else
            {
                this.byte_0[6] = (byte)expression.Name.Length;
                // Byte 7 is 0 when the encoded name has one byte per character and 1 otherwise;
                // e.g. a five-letter name encoded to 10 bytes gives 1.
                this.byte_0[7] = (byte)((array.Length == expression.Name.Length) ? 0 : 1);
            }
            System.Array.Copy((System.Array)array, 0, (System.Array)this.byte_0, 8, array.Length);
            if (expression.method_12() != null)
            {
                System.Array.Copy((System.Array)expression.method_12(), 0, (System.Array)this.byte_0, 8 + array.Length, expression.method_12().Length);
            }
        }
    }
}
