/*
 * A light-mode row that gets its row data from the writer and stores its style through it as an
 * index. Only whole styles can be applied.
 */
using Biff8Records;
using Aspose.Cells;
namespace App.Formatting.Tokens
{
	internal class LightRow : Row
	{
		private LightCellsWriterBase lightCellsWriter;
		internal LightRow(Cells cells, RowCollection rows, LightCellsWriterBase writer) : base(cells, rows, writer.CreateRowData(), false)
		{
			lightCellsWriter = writer;
		}
		public override void ApplyStyle(Style style, StyleFlag flag)
		{
			// A partial StyleFlag throws instead of being merged.
			if (!flag.All)
			{
				throw new CellsException(ExceptionType.Limitation, "You cannot apply only part of style to a row in light mode. StyleFlag.All should be true");
			}
			SetFormatted(true);
			SetStyleIndex(lightCellsWriter.StoreStyle(style));
		}
	}
}
