using Aspose.Cells;
using App.Formatting.Tokens;
using Excel.Export;

namespace DataProviders
{
	/// <summary>
	/// The light cells source of an XLS save: the provider of the workbook's save options.
	/// </summary>
	internal class LightCellsDataAdapter : LightCellsWriterBase
	{
		internal LightCellsDataAdapter(WorkbookSaveContext context, LightCellsDataProvider dataProvider) : base(dataProvider)
		{
		}
	}
}
