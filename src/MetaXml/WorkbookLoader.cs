/*
 * Loads a zip package into a workbook by running a fixed sequence of part readers that share one
 * LayoutContext. The order is workbook structure, core parts, styles, a first sheet pass,
 * auxiliary parts, a second sheet pass, then the optional meta.xml entry. The package is closed
 * when loading ends, even on failure.
 */
using Aspose.Cells;
using App.Records;
using Markup;
using Metadata;
using System.IO;

namespace MetaXml
{
	internal class WorkbookLoader
	{
		private Workbook workbook;

		private ZipPackage package;

		private LayoutContext context;

		internal WorkbookLoader(Workbook workbook)
		{
			this.workbook = workbook;
			this.context = new LayoutContext(workbook);
			// Existing worksheets are removed, so loaded sheets don't mix with earlier ones.
			workbook.Worksheets.Clear();
		}

		internal void Read(Stream stream)
		{
			this.Read(ZipPackage.Read(stream));
		}

		internal void Read(ZipPackage package)
		{
			this.package = package;
			this.context.Package = package;
			try
			{
				WorkbookReader reader = new WorkbookReader(package, this.workbook);
				reader.Read();
				this.ReadCoreParts();
				new StylePartReader(this.context).Read(package);
				this.ReadSheets(false);
				this.ReadAuxiliaryParts();
				this.ReadSheets(true);
				this.ReadMetadata();
			}
			finally
			{
				// This runs even when a reader throws, so the package is closed either way.
				this.package.Close();
			}
		}

		private void ReadMetadata()
		{
			MetadataReader reader = new MetadataReader(this.context);
			if (this.package.FindEntry("meta.xml", true) != -1)
			{
				MarkupReader markup = OpcPackageHelper.OpenReader(this.package, "meta.xml", false);
				// An empty meta.xml root is skipped rather than passed to the metadata reader.
				if (markup.IsEmptyElement())
				{
					markup.SkipElement();
				}
				else
				{
					reader.Read(markup);
				}
			}
		}

		private void ReadSheets(bool secondPass)
		{
			SheetReader reader = new SheetReader(this.workbook, this.context, secondPass);
			reader.ReadSheets(this.package);
		}

		private void ReadAuxiliaryParts()
		{
			AuxiliaryPartReader reader = new AuxiliaryPartReader(this.context);
			reader.Read(this.package);
		}

		private void ReadCoreParts()
		{
			CorePartReader reader = new CorePartReader(this.context);
			reader.Read(this.package);
		}
	}
}
