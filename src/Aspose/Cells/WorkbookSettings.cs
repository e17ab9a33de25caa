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
	}
}
