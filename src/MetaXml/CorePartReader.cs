using System.IO;
using System.Text;
using Aspose.Cells;
using App.Records;
using Metadata;

namespace MetaXml
{
	/// <summary>
	/// Reads the package's mimetype part and refuses a package that names another kind of
	/// document than a spreadsheet. The part is optional.
	/// </summary>
	internal class CorePartReader
	{
		private LayoutContext context;

		internal CorePartReader(LayoutContext context)
		{
			this.context = context;
		}

		internal void Read(ZipPackage package)
		{
			int index = package.FindEntry("mimetype", false);
			if (index == -1)
			{
				return;
			}
			string mimeType;
			using (StreamReader reader = new StreamReader(package.OpenEntry(package.GetEntry(index)), Encoding.ASCII))
			{
				mimeType = reader.ReadToEnd().Trim();
			}
			// The template type shares the prefix.
			if (!mimeType.StartsWith("application/vnd.oasis.opendocument.spreadsheet"))
			{
				throw new CellsException(ExceptionType.InvalidData, "The package is not an OpenDocument spreadsheet: " + mimeType);
			}
		}
	}
}
