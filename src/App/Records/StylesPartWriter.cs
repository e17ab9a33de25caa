using System.Collections;
using Color = System.Drawing.Color;
using Aspose.Cells;
using Markup;

namespace App.Records
{
	/// <summary>
	/// Writes the styles part from the workbook's style table: its number formats, fonts, fills
	/// and the border the format requires, and one cell format per style (with its alignment and
	/// protection), so a cell's format is its style index.
	/// </summary>
	internal class StylesPartWriter
	{
		private PackageWriteContext package;

		internal FontIdMap fontMap = new FontIdMap();

		/// <summary>
		/// Per style: its number format, font and fill in the lists the part gives.
		/// </summary>
		internal int[] FormatIds;

		internal int[] FontIds;

		internal int[] FillIds;

		/// <summary>
		/// The custom number formats, ids 164 on.
		/// </summary>
		internal ArrayList Formats;

		/// <summary>
		/// The first style of each solid fill, fills 2 on (0 and 1 are the two the format requires).
		/// </summary>
		internal ArrayList Fills = new ArrayList();

		internal StylesPartWriter(PackageWriteContext package)
		{
			this.package = package;
			StyleCollection styles = package.workbook.GetStyles();
			WorksheetCollection sheets = package.workbook.Worksheets;
			this.FormatIds = new int[styles.Count];
			this.FontIds = new int[styles.Count];
			this.FillIds = new int[styles.Count];
			ArrayList colors = new ArrayList();
			this.Formats = styles.GetCustomFormats();
			for (int i = 0; i < styles.Count; i++)
			{
				Style style = styles[i];
				int font = sheets.AddFont(style.Font);
				this.FontIds[i] = font > 4 ? font - 1 : font;
				this.FormatIds[i] = style.Number;
				if (style.Custom != null)
				{
					this.FormatIds[i] = 164 + this.Formats.IndexOf(style.Custom);
				}
				if (style.Pattern == BackgroundType.Solid)
				{
					if (!colors.Contains(style.ForegroundColor))
					{
						colors.Add(style.ForegroundColor);
						this.Fills.Add(style);
					}
					this.FillIds[i] = 2 + colors.IndexOf(style.ForegroundColor);
				}
			}
			ArrayList fonts = sheets.GetFonts();
			for (int i = 0; i < fonts.Count; i++)
			{
				this.fontMap.fontIds[i] = i;
			}
		}

