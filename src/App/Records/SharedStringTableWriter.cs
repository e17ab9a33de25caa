/*
 * Writes the shared string table as an sst element, with the table's entries first and then any
 * pending strings. The workbook, the pending strings and the styles writer all come from the
 * context given to the constructor. Write emits one si element per string. Plain entries go
 * through WritePlainText, rich entries go through WriteRichText, which splits them into runs with
 * their own fonts, and phonetic guides go through WritePhonetic. WriteText emits every t element.
 */
using System;
using System.Drawing;
using App.Formatting.Tokens;
using Aspose.Cells;
using Markup;
using System.Collections;
using App.Helpers;
namespace App.Records
{
	internal class SharedStringTableWriter
	{
		private Workbook workbook;

		private PackageWriteContext package;

		/// <summary>
		/// Its font map turns phonetic font indexes into fontId values; indexes missing from the
		/// map are written with no fontId.
		/// </summary>
		private StylesPartWriter stylesWriter;

		[Enabled(true)]
		internal void Write(XmlWriter writer)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("sst");
			// StringIdResolver.bool_0 decides which of its two strings becomes the default
			// namespace.
			if (StringIdResolver.bool_0)
			{
				writer.WriteAttributeString("xmlns", StringIdResolver.string_0);
			}
			else
			{
				writer.WriteAttributeString("xmlns", StringIdResolver.string_1);
			}
			SharedStringTable table = workbook.Worksheets.sharedStrings;
			PendingSharedStrings pending = package.pendingStrings;
			// The count attribute takes pending.stringCellCount instead of the table's total length
			// whenever pending entries exist.
			writer.WriteAttributeString("count", StringIdResolver.UIntToString((pending == null) ? table.TotalLength() : pending.stringCellCount));
			writer.WriteAttributeString("uniqueCount", StringIdResolver.IntToString((pending == null) ? table.Count() : (pending.tableCount + pending.strings.Count)));
			// When extra entries are pending, only the first tableCount table entries are written here
			// and the pending strings follow, so uniqueCount is tableCount plus the pending count.
			int num = (pending == null) ? table.Count() : pending.tableCount;
			// For example, with tableCount 10 and 3 pending strings, entries 0 to 9 are written
			// and then 3 more si elements, giving 13 in all.
			for (int i = 0; i < num; i++)
			{
				TextValue entry = table.entries[i];
				writer.StartElement("si");
				// A null slot still gets an si element holding the literal text "r", so the
				// entries after it keep the index positions that cells refer to.
				if (entry == null)
				{
					SharedStringTableWriter.WriteText(writer, "r");
				}
				else
				{
					if (entry.IsRichText)
					{
						SharedStringTableWriter.WriteRichText(writer, (RichTextString)entry, workbook);
					}
					else
					{
						SharedStringTableWriter.WritePlainText(writer, entry);
					}
					// Anchored entries are cast to PhoneticTextValue, and the phonetic data goes
					// after the text in the same si; a guide with no runs writes nothing, not even
					// phoneticPr.
					if (entry.IsAnchored())
					{
						PhoneticGuide phonetic = ((PhoneticTextValue)entry).GetPhoneticGuide();
						if (phonetic != null && phonetic.runs.Count > 0)
						{
							SharedStringTableWriter.WritePhonetic(writer, phonetic, stylesWriter);
						}
					}
				}
				writer.EndElementAuto();
			}
			if (pending != null)
			{
				// Pending strings are written as bare t elements, with no formatting or phonetics.
				foreach (string current in pending.strings)
				{
					writer.StartElement("si");
					SharedStringTableWriter.WriteText(writer, current);
					writer.EndElementAuto();
				}
			}
			writer.EndElementAuto();
			writer.WriteNewLineIfIndented();
			writer.Flush();
		}

