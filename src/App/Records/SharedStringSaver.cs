/*
 * Converts the save options to OoxmlSaveOptions, using defaults for null and wrapping any other
 * options type, then has an XlsxPackageWriter write the workbook to the stream.
 */
using Aspose.Cells;
using System.IO;
namespace App.Records
{
	internal class SharedStringSaver
	{
		internal static void Save(Workbook workbook, Stream stream, FileFormatType fileFormatType, SaveOptions saveOptions)
		{
			if (saveOptions == null)
			{
				saveOptions = new OoxmlSaveOptions();
			}
			else
			{
				if (!(saveOptions is OoxmlSaveOptions))
				{
					saveOptions = new OoxmlSaveOptions(saveOptions);
				}
			}
			XlsxPackageWriter writer = new XlsxPackageWriter(workbook, stream, fileFormatType, (OoxmlSaveOptions)saveOptions);
			writer.Write();
		}
	}
}
