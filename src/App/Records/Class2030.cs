using System.Collections;
using Color = System.Drawing.Color;
using Aspose.Cells;
using Markup;

namespace App.Records
{
	/// <summary>
	/// Writes the styles part: the workbook's fonts, the fills and border the format requires,
	/// and two cell formats: 0 the default, 1 the default with the short date format (14).
	/// </summary>
	internal class Class2030
	{
		internal const int DateXf = 1;

		private Class1984 package;

		internal Class1980 class1980_0 = new Class1980();

		internal Class2030(Class1984 package)
		{
			this.package = package;
			ArrayList fonts = package.workbook_0.Worksheets.GetFonts();
			for (int i = 0; i < fonts.Count; i++)
			{
				this.class1980_0.hashtable_0[i] = i;
			}
		}

		internal void Write(XmlWriter writer)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("styleSheet");
			writer.WriteAttributeString("xmlns", StringIdResolver.bool_0 ? StringIdResolver.string_0 : StringIdResolver.string_1);
			ArrayList fonts = this.package.workbook_0.Worksheets.GetFonts();
			writer.StartElement("fonts");
			writer.WriteAttributeString("count", StringIdResolver.smethod_75(fonts.Count));
			foreach (Font font in fonts)
			{
				writer.StartElement("font");
				Class2030.smethod_0(font, writer, "name");
				writer.EndElementAuto();
			}
			writer.EndElementAuto();
			writer.StartElement("fills");
			writer.WriteAttributeString("count", "2");
			foreach (string pattern in new string[] { "none", "gray125" })
			{
				writer.StartElement("fill");
				writer.StartElement("patternFill");
				writer.WriteAttributeString("patternType", pattern);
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
			WriteXf(writer, 0, false);
			writer.EndElementAuto();
			writer.StartElement("cellXfs");
			writer.WriteAttributeString("count", "2");
			WriteXf(writer, 0, true);
			WriteXf(writer, 14, true);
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

		private static void WriteXf(XmlWriter writer, int numberFormat, bool cellXf)
		{
			writer.StartElement("xf");
			writer.WriteAttributeString("numFmtId", StringIdResolver.smethod_75(numberFormat));
			writer.WriteAttributeString("fontId", "0");
			writer.WriteAttributeString("fillId", "0");
			writer.WriteAttributeString("borderId", "0");
			if (cellXf)
			{
				writer.WriteAttributeString("xfId", "0");
				if (numberFormat != 0)
				{
					writer.WriteAttributeString("applyNumberFormat", "1");
				}
			}
			writer.EndElementAuto();
		}

		/// <summary>
		/// Writes the font's settings as children of the element open; the font name goes in an
		/// element named nameElement ("name" in a styles part, "rFont" in a text run).
		/// </summary>
		internal static void smethod_0(Font font, XmlWriter writer, string nameElement)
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
