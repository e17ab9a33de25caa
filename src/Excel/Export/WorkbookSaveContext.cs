/*
 * Gathers the state for one save from a workbook and its save options. It creates a WorkbookWriter
 * for the workbook and keeps the XLS options when the passed options are XlsSaveOptions. It also
 * builds a unique cache folder path and a LightCells adapter when the workbook's own XLS options
 * carry a data provider. XlsOptions comes from the saveOptions argument, while the cache folder
 * and LightCells come from workbook.SaveOptions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using System.Web.SessionState;
using Microsoft.CSharp;
using Microsoft.VisualBasic;


namespace Excel.Export
{
	// Holds the state used while saving a workbook.
	internal class WorkbookSaveContext
	{
		internal CellWriting.WorkbookWriter Writer;
	
		internal App.Formatting.Tokens.LightCellsWriterBase LightCells;
	
		internal string CachedFolder;
	
		internal Aspose.Cells.XlsSaveOptions XlsOptions;
	
		public WorkbookSaveContext(Aspose.Cells.Workbook workbook, Aspose.Cells.SaveOptions saveOptions)
		{
			if (saveOptions is Aspose.Cells.XlsSaveOptions)
			{
				this.XlsOptions = (Aspose.Cells.XlsSaveOptions)saveOptions;
			}
	
			this.Writer = new CellWriting.WorkbookWriter(workbook);
			if (workbook.SaveOptions != null)
			{
				Aspose.Cells.SaveOptions options = workbook.SaveOptions;
				if (options.CachedFileFolder != null)
				{
					CachedFolder = options.CachedFileFolder;
					// Make sure the folder ends with a path separator.
					switch (CachedFolder[CachedFolder.Length - 1])
					{
						case '/':
						{
							break;
						}
						case '\\':
						{
							break;
						}
						default:
						{
							CachedFolder += '/';
							break;
						}
					}
					// Each context gets a new folder name, so "C:\tmp" becomes
					// "C:\tmp/Aspose.Cells" followed by a new GUID.
					CachedFolder += "Aspose.Cells" + System.Guid.NewGuid();
				}
				if (options is Aspose.Cells.XlsSaveOptions)
				{
					Aspose.Cells.XlsSaveOptions xlsSaveOptions = (Aspose.Cells.XlsSaveOptions)workbook.SaveOptions;
					if (xlsSaveOptions.LightCellsDataProvider != null)
					{
						LightCells = new DataProviders.LightCellsDataAdapter(this, xlsSaveOptions.LightCellsDataProvider);
					}
				}
			}
		}
	}
}
