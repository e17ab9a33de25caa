using System.Runtime.InteropServices;
using Colors;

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

		private ThemeData themeData = new ThemeData();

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

		/// <summary>
		/// The theme whose colours theme-coloured styles take.
		/// </summary>
		internal ThemeData ThemeData
		{
			get
			{
				return this.themeData;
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
