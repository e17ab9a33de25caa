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

		private Aspose.Cells.Drawing.ShapeCollection shapes;

		private Aspose.Cells.Charts.ChartCollection charts;

		private CommentCollection comments;

		internal ConditionalFormattingCollection conditionalFormattings;

		private ViewType viewType = ViewType.NormalView;

		/// <summary>
		/// Zoom of the page layout view, in percent.
		/// </summary>
		private int pageLayoutZoom = 100;

		private bool transitionEvaluation;

		/// <summary>
		/// What the sheet kept from the package it was read from; null for a new sheet.
		/// </summary>
		internal App.Records.WorksheetPackageInfo packageInfo;

		private PageSetup pageSetup = new PageSetup();

		private Aspose.Cells.Pivot.PivotTableCollection pivotTables;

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

		/// <summary>
		/// The pivot tables on the sheet.
		/// </summary>
		public Aspose.Cells.Pivot.PivotTableCollection PivotTables
		{
			get
			{
				if (this.pivotTables == null)
				{
					this.pivotTables = new Aspose.Cells.Pivot.PivotTableCollection(this);
				}
				return this.pivotTables;
			}
		}

		/// <summary>
		/// The charts on the sheet.
		/// </summary>
		public Aspose.Cells.Charts.ChartCollection Charts
		{
			get
			{
				if (this.charts == null)
				{
					this.charts = new Aspose.Cells.Charts.ChartCollection(this);
				}
				return this.charts;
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
		/// The sheet's conditional formats.
		/// </summary>
		public ConditionalFormattingCollection ConditionalFormattings
		{
			get
			{
				if (this.conditionalFormattings == null)
				{
					this.conditionalFormattings = new ConditionalFormattingCollection(this);
				}
				return this.conditionalFormattings;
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

		/// <summary>
		/// The drawing objects on the sheet.
		/// </summary>
		public Aspose.Cells.Drawing.ShapeCollection Shapes
		{
			get
			{
				if (this.shapes == null)
				{
					this.shapes = new Aspose.Cells.Drawing.ShapeCollection(this);
				}
				return this.shapes;
			}
		}

		/// <summary>
		/// The comments on the sheet's cells.
		/// </summary>
		public CommentCollection Comments
		{
			get
			{
				if (this.comments == null)
				{
					this.comments = new CommentCollection(this);
				}
				return this.comments;
			}
		}

		/// <summary>
		/// How the sheet is printed: orientation, paper, header and footer.
		/// </summary>
		public PageSetup PageSetup
		{
			get
			{
				return this.pageSetup;
			}
		}

		public Workbook Workbook
		{
			get
			{
				return this.worksheets.Workbook;
			}
		}

		public ViewType ViewType
		{
			get
			{
				return this.viewType;
			}
			set
			{
				this.viewType = value;
			}
		}

		/// <summary>
		/// The sheet's zoom factors; entry 0 is the page layout view's (1.0 for 100%).
		/// </summary>
		internal double[] GetZoomFactors()
		{
			return new double[] { this.pageLayoutZoom / 100.0 };
		}

		internal WorksheetCollection GetWorksheets()
		{
			return this.worksheets;
		}

		/// <summary>
		/// Every sheet of the workbook, in order.
		/// </summary>
		internal Worksheet[] GetAllSheets()
		{
			Worksheet[] sheets = new Worksheet[this.worksheets.Count];
			for (int i = 0; i < sheets.Length; i++)
			{
				sheets[i] = this.worksheets[i];
			}
			return sheets;
		}

		/// <summary>
		/// Transition formula evaluation (the sheet's Lotus setting): text in arithmetic and
		/// comparisons counts as 0. Off for a new sheet.
		/// </summary>
		internal bool IsTransitionEvaluation()
		{
			return this.transitionEvaluation;
		}

		/// <summary>
		/// Under transition formula evaluation TRUE and FALSE count as 1 and 0 wherever a number
		/// is taken.
		/// </summary>
		internal bool TreatsBooleansAsNumbers()
		{
			return this.transitionEvaluation;
		}

		/// <summary>
		/// Calculates formula text (with or without its leading '=') on this sheet without
		/// storing it: the formula cells it reads are calculated first and keep their results.
		/// Gives a number, text, a bool, an error's text ("#NUM!") or, for an array, the rows of
		/// its values.
		/// </summary>
		public object CalculateFormula(string formula)
		{
			return this.CalculateFormula(formula, null);
		}

		/// <summary>
		/// As CalculateFormula(formula), with customFunction answering the functions the engine
		/// does not know.
		/// </summary>
		public object CalculateFormula(string formula, ICustomFunction customFunction)
		{
			if (formula == null || formula.Trim().TrimStart('=').Length == 0)
			{
				throw new CellsException(ExceptionType.Formula, "No formula to calculate.");
			}
			return this.Workbook.CalculateWithEngine(this, formula, customFunction);
		}

		internal ScenarioCollection scenarioCollection_0;

		/// <summary>
		/// The sheet's custom views (CustomView), null when it has none.
		/// </summary>
		internal CustomViewCollection customViews;

		private AutoFilter autoFilter;

		private Protection protection;

		private ValidationCollection validations;

		private HorizontalPageBreakCollection horizontalPageBreaks;

		private VerticalPageBreakCollection verticalPageBreaks;

		private PaneCollection panes;

		private PaneSelectionCollection selections;

		/// <summary>
		/// The sheet's autofilter.
		/// </summary>
		public AutoFilter AutoFilter
		{
			get
			{
				if (this.autoFilter == null)
				{
					this.autoFilter = new AutoFilter();
				}
				return this.autoFilter;
			}
		}

		/// <summary>
		/// True when the autofilter covers a range.
		/// </summary>
		public bool HasAutofilter
		{
			get
			{
				return this.autoFilter != null && this.autoFilter.bool_0;
			}
		}

		public Protection Protection
		{
			get
			{
				if (this.protection == null)
				{
					this.protection = new Protection();
				}
				return this.protection;
			}
		}

		public ValidationCollection Validations
		{
			get
			{
				if (this.validations == null)
				{
					this.validations = new ValidationCollection();
				}
				return this.validations;
			}
		}

		public HorizontalPageBreakCollection HorizontalPageBreaks
		{
			get
			{
				if (this.horizontalPageBreaks == null)
				{
					this.horizontalPageBreaks = new HorizontalPageBreakCollection();
				}
				return this.horizontalPageBreaks;
			}
		}

		public VerticalPageBreakCollection VerticalPageBreaks
		{
			get
			{
				if (this.verticalPageBreaks == null)
				{
					this.verticalPageBreaks = new VerticalPageBreakCollection();
				}
				return this.verticalPageBreaks;
			}
		}

		/// <summary>
		/// The protection the file writes: null while the sheet is not protected.
		/// </summary>
		internal Protection GetWrittenProtection()
		{
			return (this.protection != null && this.protection.bool_0) ? this.protection : null;
		}

		/// <summary>
		/// The window's panes, null when it is neither split nor frozen.
		/// </summary>
		internal PaneCollection GetPanes()
		{
			return this.panes;
		}

		/// <summary>
		/// True when the panes are frozen rather than split.
		/// </summary>
		internal bool ArePanesFrozen()
		{
			return this.panes != null && this.panes.bool_0;
		}

		/// <summary>
		/// The window's selections (PaneSelection), null for the default selection of A1.
		/// </summary>
		internal PaneSelectionCollection GetSelections()
		{
			return this.selections;
		}

		private Aspose.Cells.Charts.SparklineGroupCollection sparklineGroups;

		/// <summary>
		/// The sparkline groups of the sheet.
		/// </summary>
		public Aspose.Cells.Charts.SparklineGroupCollection SparklineGroupCollection
		{
			get
			{
				if (this.sparklineGroups == null)
				{
					this.sparklineGroups = new Aspose.Cells.Charts.SparklineGroupCollection(this);
				}
				return this.sparklineGroups;
			}
		}

		private bool isVisible = true;

		private bool isVeryHidden;

		/// <summary>
		/// Whether the sheet's tab shows.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				this.isVisible = value;
				this.isVeryHidden = false;
			}
		}

		/// <summary>
		/// True when the sheet is hidden so that only code can show it again.
		/// </summary>
		internal bool IsVeryHidden()
		{
			return !this.isVisible && this.isVeryHidden;
		}
	}
}