		internal void Write(XmlWriter writer)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("styleSheet");
			writer.WriteAttributeString("xmlns", StringIdResolver.bool_0 ? StringIdResolver.string_0 : StringIdResolver.string_1);
			if (this.Formats.Count > 0)
			{
				writer.StartElement("numFmts");
				writer.WriteAttributeString("count", StringIdResolver.IntToString(this.Formats.Count));
				for (int i = 0; i < this.Formats.Count; i++)
				{
					writer.StartElement("numFmt");
					writer.WriteAttributeString("numFmtId", StringIdResolver.IntToString(164 + i));
					writer.WriteAttributeString("formatCode", (string)this.Formats[i]);
					writer.EndElementAuto();
				}
				writer.EndElementAuto();
			}
			ArrayList fonts = this.package.workbook.Worksheets.GetFonts();
			writer.StartElement("fonts");
			writer.WriteAttributeString("count", StringIdResolver.IntToString(fonts.Count));
			foreach (Font font in fonts)
			{
				writer.StartElement("font");
				StylesPartWriter.WriteFont(font, writer, "name");
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
			writer.StartElement("fills");
			writer.WriteAttributeString("count", StringIdResolver.IntToString(2 + this.Fills.Count));
			ArrayList fills = new ArrayList(new object[] { "none", "gray125" });
			fills.AddRange(this.Fills);
			foreach (object fill in fills)
			{
				writer.StartElement("fill");
				writer.StartElement("patternFill");
				writer.WriteAttributeString("patternType", (fill as string) ?? "solid");
				if (fill is Style && !((Style)fill).ForegroundColor.IsEmpty)
				{
					writer.StartElement("fgColor");
					writer.WriteAttributeString("rgb", ((Style)fill).ForegroundColor.ToArgb().ToString("X8"));
					writer.EndElementAuto();
				}
				writer.EndElementAuto();
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
			writer.StartElement("borders");
			writer.WriteAttributeString("count", "1");
			writer.StartElement("border");
			foreach (string side in new string[] { "left", "right", "top", "bottom", "diagonal" })
			{
				writer.StartElement(side);
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
			writer.EndElementAuto();
			writer.StartElement("cellStyleXfs");
			writer.WriteAttributeString("count", "1");
			WriteXf(writer, 0, 0, 0, null);
			writer.EndElementAuto();
			writer.StartElement("cellXfs");
			writer.WriteAttributeString("count", StringIdResolver.IntToString(this.FormatIds.Length));
			for (int i = 0; i < this.FormatIds.Length; i++)
			{
				WriteXf(writer, this.FormatIds[i], this.FontIds[i], this.FillIds[i], this.package.workbook.GetStyles()[i]);
			}
			writer.EndElementAuto();
			writer.StartElement("cellStyles");
			writer.WriteAttributeString("count", "1");
			writer.StartElement("cellStyle");
			writer.WriteAttributeString("name", "Normal");
			writer.WriteAttributeString("xfId", "0");
			writer.WriteAttributeString("builtinId", "0");
			writer.EndElementAuto();
			writer.EndElementAuto();
			writer.EndElementAuto();
			writer.Flush();
		}

		/// <summary>
		/// A cell format gives its style's settings; a style format (no style) gives none.
		/// </summary>
		private static void WriteXf(XmlWriter writer, int numberFormat, int font, int fill, Style style)
		{
			writer.StartElement("xf");
			writer.WriteAttributeString("numFmtId", StringIdResolver.IntToString(numberFormat));
			writer.WriteAttributeString("fontId", StringIdResolver.IntToString(font));
			writer.WriteAttributeString("fillId", StringIdResolver.IntToString(fill));
			writer.WriteAttributeString("borderId", "0");
			if (style != null)
			{
				writer.WriteAttributeString("xfId", "0");
				WriteFlag(writer, "applyNumberFormat", numberFormat != 0);
				WriteFlag(writer, "applyFont", font != 0);
				WriteFlag(writer, "applyFill", fill != 0);
				bool aligned = style.HorizontalAlignment != TextAlignmentType.General || style.VerticalAlignment != TextAlignmentType.Bottom || style.IsTextWrapped || style.ShrinkToFit || style.RotationAngle != 0 || style.IndentLevel != 0;
				bool protectedXf = !style.IsLocked || style.IsFormulaHidden;
				WriteFlag(writer, "applyAlignment", aligned);
				WriteFlag(writer, "applyProtection", protectedXf);
				if (aligned)
				{
					writer.StartElement("alignment");
					if (style.HorizontalAlignment != TextAlignmentType.General)
					{
						writer.WriteAttributeString("horizontal", GetAlignmentName(style.HorizontalAlignment));
					}
					if (style.VerticalAlignment != TextAlignmentType.Bottom)
					{
						writer.WriteAttributeString("vertical", GetAlignmentName(style.VerticalAlignment));
					}
					if (style.RotationAngle != 0)
					{
						// Angles below zero count on from 90: -45 is 135.
						writer.WriteAttributeString("textRotation", StringIdResolver.IntToString(style.RotationAngle < 0 ? 90 - style.RotationAngle : style.RotationAngle));
					}
					WriteFlag(writer, "wrapText", style.IsTextWrapped);
					if (style.IndentLevel != 0)
					{
						writer.WriteAttributeString("indent", StringIdResolver.IntToString(style.IndentLevel));
					}
					WriteFlag(writer, "shrinkToFit", style.ShrinkToFit);
					writer.EndElementAuto();
				}
				if (protectedXf)
				{
					writer.StartElement("protection");
					writer.WriteAttributeString("locked", style.IsLocked ? "1" : "0");
					WriteFlag(writer, "hidden", style.IsFormulaHidden);
					writer.EndElementAuto();
				}
			}
			writer.EndElementAuto();
		}

		private static void WriteFlag(XmlWriter writer, string name, bool value)
		{
			if (value)
			{
				writer.WriteAttributeString(name, "1");
			}
		}

		/// <summary>
		/// The attribute value of an alignment: the name with a small first letter, CenterAcross
		/// being "centerContinuous".
		/// </summary>
		private static string GetAlignmentName(TextAlignmentType alignment)
		{
			string name = alignment == TextAlignmentType.CenterAcross ? "CenterContinuous" : alignment.ToString();
			return char.ToLowerInvariant(name[0]) + name.Substring(1);
		}

		/// <summary>
		/// Writes the font's settings as children of the element open; the font name goes in an
		/// element named nameElement ("name" in a styles part, "rFont" in a text run).
		/// </summary>
		internal static void WriteFont(Font font, XmlWriter writer, string nameElement)
		{
			if (font.IsBold)
			{
				WriteEmpty(writer, "b", null);
			}
			if (font.IsItalic)
			{
				WriteEmpty(writer, "i", null);
			}
			if (font.IsStrikeout)
			{
				WriteEmpty(writer, "strike", null);
			}
			if (font.Underline != FontUnderlineType.None)
			{
				FontUnderlineType underline = font.Underline;
				WriteEmpty(writer, "u", underline == FontUnderlineType.Double ? "double" : (underline == FontUnderlineType.Accounting ? "singleAccounting" : (underline == FontUnderlineType.DoubleAccounting ? "doubleAccounting" : null)));
			}
			if (font.IsSuperscript || font.IsSubscript)
			{
				WriteEmpty(writer, "vertAlign", font.IsSuperscript ? "superscript" : "subscript");
			}
			WriteEmpty(writer, "sz", font.DoubleSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Color color = font.Color;
			if (!color.IsEmpty)
			{
				writer.StartElement("color");
				writer.WriteAttributeString("rgb", color.ToArgb().ToString("X8"));
				writer.EndElementAuto();
			}
			if (font.Name != null)
			{
				WriteEmpty(writer, nameElement, font.Name);
			}
		}

		private static void WriteEmpty(XmlWriter writer, string name, string value)
		{
			writer.StartElement(name);
			if (value != null)
			{
				writer.WriteAttributeString("val", value);
			}
			writer.EndElementAuto();
		}
	}
}
