using System.IO;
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

		/// <summary>
		/// Opens a workbook from a stream in the given format; LoadFormat.ODS is the format read.
		/// </summary>
		public Workbook(Stream stream, LoadFormat loadFormat) : this()
		{
			if (loadFormat != LoadFormat.ODS)
			{
				throw new CellsException(ExceptionType.InvalidData, "Loading " + loadFormat + " is not supported.");
			}
			new MetaXml.WorkbookLoader(this).Read(stream);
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

		/// <summary>
		/// Saves the workbook to a file in the format given.
		/// </summary>
		public void Save(string fileName, SaveFormat saveFormat)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				this.Save(stream, saveFormat);
			}
		}

		/// <summary>
		/// Saves the workbook to a stream in the format given; Excel97To2003 is the format written.
		/// </summary>
		public void Save(Stream stream, SaveFormat saveFormat)
		{
			if (saveFormat != SaveFormat.Excel97To2003)
			{
				throw new CellsException(ExceptionType.InvalidData, "Saving as " + saveFormat + " is not supported.");
			}
			new CellWriting.WorkbookWriter(this).Write(stream);
		}

		/// <summary>
		/// The built-in document properties: title, author, ...
		/// </summary>
		public Properties.BuiltInDocumentPropertyCollection BuiltInDocumentProperties
		{
			get
			{
				return this.worksheets.BuiltInDocumentProperties;
			}
		}

		/// <summary>
		/// The custom document properties.
		/// </summary>
		public Properties.CustomDocumentPropertyCollection CustomDocumentProperties
		{
			get
			{
				return this.worksheets.CustomDocumentProperties;
			}
		}
	}
}
