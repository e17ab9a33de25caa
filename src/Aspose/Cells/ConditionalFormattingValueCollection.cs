/*
 * Keeps the ordered condition values that belong to one FormatCondition, and each value created
 * here is bound to that parent. Copy appends copies of another collection's values and hands each
 * one both conditions' worksheet collections and the row and column offsets. The internal Add
 * refuses Max and Min types when IsIconSet is true. The public Add builds a value from a type and
 * a string and returns its position.
 */
using App.Formatting.Tokens;
using System;
using System.Collections;

namespace Aspose.Cells
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ConditionalFormattingValueCollection : CollectionBase
    {
        internal FormatCondition ParentCondition;
        /// <summary>
        /// Copy takes this flag from the source; when it is true the internal Add rejects Max and
        /// Min entries.
        /// </summary>
        internal bool IsIconSet;
        internal ConditionalFormattingValueCollection(FormatCondition condition)
        {
            this.ParentCondition = condition;
        }

        internal void Copy(ConditionalFormattingValueCollection source, CopyOptions copyOptions, int rowOffset ,int columnOffset )
        {
            // Each value's Copy gets the source's and this condition's worksheet collections,
            // together with the offsets.
            WorksheetCollection Sheets = source.ParentCondition.formatConditions.conditionalFormattings.worksheet.GetWorksheets();
            WorksheetCollection Sheets1 = this.ParentCondition.formatConditions.conditionalFormattings.worksheet.GetWorksheets();
            this.IsIconSet = source.IsIconSet;
            // Entries are appended after any that already exist, in the source's order.
            for (int i = 0; i < source.Count; i++)
            {

                ConditionalFormattingValue conditionalFormattingValue = source[i];
                // The copy is bound to this collection's parent condition, not to the source's.
                ConditionalFormattingValue conditionalFormattingValue1 = new ConditionalFormattingValue(this.ParentCondition);
                conditionalFormattingValue1.Copy(conditionalFormattingValue, Sheets, Sheets1, copyOptions,rowOffset, columnOffset);
                InnerList.Add(conditionalFormattingValue1);
            }
        }

        public ConditionalFormattingValue this[int index]
        {
            get
            {
                return (ConditionalFormattingValue)this.InnerList[index];
            }
        }

        internal void Add(ConditionalFormattingValue value)
        {
            // The exception is thrown before anything is added, so the list stays unchanged.
            if (this.IsIconSet && (value.Type == FormatConditionValueType.Max || value.Type == FormatConditionValueType.Min))
            {
                throw new CellsException(ExceptionType.DataValidation, "Cannot add a CFVO with type FormatConditionValueType.Max or FormatConditionValueType.Min to IconSet's CFVOS.");
            }
            this.InnerList.Add(value);
        }

        public int Add(FormatConditionValueType type, string value)
        {
            this.InnerList.Add(new ConditionalFormattingValue(this.ParentCondition, type, value));
            // Returns the index of the new entry; with two entries already present it returns 2.
            return this.Count - 1;
        }
    }
}
