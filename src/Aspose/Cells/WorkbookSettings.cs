using System.Globalization;
using System.Runtime.InteropServices;
using App.Formatting.Tokens;

namespace Aspose.Cells
{
	/// <summary>
	/// Settings of a workbook: its date system and how it keeps its cells.
	/// </summary>
	[ComVisible(true)]
	public class WorkbookSettings
	{
		private Workbook workbook;

		private MemorySetting memorySetting;

		private bool date1904;

		private string password;

		private CalculationOptions calculationOptions;

		private bool iteration;

		private int maxIteration = 100;

		private int calcStackSize = 200;

		private bool createCalcChain;

		private CalcModeType calcMode;

		private bool reCalculateOnOpen = true;

		private double maxChange = 0.001;

		private bool precisionAsDisplayed;

		private bool recalculateBeforeSave = true;

		/// <summary>
		/// The id of the calculation engine that last calculated the workbook, which a file
		/// saved without ReCalculateOnOpen keeps; none here.
		/// </summary>
		internal int int_1;

		/// <summary>
		/// The options values are formatted and parsed under: the current culture and this
		/// workbook's date system.
		/// </summary>
		internal CalculationOptions GetCulture()
		{
			if (this.calculationOptions == null || !this.calculationOptions.CultureInfo.Equals(CultureInfo.CurrentCulture))
			{
				this.calculationOptions = new CalculationOptions(CultureInfo.CurrentCulture, this.date1904);
			}
			this.calculationOptions.Date1904 = this.date1904;
			return this.calculationOptions;
		}

		internal WorkbookSettings(Workbook workbook)
		{
			this.workbook = workbook;
			this.memorySetting = WorkbookDefaults.PerformanceMemoryMode;
		}

		/// <summary>
		/// The storage that worksheets added from now on use for their cells.
		/// </summary>
		public MemorySetting MemorySetting
		{
			get
			{
				return this.memorySetting;
			}
			set
			{
				this.memorySetting = value;
			}
		}

		/// <summary>
		/// True when serial dates count from 1 January 1904 rather than from 1900.
		/// </summary>
		public bool Date1904
		{
			get
			{
				return this.date1904;
			}
			set
			{
				this.date1904 = value;
			}
		}

		/// <summary>
		/// True when formulas that refer to themselves are calculated again and again, up to
		/// MaxIteration times, instead of being refused.
		/// </summary>
		public bool Iteration
		{
			get
			{
				return this.iteration;
			}
			set
			{
				this.iteration = value;
			}
		}

		/// <summary>
		/// The most passes over a circular reference when Iteration is on.
		/// </summary>
		public int MaxIteration
		{
			get
			{
				return this.maxIteration;
			}
			set
			{
				this.maxIteration = value;
			}
		}

		/// <summary>
		/// How deep formulas may call on other formulas' cells in one calculation.
		/// </summary>
		public int CalcStackSize
		{
			get
			{
				return this.calcStackSize;
			}
			set
			{
				this.calcStackSize = value;
			}
		}

		/// <summary>
		/// True when calculating records which cells each formula depends on.
		/// </summary>
		public bool CreateCalcChain
		{
			get
			{
				return this.createCalcChain;
			}
			set
			{
				this.createCalcChain = value;
			}
		}

		/// <summary>
		/// When the program that opens the saved file calculates its formulas.
		/// </summary>
		public CalcModeType CalcMode
		{
			get
			{
				return this.calcMode;
			}
			set
			{
				this.calcMode = value;
			}
		}

		/// <summary>
		/// True when the program that opens the saved file calculates all its formulas at once.
		/// </summary>
		public bool ReCalculateOnOpen
		{
			get
			{
				return this.reCalculateOnOpen;
			}
			set
			{
				this.reCalculateOnOpen = value;
			}
		}

		/// <summary>
		/// The change between two passes under Iteration below which the passes stop.
		/// </summary>
		public double MaxChange
		{
			get
			{
				return this.maxChange;
			}
			set
			{
				this.maxChange = value;
			}
		}

		/// <summary>
		/// True when calculations take values as their cells display them.
		/// </summary>
		public bool PrecisionAsDisplayed
		{
			get
			{
				return this.precisionAsDisplayed;
			}
			set
			{
				this.precisionAsDisplayed = value;
			}
		}

		/// <summary>
		/// True when the program that opens the saved file calculates it before saving it again.
		/// </summary>
		public bool RecalculateBeforeSave
		{
			get
			{
				return this.recalculateBeforeSave;
			}
			set
			{
				this.recalculateBeforeSave = value;
			}
		}

		/// <summary>
		/// Whether formulas are shown in the R1C1 reference style: only A1 is read and written.
		/// </summary>
		internal bool IsR1C1ReferenceStyle()
		{
			return false;
		}

		/// <summary>
		/// The password a saved file is enciphered with; null or empty saves it clear.
		/// </summary>
		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				this.password = value;
			}
		}

		/// <summary>
		/// The workbook window's left edge in twips: 0, for the workbook keeps no window of its own.
		/// </summary>
		internal int GetWindowLeft()
		{
			return 0;
		}

		/// <summary>
		/// The workbook window's top edge in twips: 0, for the workbook keeps no window of its own.
		/// </summary>
		internal int GetWindowTop()
		{
			return 0;
		}

		/// <summary>
		/// The workbook window's width in twips: 16384, for the workbook keeps no window of its own.
		/// </summary>
		internal int GetWindowWidth()
		{
			return 16384;
		}

		/// <summary>
		/// The workbook window's height in twips: 8192, for the workbook keeps no window of its own.
		/// </summary>
		internal int GetWindowHeight()
		{
			return 8192;
		}

		/// <summary>
		/// The width of the sheet tab bar in thousandths of the window's: 600, for the workbook
		/// keeps no window of its own.
		/// </summary>
		internal int SheetTabBarWidth
		{
			get
			{
				return 600;
			}
		}

		/// <summary>
		/// Whether the workbook window is hidden: no, for the workbook keeps no window of its own.
		/// </summary>
		internal bool IsHidden
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the workbook window is minimized: no, for the workbook keeps no window of its own.
		/// </summary>
		internal bool IsMinimized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the horizontal scroll bar is shown: yes, for the workbook keeps no window of its own.
		/// </summary>
		internal bool IsHScrollBarVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Whether the vertical scroll bar is shown: yes, for the workbook keeps no window of its own.
		/// </summary>
		internal bool IsVScrollBarVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Whether the sheet tabs are shown: yes, for the workbook keeps no window of its own.
		/// </summary>
		internal bool ShowTabs
		{
			get
			{
				return true;
			}
		}
	}
}
