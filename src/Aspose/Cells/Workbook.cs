using System.IO;
using System.Runtime.InteropServices;
using App.Records;
using Aspose.Cells.ExternalConnections;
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

		private ExternalConnectionCollection dataConnections = new ExternalConnectionCollection();

		private string fileName;

		/// <summary>
		/// The path the workbook was opened from or last saved to; null for a new workbook.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
			}
		}

		public Workbook()
		{
			this.settings = new WorkbookSettings(this);
			this.worksheets = new WorksheetCollection(this);
			this.worksheets.Add();
		}

		/// <summary>
		/// Opens an xlsx file: its data connections are read; the workbook holds one empty sheet.
		/// </summary>
		public Workbook(string file) : this()
		{
			this.fileName = file;
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				this.Read(stream);
			}
		}

		/// <summary>
		/// Opens an xlsx held in the stream: its data connections are read; the workbook holds
		/// one empty sheet.
		/// </summary>
		public Workbook(Stream stream) : this()
		{
			this.Read(stream);
		}

		private void Read(Stream stream)
		{
			ZipPackage package = ZipPackage.Read(stream);
			try
			{
				int index = package.FindEntry("xl/connections.xml", true);
				if (index != -1)
				{
					XmlPart part = new XmlPart(package.OpenEntry(package.GetEntry(index)));
					new ExternalConnectionPartReader(new LoadContext(this, package), "xl/connections.xml").Read(part);
				}
			}
			finally
			{
				package.Close();
			}
		}

		/// <summary>
		/// The workbook's data connections.
		/// </summary>
		public ExternalConnectionCollection DataConnections
		{
			get
			{
				return this.dataConnections;
			}
		}

		/// <summary>
		/// Opens a workbook from a stream in the given format; LoadFormat.ODS and LoadFormat.Xlsx
		/// (its data connections) are the formats read.
		/// </summary>
		public Workbook(Stream stream, LoadFormat loadFormat) : this()
		{
			if (loadFormat == LoadFormat.Xlsx)
			{
				this.Read(stream);
				return;
			}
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
			this.fileName = fileName;
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				this.Save(stream, saveFormat);
			}
		}

		/// <summary>
		/// Saves the workbook to a stream in the format given; Excel97To2003 and Xlsx are the
		/// formats written.
		/// </summary>
		public void Save(Stream stream, SaveFormat saveFormat)
		{
			if (saveFormat == SaveFormat.Xlsx)
			{
				SharedStringSaver.Save(this, stream, FileFormatType.Xlsx, null);
				return;
			}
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