		/// <summary>
		/// Writes one rPh per run, then a single phoneticPr element.
		/// </summary>
		internal static void WritePhonetic(XmlWriter writer, PhoneticGuide phonetic, StylesPartWriter styles)
		{
			for (int i = 0; i < phonetic.runs.Count; i++)
			{
				PhoneticRun run = phonetic.runs[i];
				writer.StartElement("rPh");
				writer.WriteNamespacedAttributeString("sb", null, StringIdResolver.IntToString(run.baseStart));
				// The end index is exclusive; a run starting at 3 with length 2 gives sb 3 and eb
				// 5.
				writer.WriteNamespacedAttributeString("eb", null, StringIdResolver.IntToString(run.baseStart + run.baseLength));
				SharedStringTableWriter.WriteText(writer, run.text);
				writer.EndElementAuto();
			}
			writer.StartElement("phoneticPr");
			// fontId appears only when the guide's int_0 is a key in fontMap.fontIds.
			if (styles.fontMap.fontIds.ContainsKey(phonetic.int_0))
			{
				int value = (int)styles.fontMap.fontIds[phonetic.int_0];
				writer.WriteNamespacedAttributeString("fontId", null, StringIdResolver.IntToString(value));
			}
			PhoneticAlignment alignment = phonetic.GetAlignment();
			// Hiragana writes no alignment attribute, and any value not listed in the switch falls
			// back to "left".
			if (alignment != PhoneticAlignment.Left)
			{
				string value2 = "left";
				switch (alignment)
				{
				case PhoneticAlignment.Center:
					value2 = "center";
					break;
				case PhoneticAlignment.Distributed:
					value2 = "distributed";
					break;
				case PhoneticAlignment.NoControl:
					value2 = "noControl";
					break;
				}
				writer.WriteNamespacedAttributeString("alignment", null, value2);
			}
			PhoneticCharacterType type = phonetic.GetCharacterType();
			// FullwidthKatakana writes no type attribute, and unlisted values fall back to
			// "fullwidthKatakana".
			if (type != PhoneticCharacterType.FullwidthKatakana)
			{
				string value3 = "fullwidthKatakana";
				switch (type)
				{
				case PhoneticCharacterType.HalfwidthKatakana:
					value3 = "halfwidthKatakana";
					break;
				case PhoneticCharacterType.Hiragana:
					value3 = "Hiragana";
					break;
				case PhoneticCharacterType.NoConversion:
					value3 = "noConversion";
					break;
				}
				writer.WriteNamespacedAttributeString("type", null, value3);
			}
			writer.EndElementAuto();
		}

		internal static void WritePlainText(XmlWriter writer, TextValue value)
		{
			string text = value.Text;
			// The text is cut to its first 32767 characters, so a 40000-character string keeps
			// only its first 32767.
			if (text.Length > 32767)
			{
				text = text.Substring(0, 32767);
			}
			SharedStringTableWriter.WriteText(writer, text);
		}

		[Enabled(true)]
		internal static void WriteText(XmlWriter writer, string text)
		{
			writer.StartElement("t");
			// Null or empty text gives an empty t element.
			if (text != null && text != "")
			{
				// When HasEdgeWhiteSpace returns true, xml:space="preserve" is added so readers
				// keep that whitespace.
				if (StringIdResolver.HasEdgeWhiteSpace(text))
				{
					writer.WriteNamespacedAttributeString("xml:space", null, "preserve");
				}
				writer.WriteString(text);
			}
			writer.EndElementAuto();
		}

		[Enabled(true)]
		internal static void WriteRichText(XmlWriter writer, RichTextString value, Workbook workbook)
		{
			// Rich text with no format runs is written as a single t, with no r elements.
			if (value.GetFormatRuns().Length == 0)
			{
				SharedStringTableWriter.WriteText(writer, value.Text);
				return;
			}
			ArrayList arrayList = TextRun.Split(value, null, workbook);
			for (int i = 0; i < arrayList.Count; i++)
			{
				TextRun run = (TextRun)arrayList[i];
				writer.StartElement("r");
				// A run with no font gets an r element holding only its t.
				if (run.Font != null)
				{
					writer.StartElement("rPr");
					StylesPartWriter.WriteFont(run.Font, writer, "rFont");
					writer.EndElementAuto();
				}
				SharedStringTableWriter.WriteText(writer, run.Text);
				writer.EndElementAuto();
			}
		}

		internal SharedStringTableWriter(PackageWriteContext package, StylesPartWriter stylesWriter)
		{
			// The workbook is taken from the context, so Write reads the same workbook that the
			// package is writing.
			workbook = package.workbook;
			this.package = package;
			this.stylesWriter = stylesWriter;
		}
	}
}
