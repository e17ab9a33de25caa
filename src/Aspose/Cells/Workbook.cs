using System.IO;
using System.Runtime.InteropServices;
using App.Formatting.Tokens;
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

		private StyleCollection styles;

		private ThemeData themeData = new ThemeData();

		private ExternalConnectionCollection dataConnections = new ExternalConnectionCollection();

		/// <summary>
		/// The options of the save under way; null between saves.
		/// </summary>
		private SaveOptions saveOptions;

		/// <summary>
		/// What the workbook kept from the package it was read from; null for a new workbook.
		/// </summary>
		internal WorkbookPackageInfo packageInfo;

		private string fileName;

		/// <summary>
		/// The VBA project; null when the workbook holds none.
		/// </summary>
		internal Office.Vba.ProjectModel vbaProject;

		public Workbook()
		{
			this.settings = new WorkbookSettings(this);
			this.worksheets = new WorksheetCollection(this);
			this.worksheets.Add();
		}

		/// <summary>
		/// Opens a file in the format FileFormatUtil.DetectFileFormat finds in it, as
		/// Workbook(Stream, LoadFormat) does.
		/// </summary>
		public Workbook(string file) : this()
		{
			this.fileName = file;
			using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				this.Open(stream);
			}
		}

		/// <summary>
		/// Opens a workbook held in the stream in the format FileFormatUtil.DetectFileFormat finds
		/// in it, as Workbook(Stream, LoadFormat) does.
		/// </summary>
		public Workbook(Stream stream) : this()
		{
			this.Open(stream);
		}

		/// <summary>
		/// Detection may leave the stream elsewhere, so it is read again from where it started.
		/// </summary>
		private void Open(Stream stream)
		{
			long position = stream.Position;
			LoadFormat loadFormat = FileFormatUtil.DetectFileFormat(stream).LoadFormat;
			stream.Position = position;
			this.Open(stream, loadFormat);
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
			this.Open(stream, loadFormat);
		}

		private void Open(Stream stream, LoadFormat loadFormat)
		{
			// A package's offsets count from the stream's start; one further in is read from a copy.
			if (stream.CanSeek && stream.Position != 0)
			{
				MemoryStream copy = new MemoryStream();
				stream.CopyTo(copy);
				copy.Position = 0;
				stream = copy;
			}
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
		/// The theme's line list; null, as no theme with one is read.
		/// </summary>
		internal App.Records.DrawingCollection Drawings;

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

		/// <summary>
		/// The path the workbook was last saved to; null until then.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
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
		/// Calculates every formula cell of every sheet and keeps each result as the cell's value.
		/// </summary>
		public void CalculateFormula()
		{
			this.CalculateFormula(null);
		}

		/// <summary>
		/// As CalculateFormula(), with customFunction answering the functions the engine does not know.
		/// </summary>
		public void CalculateFormula(ICustomFunction customFunction)
		{
			Formulas.CalcContext2 context = new Formulas.CalcContext2(this, this.settings.GetCulture(), customFunction);
			CellArea all = CellArea.CreateCellArea(0, 0, context.GetMaxRow(), context.GetMaxColumn());
			// Every formula the row stores keep is calculated again, so a formula met through a
			// reference is calculated on demand.
			this.MarkFormulasUncalculated();
			for (int i = 0; i < this.worksheets.Count; i++)
			{
				context.Reset(this.worksheets[i]);
				this.worksheets[i].Cells.ProcessArea(all, 0, 0, new App.Layout.FormulaCalculator(context), false, false);
			}
		}

		/// <summary>
		/// Replaces text in every sheet's string cells; by default only a cell holding exactly
		/// that text, with the same case. Returns how many cells changed.
		/// </summary>
		public int Replace(string placeHolder, string newValue)
		{
			return new WorksheetReplacer(this.worksheets).Replace(placeHolder, newValue);
		}

		/// <summary>
		/// Replaces text as the options say: in part of a cell's text, or without regard to case.
		/// Returns how many cells changed.
		/// </summary>
		public int Replace(string placeHolder, string newValue, ReplaceOptions options)
		{
			return new WorksheetReplacer(this.worksheets, options).Replace(placeHolder, newValue);
		}

		/// <summary>
		/// Puts a number into every string cell holding exactly placeHolder; returns how many.
		/// </summary>
		public int Replace(string placeHolder, int newValue)
		{
			return new WorksheetReplacer(this.worksheets).Replace(placeHolder, newValue);
		}

		/// <summary>
		/// Puts a number into every string cell holding exactly placeHolder; returns how many.
		/// </summary>
		public int Replace(string placeHolder, double newValue)
		{
			return new WorksheetReplacer(this.worksheets).Replace(placeHolder, newValue);
		}

		/// <summary>
		/// As Replace(string, double): a whole, case-sensitive match whatever the options say.
		/// </summary>
		public int Replace(string placeHolder, double newValue, ReplaceOptions options)
		{
			return new WorksheetReplacer(this.worksheets, options).Replace(placeHolder, newValue);
		}

		/// <summary>
		/// Puts newValue into every numeric cell whose whole part is intValue; returns how many.
		/// </summary>
		public int Replace(int intValue, object newValue)
		{
			return new WorksheetReplacer(this.worksheets).Replace(intValue, newValue);
		}

		/// <summary>
		/// Puts newValue into every boolean cell holding boolValue; returns how many.
		/// </summary>
		public int Replace(bool boolValue, object newValue)
		{
			return new WorksheetReplacer(this.worksheets).Replace(boolValue, newValue);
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
		/// Saves the workbook to a stream in the format given; Excel97To2003, Xlsx, Xlsb and Pdf are
		/// the formats written.
		/// </summary>
		public void Save(Stream stream, SaveFormat saveFormat)
		{
			if (saveFormat == SaveFormat.Xlsx)
			{
				SharedStringSaver.Save(this, stream, FileFormatType.Xlsx, null);
				return;
			}
			if (saveFormat == SaveFormat.Xlsb)
			{
				new BinaryPackageWriter(this, stream).Write();
				return;
			}
			if (saveFormat == SaveFormat.Pdf)
			{
				new PdfExport.DocumentModel(this).Write(stream);
				return;
			}
			if (saveFormat != SaveFormat.Excel97To2003)
			{
				throw new CellsException(ExceptionType.InvalidData, "Saving as " + saveFormat + " is not supported.");
			}
			new CellWriting.WorkbookWriter(this).Write(stream);
		}

		/// <summary>
		/// Saves the workbook to a file with the options given.
		/// </summary>
		public void Save(string fileName, SaveOptions saveOptions)
		{
			this.fileName = fileName;
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				this.Save(stream, saveOptions);
			}
		}

		/// <summary>
		/// Saves the workbook to a stream with the options given. An XLS save streams the cells of
		/// the sheets its LightCellsDataProvider starts from the provider, in place of the stored
		/// ones; other formats save as Save(stream, format) does.
		/// </summary>
		public void Save(Stream stream, SaveOptions saveOptions)
		{
			if (saveOptions == null)
			{
				throw new CellsException(ExceptionType.InvalidData, "Save options must not be null.");
			}
			if (saveOptions.SaveFormat != SaveFormat.Excel97To2003)
			{
				this.Save(stream, saveOptions.SaveFormat);
				return;
			}
			this.saveOptions = saveOptions;
			try
			{
				Excel.Export.WorkbookSaveContext context = new Excel.Export.WorkbookSaveContext(this, saveOptions);
				context.Writer.Write(stream, context.LightCells);
			}
			finally
			{
				this.saveOptions = null;
			}
		}

		/// <summary>
		/// The options of the save under way; null between saves.
		/// </summary>
		internal SaveOptions SaveOptions
		{
			get
			{
				return this.saveOptions;
			}
		}

		/// <summary>
		/// Adds a standard VBA module with the code given to the workbook's VBA project, which is
		/// made when the workbook holds none. The project is saved with the workbook as XLS.
		/// </summary>
		public void AddVbaModule(string name, string code)
		{
			if (this.vbaProject == null)
			{
				this.vbaProject = new Office.Vba.ProjectModel();
			}
			this.vbaProject.AddModule(name, code);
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

		/// <summary>
		/// The styles that cells refer to by index.
		/// </summary>
		internal StyleCollection GetStyles()
		{
			if (this.styles == null)
			{
				this.styles = new StyleCollection(this.worksheets);
			}
			return this.styles;
		}

		/// <summary>
		/// False: formulas are held as BIFF8 tokens over the 256-column grid, not in the form of
		/// the larger grid.
		/// </summary>
		internal bool UsesLargeGrid()
		{
			return false;
		}

		/// <summary>
		/// A defined name may read as a cell address beyond the BIFF8 grid (such as "AAA1"); the
		/// evaluator then takes the name's text for that cell.
		/// </summary>
		internal bool ReadsNamesAsCells()
		{
			return !this.UsesLargeGrid();
		}

		/// <summary>
		/// Whether WorkbookEngineSelector runs its new engine: for formulas of the larger grid.
		/// </summary>
		internal bool IsNewEngineEnabled()
		{
			return this.UsesLargeGrid();
		}

		/// <summary>
		/// Gives every sheet's formulas a calc-chain listener when the settings keep a calc chain,
		/// so the new engine can record what each formula reads.
		/// </summary>
		internal void InitializeNewEngine()
		{
			if (!this.settings.CreateCalcChain)
			{
				return;
			}
			for (int i = 0; i < this.worksheets.Count; i++)
			{
				CellFormulaList formulas = this.worksheets[i].Cells.formulas;
				if (formulas.Listener == null)
				{
					formulas.Listener = new App.Layout.FormulaPool(formulas);
				}
			}
		}

		/// <summary>
		/// Calculates through App.Formulas.FormulaEvaluator, started by WorkbookEngineSelector:
		/// the formula text on sheet, for a cell of its own that is not stored, or with null
		/// text every formula cell of the workbook. Every formula is taken as not calculated, and
		/// those met are calculated and keep their results. Gives the text's result: a number,
		/// text, a bool, an error's text or an array of them.
		/// </summary>
		internal object CalculateWithEngine(Worksheet sheet, string formula, ICustomFunction customFunction)
		{
			this.MarkFormulasUncalculated();
			WorkbookEngineSelector engine = new WorkbookEngineSelector(this);
			engine.RegisterCustomFunction(customFunction != null, customFunction);
			if (formula == null)
			{
				for (int i = 0; i < this.worksheets.Count; i++)
				{
					foreach (Cell cell in this.worksheets[i].Cells.EnumerateCells())
					{
						if (!cell.HasFormula())
						{
							continue;
						}
						engine.SetCell(cell);
						try
						{
							engine.GetCellValue(cell);
						}
						catch (Formulas.CircularReferenceException)
						{
							// The calculation went deeper than CalcStackSize: the cells left on the
							// evaluator's stack are calculated again with a larger limit.
							engine.Recalculate();
						}
					}
				}
				return null;
			}
			byte[] tokens = this.worksheets.Formula.Parse(sheet.Index, 0, 0, formula, 0);
			FormulaNode node = new Formulas.FormulaNodeBuilder(this.worksheets.Formula, this.worksheets).Build(tokens);
			App.Layout.CellValue value = new App.Layout.CellValue();
			value.Type = App.Layout.CellValueType2.Formula;
			value.Value = new CellFormula(0, 0, tokens);
			// Where the sheet has no row 0, the context cell stands in a row of a store of its own,
			// so the sheet stays as it was.
			App.Layout.ArrayRowTable scratch = new App.Layout.ArrayRowTable(1, 1, null, null);
			Row row = sheet.Cells.Rows.GetRowOrNull(0) ?? new Row(sheet.Cells, sheet.Cells.Rows, scratch.GetRow(scratch.InsertRow(0, new App.Layout.CellFormat(), -1)), false);
			Cell context = new Cell(row, -1, value, true);
			engine.SetCell(context);
			try
			{
				return ToPublicValue(engine.EvaluateCellInContext(node, context));
			}
			catch (Formulas.CircularReferenceException)
			{
				engine.Recalculate();
				return ToPublicValue(engine.EvaluateCellInContext(node, context));
			}
		}

		/// <summary>
		/// Marks every formula the row stores keep as not calculated, for both engines: the
		/// calculation state (FormulaType 0) and the evaluator's calculated flag.
		/// </summary>
		private void MarkFormulasUncalculated()
		{
			for (int i = 0; i < this.worksheets.Count; i++)
			{
				foreach (CellFormula formula in this.worksheets[i].Cells.formulas.Formulas)
				{
					if (formula != null)
					{
						formula.SetFormulaType(0);
						formula.SetCalculated(false);
					}
				}
			}
		}

		/// <summary>
		/// An evaluator result as Cell.Value gives values: an error as its text, a reference as
		/// the value of its first cell.
		/// </summary>
		private static object ToPublicValue(object value)
		{
			if (value is ErrorType)
			{
				return ErrorConverter.ToErrorString((ErrorType)value);
			}
			if (value is Cell)
			{
				return ToPublicValue(((Cell)value).GetEvaluatorValue());
			}
			object[][] rows = value as object[][];
			if (rows != null)
			{
				object[][] copy = new object[rows.Length][];
				for (int i = 0; i < rows.Length; i++)
				{
					copy[i] = new object[rows[i] == null ? 0 : rows[i].Length];
					for (int j = 0; j < copy[i].Length; j++)
					{
						copy[i][j] = ToPublicValue(rows[i][j]);
					}
				}
				return copy;
			}
			return value;
		}
	}
}
