/*
 * Builds a conditional formatting rule body around a 24-byte core: the operator code, the
 * comparison value as a double, two flag bytes for greater-or-equal and the formula length. With
 * the 2007 flag, the core follows a FormatConditionRuleRecord written at the front of the body.
 * Without it, any formula bytes are appended after the core.
 */
using System;
using System.Text;
using Aspose.Cells;
using System.Diagnostics;
using FormatConditions;
using PivotTableWriting;


namespace BiffRecords
{
    /// <summary>
    /// Conditional FormattingRule
    /// </summary>
    internal class ConditionalFormattingRuleRecord : BinaryRecord
    {
        internal ConditionalFormattingRuleRecord(ConditionalFormattingValue conditionValue, bool fileFormat2007)
        {
            this.Code = fileFormat2007 ? 0x041A : 0x01D7;
            FormatConditionRuleRecord ss = null;
            byte[] fuData = null;
            if (conditionValue.IsFormula)
                fuData = conditionValue.GetFormulaData();

            int length = 24;
            int outfstart = 0;
            // In the 2007 layout the core starts at the offset returned by ss.Write, so every
            // later write in this constructor is shifted by outfstart.
            if (fileFormat2007)
            {
                ss = new FormatConditionRuleRecord(conditionValue);
                length += ss.GetSize();
                this.ExtraBytes = new byte[length];
                outfstart = ss.Write(this.ExtraBytes,0);
            }
            else
            {
                // Legacy layout: for example, a 10-byte formula makes a 34-byte body, with the
                // formula copied at offset 24.
                if (fuData != null)
                    length += fuData.Length;

                this.ExtraBytes = new byte[length];
            }


            Array.Copy(BitConverter.GetBytes(EnumConverter.GetConditionOperatorCode(conditionValue.Type)), 0, this.ExtraBytes, outfstart, 4);
            double val = (double)conditionValue.GetValue();
            Array.Copy(BitConverter.GetBytes(val), 0, this.ExtraBytes, outfstart + 4, 8);

            // Bytes 12 and 16 of the core are always set together.
            if (conditionValue.IsGTE)
            {
                this.ExtraBytes[outfstart + 12] = 1;
                this.ExtraBytes[outfstart + 16] = 1;
            }

            if (fuData != null)
            {
                Array.Copy(BitConverter.GetBytes(fuData.Length), 0, this.ExtraBytes, outfstart + 20, 4);
                if (!fileFormat2007)
                    Array.Copy(fuData, 0, this.ExtraBytes, 24, fuData.Length);
            }

        }
    }
}
