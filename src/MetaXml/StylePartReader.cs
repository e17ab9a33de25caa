using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Aspose.Cells;
using App.Records;
using Markup;
using Metadata;
using OpenDocument;

namespace MetaXml
{
	/// <summary>
	/// Reads the styles of styles.xml, then the automatic styles of content.xml, into the
	/// context: page layouts as PageStyles, master pages as HeaderFooterSettings (each table
	/// style's under the table style's name), cell styles as indices of the workbook's style table
	/// (a style that sets or inherits bold or italic gets an entry, any other is the default, 15). Both parts
	/// are optional.
	/// </summary>
	internal class StylePartReader
	{
		private LayoutContext context;

		private Hashtable masterPages = new Hashtable();

		private static readonly string[] Regions = { "region-left", "region-center", "region-right" };

		internal StylePartReader(LayoutContext context)
		{
			this.context = context;
		}

		internal void Read(ZipPackage package)
		{
			foreach (string name in new string[] { "styles.xml", "content.xml" })
			{
				MarkupReader reader = OpcPackageHelper.OpenReader(package, name, false);
				if (reader != null)
				{
					try
					{
						reader.MoveToContent();
						this.ReadChildren(reader);
					}
					finally
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Moves into the current element; false, past it, when it is empty.
		/// </summary>
		private static bool Enter(MarkupReader reader)
		{
			if (reader.IsEmptyElement())
			{
				reader.SkipElement();
				return false;
			}
			reader.Read();
			return true;
		}

		/// <summary>
		/// Reads the styles among the children of the current element, entering the style
		/// containers and skipping everything else (content.xml's body among it).
		/// </summary>
		private void ReadChildren(MarkupReader reader)
		{
			if (!Enter(reader))
			{
				return;
			}
			while (DocumentHelpers.TryReadValue(reader))
			{
				switch (reader.LocalName())
				{
				case "styles":
				case "automatic-styles":
				case "master-styles":
					this.ReadChildren(reader);
					break;
				case "page-layout":
					this.ReadPageLayout(reader);
					break;
				case "master-page":
					this.ReadMasterPage(reader);
					break;
				case "style":
					this.ReadStyle(reader);
					break;
				default:
					reader.SkipElement();
					break;
				}
			}
		}

		private void ReadPageLayout(MarkupReader reader)
		{
			PageStyle style = new PageStyle();
			this.context.styleRegistry.stylesByName[reader.GetAttributeByName("style:name")] = style;
			if (!Enter(reader))
			{
				return;
			}
			while (DocumentHelpers.TryReadValue(reader))
			{
				if (reader.LocalName() == "page-layout-properties")
				{
					string orientation = reader.GetAttributeByName("style:print-orientation");
					if (orientation != null)
					{
						style.Orientation = (orientation == "landscape") ? PageOrientationType.Landscape : PageOrientationType.Portrait;
					}
					double width = ToMillimetres(reader.GetAttributeByName("fo:page-width"));
					double height = ToMillimetres(reader.GetAttributeByName("fo:page-height"));
					// A4 is 210 by 297 mm and Letter 8.5 by 11 inches, in either orientation.
					double shortSide = Math.Min(width, height);
					double longSide = Math.Max(width, height);
					if (Math.Abs(shortSide - 210) < 2 && Math.Abs(longSide - 297) < 2)
					{
						style.PaperSize = PaperSizeType.PaperA4;
					}
					else if (Math.Abs(shortSide - 215.9) < 2 && Math.Abs(longSide - 279.4) < 2)
					{
						style.PaperSize = PaperSizeType.PaperLetter;
					}
				}
				reader.SkipElement();
			}
		}

		/// <summary>
		/// A length such as "21cm", "210mm", "8.5in" or "612pt" in millimetres; 0 for none.
		/// </summary>
		private static double ToMillimetres(string length)
		{
			if (length == null)
			{
				return 0;
			}
			int end = length.Length;
			while (end > 0 && char.IsLetter(length[end - 1]))
			{
				end--;
			}
			double value = double.Parse(length.Substring(0, end), CultureInfo.InvariantCulture);
			switch (length.Substring(end))
			{
			case "cm":
				return value * 10;
			case "in":
				return value * 25.4;
			case "pt":
				return value * 25.4 / 72;
			default:
				return value;
			}
		}

		/// <summary>
		/// The master page's headers and footers; the left-page (even) ones set the even-page
		/// flags. A page layout the file lacks becomes an empty one, which changes nothing.
		/// </summary>
		private void ReadMasterPage(MarkupReader reader)
		{
			HeaderFooterSettings settings = new HeaderFooterSettings();
			settings.label = reader.GetAttributeByName("style:name");
			settings.styleName = reader.GetAttributeByName("style:page-layout-name");
			string layout = (settings.styleName == null) ? "Default" : settings.styleName;
			if (!(this.context.styleRegistry.stylesByName[layout] is PageStyle))
			{
				this.context.styleRegistry.stylesByName[layout] = new PageStyle();
			}
			this.masterPages[settings.label] = settings;
			if (!Enter(reader))
			{
				return;
			}
			while (DocumentHelpers.TryReadValue(reader))
			{
				switch (reader.LocalName())
				{
				case "header":
					settings.headers = ReadRegions(reader);
					break;
				case "footer":
					settings.footers = ReadRegions(reader);
					break;
				case "header-left":
					settings.evenHeaders = ReadRegions(reader);
					settings.useEvenOddHeaders = settings.evenHeaders != null;
					break;
				case "footer-left":
					settings.evenFooters = ReadRegions(reader);
					settings.useEvenOddFooters = settings.evenFooters != null;
					break;
				default:
					reader.SkipElement();
					break;
				}
			}
		}

		/// <summary>
		/// The header or footer codes of a header's or footer's left, centre and right regions;
		/// null when it is not shown.
		/// </summary>
		private static string[] ReadRegions(MarkupReader reader)
		{
			if (reader.GetAttributeByName("style:display") == "false")
			{
				reader.SkipElement();
				return null;
			}
			string[] texts = new string[3];
			if (Enter(reader))
			{
				while (DocumentHelpers.TryReadValue(reader))
				{
					int index = Array.IndexOf(Regions, reader.LocalName());
					if (reader.LocalName() == "p")
					{
						// Paragraphs outside the regions are the centre's.
						StringBuilder text = new StringBuilder((texts[1] == null) ? "" : texts[1] + "\n");
						SheetReader.ReadInline(reader, text, true);
						texts[1] = text.ToString();
					}
					else if (index == -1)
					{
						reader.SkipElement();
					}
					else
					{
						texts[index] = SheetReader.ReadParagraphs(reader, true);
					}
				}
			}
			return texts;
		}

		/// <summary>
		/// A table style keeps its master page; a cell style its index in the style table.
		/// </summary>
		private void ReadStyle(MarkupReader reader)
		{
			string name = reader.GetAttributeByName("style:name");
			string family = reader.GetAttributeByName("style:family");
			if (family == "table")
			{
				string master = reader.GetAttributeByName("style:master-page-name");
				if (master != null && this.masterPages[master] != null)
				{
					this.context.masterPages[name] = this.masterPages[master];
				}
				reader.SkipElement();
				return;
			}
			if (family != "table-cell")
			{
				reader.SkipElement();
				return;
			}
			// What the style does not set it takes from its parent (read before it).
			object parent = this.context.styleRegistry.lookup[reader.GetAttributeByName("style:parent-style-name") ?? ""];
			Font parentFont = (parent == null) ? null : this.context.workbook.GetStyles()[(int)parent].Font;
			bool bold = parentFont != null && parentFont.IsBold;
			bool italic = parentFont != null && parentFont.IsItalic;
			if (Enter(reader))
			{
				while (DocumentHelpers.TryReadValue(reader))
				{
					if (reader.LocalName() == "text-properties")
					{
						bold = (reader.GetAttributeByName("fo:font-weight") ?? (bold ? "bold" : "")) == "bold";
						italic = (reader.GetAttributeByName("fo:font-style") ?? (italic ? "italic" : "")) == "italic";
					}
					reader.SkipElement();
				}
			}
			int index = 15;
			if (bold || italic)
			{
				Style style = new Style(this.context.workbook.Worksheets);
				style.Font.IsBold = bold;
				style.Font.IsItalic = italic;
				index = this.context.workbook.GetStyles().IndexOf(style);
			}
			this.context.styleRegistry.lookup[name] = index;
		}
	}
}
