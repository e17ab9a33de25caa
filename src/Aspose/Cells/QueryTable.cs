/*
 * Holds two query-table flags, each a public property that reads and writes an internal field
 * starting at true.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Aspose.Cells
{
    [ComVisible(true)]
    public class QueryTable
    {
        /// <summary>
        /// Both flags start true, so column widths are adjusted and formatting kept unless a caller
        /// turns them off.
        /// </summary>
        internal bool AdjustColumnWidthValue = true;
        internal bool PreserveFormattingValue = true;
        internal string Text;

        /// <summary>
        /// Gets and sets whether column widths are adjusted; the setter stores any value unchecked.
        /// </summary>
        public bool AdjustColumnWidth
        {
          get
          {
            return this.AdjustColumnWidthValue;
          }
          set
          {
            this.AdjustColumnWidthValue = value;
          }
        }
        /// <summary>
        /// Gets and sets whether to preserve the formatting for the table.
        /// </summary>
        public bool PreserveFormatting
        {
          get
          {
            return this.PreserveFormattingValue;
          }
          set
          {
            this.PreserveFormattingValue = value;
          }
        }
    }
}
