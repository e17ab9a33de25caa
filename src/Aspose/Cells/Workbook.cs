using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A spreadsheet: its settings and its worksheets. A new workbook holds one empty sheet.
	/// </summary>
	[ComVisible(true)]
	public class Workbook
	{
		private WorkbookSettings settings;

		private WorksheetCollection worksheets;

		public Workbook()
		{
			this.settings = new WorkbookSettings(this);
			this.worksheets = new WorksheetCollection(this);
			this.worksheets.Add();
		}

		public WorksheetCollection Worksheets
		{
			get
			{
				return this.worksheets;
			}
		}

		public WorkbookSettings Settings
		{
			get
			{
				return this.settings;
			}
		}
	}
}
