using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Specifies saving options for Microsoft Excel binary xls format. This class is compatible with Excel 97 and later versions.
	/// </summary>
	[ComVisible(true)]
	public class XlsSaveOptions: SaveOptions
	{
		private LightCellsDataProvider lightCellsDataProvider;
		internal bool TemplateFlag;

		/// <summary>
		/// Constructor of XlsSaveOptions.
		/// </summary>
		public XlsSaveOptions()
		{
			this.m_SaveFormat = SaveFormat.Excel97To2003;
		}

		/// <summary>
		/// Constructor of XlsSaveOptions. 
		/// </summary>
		/// <param name="format">Specify the format to be saved, supports Aspose.Cells.SaveFormat.Excel97To2003 and Aspose.Cells.SaveFormat.Template. </param>
		public XlsSaveOptions(SaveFormat format)
		{
			this.m_SaveFormat = format;
		}

		internal XlsSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.Excel97To2003;
			this.Copy(saveOptions);
		}

		/// <summary>
		/// This option can be used when the Workbook has loaded light cell DataProvider.
		/// The default value is null.
		/// </summary>
		public LightCellsDataProvider LightCellsDataProvider
		{
			get{return this.lightCellsDataProvider;}
			set{this.lightCellsDataProvider = value;}
		}

		/// <summary>
		/// Determines whether to save file as template , if this option is true then Aspose.Cells will save xls file as Excel 97-2003  template format.
		/// </summary>
		public bool IsTemplate
		{
			get{return this.TemplateFlag;}
			set{this.TemplateFlag = value;}
		}

		internal override int GetRecordLimit()
		{
			return 4095;
		}
	}
}
