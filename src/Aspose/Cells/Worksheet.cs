using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One sheet of a workbook and its cells.
	/// </summary>
	[ComVisible(true)]
	public class Worksheet
	{
		private WorksheetCollection worksheets;

		private string name;

		private Cells cells;

		internal Worksheet(WorksheetCollection worksheets, string name)
		{
			this.worksheets = worksheets;
			this.name = name;
			this.cells = new Cells(this);
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public Cells Cells
		{
			get
			{
				return this.cells;
			}
		}

		/// <summary>
		/// The sheet's position in its workbook.
		/// </summary>
		public int Index
		{
			get
			{
				return this.worksheets.IndexOf(this);
			}
		}

		public Workbook Workbook
		{
			get
			{
				return this.worksheets.Workbook;
			}
		}

		internal WorksheetCollection GetWorksheets()
		{
			return this.worksheets;
		}
	}
}
