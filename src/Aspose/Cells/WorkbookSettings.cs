using System.Runtime.InteropServices;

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

		internal WorkbookSettings(Workbook workbook)
		{
			this.workbook = workbook;
			this.memorySetting = MemorySetting.Normal;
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
		/// The password a saved file is enciphered with; null saves it clear.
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
