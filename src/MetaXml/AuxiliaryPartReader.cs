using Markup;
using App.Records;
using Metadata;

namespace MetaXml
{
	/// <summary>
	/// Reads the spreadsheet's calculation settings: a null date of 1904-01-01 sets the workbook's
	/// 1904 date system, any other date clears it. Without the element the setting is left as it
	/// is.
	/// </summary>
	internal class AuxiliaryPartReader
	{
		private LayoutContext context;

		internal AuxiliaryPartReader(LayoutContext context)
		{
			this.context = context;
		}

		internal void Read(ZipPackage package)
		{
			MarkupReader reader = SheetReader.OpenSpreadsheet(package);
			if (reader == null)
			{
				return;
			}
			try
			{
				while (DocumentHelpers.TryReadValue(reader))
				{
					if (reader.LocalName() == "calculation-settings" && !reader.IsEmptyElement())
					{
						reader.Read();
						while (DocumentHelpers.TryReadValue(reader))
						{
							if (reader.LocalName() == "null-date")
							{
								this.context.workbook.Settings.Date1904 = reader.GetAttributeByName("table:date-value") == "1904-01-01";
							}
							reader.SkipElement();
						}
					}
					else
					{
						reader.SkipElement();
					}
				}
			}
			finally
			{
				reader.Close();
			}
		}
	}
}
