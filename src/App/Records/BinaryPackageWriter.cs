using System.Collections;
using System.Collections.Generic;
using System.IO;
using App.Formatting.Tokens;
using Aspose.Cells;
using BiffRecords;
using Markup;
using PivotTableWriting;

namespace App.Records
{
	/// <summary>
	/// Writes a workbook as a binary (BIFF12) package: content types, relationships, the workbook
	/// part with its sheet list and externals, the styles part, one part per sheet
	/// (WorksheetRecordWriter) with its comments part, the cache definition of each pivot table
	/// (PivotTableWriter) and one part per linked workbook (WorkbookWriter) with the relationship
	/// to its file.
	/// </summary>
	internal class BinaryPackageWriter
	{
		private const string BinaryContentType = "application/vnd.ms-excel.";

		private Workbook workbook;

		private Stream stream;

		private PackageWriteContext package;

		private PivotSerializer serializer = new PivotSerializer();

		/// <summary>
		/// Part name, then content type, for each part but the workbook.
		/// </summary>
		private ArrayList overrides = new ArrayList();

		/// <summary>
		/// Type, then target, for each relationship of the workbook part.
		/// </summary>
		private ArrayList relationships = new ArrayList();

		/// <summary>
		/// The id and relationship id of each pivot cache part written, in pairs.
		/// </summary>
		private ArrayList cacheIds = new ArrayList();

		internal BinaryPackageWriter(Workbook workbook, Stream stream)
		{
			this.workbook = workbook;
			this.stream = stream;
			this.package = new PackageWriteContext(workbook);
		}

		internal void Write()
		{
			CellWriting.WorksheetSaveFilter filter = new CellWriting.WorksheetSaveFilter(this.workbook, new XlsbSaveOptions(null));
			filter.BuildFlagMap();
			if (filter.Renumbers)
			{
				XlsxPackageWriter.ReloadCells(this.workbook);
			}
			WorksheetCollection sheets = this.workbook.Worksheets;
			// The comments parts come before the styles part, which lists the fonts of their runs.
			MemoryStream[] commentParts = new MemoryStream[sheets.Count];
			for (int i = 0; i < sheets.Count; i++)
			{
				if (sheets[i].Comments.Count > 0)
				{
					commentParts[i] = BinaryPackageWriter.WriteComments(sheets[i].Comments, this.workbook);
				}
			}
			MemoryStream stylesPart = this.WriteStyles();
			// The archive is made in memory, so a stream that cannot seek takes it whole.
			MemoryStream buffer = new MemoryStream();
			BiffStream output = new BiffStream(buffer);
			int comments = 0;
			for (int i = 0; i < sheets.Count; i++)
			{
				string part = "worksheets/sheet" + (i + 1) + ".bin";
				new WorksheetRecordWriter(this.serializer, this.package).Write(new SheetPartInfo(sheets[i]), "xl/" + part, output);
				this.AddPart(part, "worksheet", "worksheet");
				if (commentParts[i] != null)
				{
					comments++;
					string target = "comments" + comments + ".bin";
					PivotSerializer.WritePart("xl/" + target, commentParts[i], output);
					this.overrides.Add("/xl/" + target);
					this.overrides.Add(BinaryContentType + "comments");
					BinaryPackageWriter.WritePart(output, "xl/worksheets/_rels/sheet" + (i + 1) + ".bin.rels", delegate(XmlWriter writer)
					{
						XlsxPackageWriter.WriteRelationships(writer, new string[] { "comments", "../" + target }, false);
					});
				}
			}
			int caches = 0;
			for (int i = 0; i < sheets.Count; i++)
			{
				Aspose.Cells.Pivot.PivotTableCollection tables = sheets[i].PivotTables;
				for (int j = 0; j < tables.Count; j++)
				{
					caches++;
					string part = "pivotCache/pivotCacheDefinition" + caches + ".bin";
					RangeModels.PivotTableData cache = tables[j].BuildCacheData();
					// No records part is written, so the cache does not say its records are saved.
					cache.flags &= 0xFFFE;
					new PivotTableWriter(this.serializer, cache).Write("xl/" + part, output);
					this.AddPart(part, "pivotCacheDefinition", "pivotCacheDefinition");
					this.cacheIds.Add(StringIdResolver.IntToString(caches));
					this.cacheIds.Add("rId" + (this.relationships.Count / 2));
				}
			}
			PivotSerializer.WritePart("xl/styles.bin", stylesPart, output);
			this.AddPart("styles.bin", "styles", "styles");
			ArrayList externalIds = new ArrayList();
			List<SheetData> links = sheets.GetExternalLinks();
			int count = 0;
			for (int i = 0; i < links.Count; i++)
			{
				if (links[i].Type != LinkEntryType.Item0)
				{
					externalIds.Add(null);
					continue;
				}
				count++;
				string part = "externalLinks/externalLink" + count + ".bin";
				new WorkbookWriter(this.serializer, links[i]).Write("xl/" + part, output);
				// The link part names its file by the relationship rId1, as SupBookRecord writes.
				string file = links[i].GetFileName();
				BinaryPackageWriter.WritePart(output, "xl/externalLinks/_rels/externalLink" + count + ".bin.rels", delegate(XmlWriter writer)
				{
					XlsxPackageWriter.WriteRelationships(writer, new string[] { "externalLinkPath", file }, true);
				});
				this.AddPart(part, "externalLink", "externalLink");
				externalIds.Add("rId" + (this.relationships.Count / 2));
			}
			BinaryPackageWriter.WritePart(output, "xl/workbook.bin", this.WriteWorkbook(links, externalIds));
			BinaryPackageWriter.WritePart(output, "[Content_Types].xml", this.WriteContentTypes);
			BinaryPackageWriter.WritePart(output, "_rels/.rels", delegate(XmlWriter writer)
			{
				XlsxPackageWriter.WriteRelationships(writer, new string[] { "officeDocument", "xl/workbook.bin" }, false);
			});
			BinaryPackageWriter.WritePart(output, "xl/_rels/workbook.bin.rels", delegate(XmlWriter writer)
			{
				XlsxPackageWriter.WriteRelationships(writer, (string[])this.relationships.ToArray(typeof(string)), false);
			});
			output.Close();
			buffer.WriteTo(this.stream);
		}

		private void AddPart(string part, string relationshipType, string contentType)
		{
			this.relationships.Add(relationshipType);
			this.relationships.Add(part);
			this.overrides.Add("/xl/" + part);
			this.overrides.Add(BinaryContentType + contentType);
		}

		/// <summary>
		/// The workbook part: the file version (ExcelFunctionGroupCount), its properties, the sheets
		/// with their relationship ids, then the workbooks the formulas may refer to (this one, and
		/// the linked ones by their link part's relationship), the sheet references of the formulas'
		/// tokens, the calculation settings and the ids of the pivot cache parts.
		/// </summary>
		private MemoryStream WriteWorkbook(List<SheetData> links, ArrayList externalIds)
		{
			MemoryStream part = new MemoryStream();
			new BinaryRecord(131).WriteTo(part);
			new ExcelFunctionGroupCount().WriteTo(part);
			new WorkbookPropertiesRecord(this.workbook).WriteTo(part);
			new BinaryRecord(143).WriteTo(part);
			WorksheetCollection sheets = this.workbook.Worksheets;
			for (int i = 0; i < sheets.Count; i++)
			{
				BiffRecords.SheetInfo sheetRecord = new BiffRecords.SheetInfo();
				sheetRecord.SetSheetInfo(new LinkElement(i + 1, sheets[i]), i + 1);
				sheetRecord.WriteTo(part);
			}
			new BinaryRecord(144).WriteTo(part);
			if (sheets.GetSheetKeys().Length > 0 || externalIds.Count > 1)
			{
				new BinaryRecord(353).WriteTo(part);
				for (int i = 0; i < links.Count; i++)
				{
					if (externalIds[i] != null)
					{
						new SupBookSourceRecord((string)externalIds[i]).WriteTo(part);
					}
					else
					{
						new BinaryRecord(357).WriteTo(part);
					}
				}
				new WindowInfo(sheets).WriteTo(part);
				new BinaryRecord(354).WriteTo(part);
			}
			new WorkbookSettingsRecord(this.workbook.Settings).WriteTo(part);
			if (this.cacheIds.Count > 0)
			{
				new BinaryRecord(384).WriteTo(part);
				for (int i = 0; i < this.cacheIds.Count; i += 2)
				{
					new NameStringRecord((string)this.cacheIds[i], (string)this.cacheIds[i + 1]).WriteTo(part);
					new BinaryRecord(387).WriteTo(part);
				}
				new BinaryRecord(385).WriteTo(part);
			}
			new BinaryRecord(132).WriteTo(part);
			return part;
		}

		/// <summary>
		/// The styles part, laid out as the xlsx writer's (StylesPartWriter): number formats, fonts,
		/// fills, the border the format requires, one style format and one cell format per style
		/// of the workbook, which the sheets' records give as their format from styles[16] on, and
		/// the styles of the conditional formats' rules.
		/// </summary>
		private MemoryStream WriteStyles()
		{
			StylesPartWriter styles = new StylesPartWriter(this.package);
			for (int i = 16; i < styles.FormatIds.Length; i++)
			{
				this.package.cellFormats.cellFormatIndexes[i] = i;
			}
			MemoryStream part = new MemoryStream();
			new BinaryRecord(278).WriteTo(part);
			new BinaryRecord(615, styles.Formats.Count).WriteTo(part);
			for (int i = 0; i < styles.Formats.Count; i++)
			{
				new NumberFormatEntryRecord(164 + i, (string)styles.Formats[i]).WriteTo(part);
			}
			new BinaryRecord(616).WriteTo(part);
			ArrayList fonts = this.workbook.Worksheets.GetFonts();
			new BinaryRecord(611, fonts.Count).WriteTo(part);
			foreach (Font font in fonts)
			{
				new FontEntryRecord(font, this.workbook).WriteTo(part);
			}
			new BinaryRecord(612).WriteTo(part);
			new BinaryRecord(603, 2 + styles.Fills.Count).WriteTo(part);
			new FillEntryRecord(0, null, this.workbook).WriteTo(part);
			new FillEntryRecord(17, null, this.workbook).WriteTo(part);
			foreach (Style style in styles.Fills)
			{
				new FillEntryRecord(1, style, this.workbook).WriteTo(part);
			}
			new BinaryRecord(604).WriteTo(part);
			new BinaryRecord(613, 1).WriteTo(part);
			new BorderEntryRecord().WriteTo(part);
			new BinaryRecord(614).WriteTo(part);
			new BinaryRecord(626, 1).WriteTo(part);
			new CellFormatRecord(0xFFFF, 0, 0, 0, null).WriteTo(part);
			new BinaryRecord(627).WriteTo(part);
			new BinaryRecord(617, styles.FormatIds.Length).WriteTo(part);
			for (int i = 0; i < styles.FormatIds.Length; i++)
			{
				new CellFormatRecord(0, styles.FormatIds[i], styles.FontIds[i], styles.FillIds[i], this.workbook.GetStyles()[i]).WriteTo(part);
			}
			new BinaryRecord(618).WriteTo(part);
			new BinaryRecord(619, 1).WriteTo(part);
			new CellStyleRecord("Normal", 0, 0).WriteTo(part);
			new BinaryRecord(620).WriteTo(part);
			// The styles of the conditional formats' rules, in the order of their GetDxfId.
			ArrayList dxfs = new ArrayList();
			for (int i = 0; i < this.workbook.Worksheets.Count; i++)
			{
				Worksheet sheet = this.workbook.Worksheets[i];
				for (int j = 0; sheet.conditionalFormattings != null && j < sheet.ConditionalFormattings.Count; j++)
				{
					FormatConditionCollection conditions = sheet.ConditionalFormattings[j];
					for (int k = 0; k < conditions.Count; k++)
					{
						if (conditions[k].HasStyle)
						{
							dxfs.Add(conditions[k].Style);
						}
					}
				}
			}
			if (dxfs.Count > 0)
			{
				new BinaryRecord(505, dxfs.Count).WriteTo(part);
				foreach (Style style in dxfs)
				{
					StyleRecord dxf = new StyleRecord();
					dxf.SetStyle(style, false, this.workbook);
					dxf.WriteTo(part);
				}
				new BinaryRecord(506).WriteTo(part);
			}
			new BinaryRecord(279).WriteTo(part);
			return part;
		}

		/// <summary>
		/// A sheet's comments part: one author (the comments name none), then each comment's cell
		/// and text with its font runs.
		/// </summary>
		private static MemoryStream WriteComments(CommentCollection comments, Workbook workbook)
		{
			MemoryStream part = new MemoryStream();
			new BinaryRecord(628).WriteTo(part);
			new BinaryRecord(630).WriteTo(part);
			new FrameRecord("").WriteTo(part);
			new BinaryRecord(631).WriteTo(part);
			new BinaryRecord(633).WriteTo(part);
			for (int i = 0; i < comments.Count; i++)
			{
				new NoteRecord(0, comments[i]).WriteTo(part);
				if (comments[i].Note == null)
				{
					comments[i].Note = "";
				}
				DataLabExtFRTInfoFormatRecord text = new DataLabExtFRTInfoFormatRecord();
				text.SetDataLabExtFRTInfoFormat(comments[i].GetRichText(), workbook);
				text.WriteTo(part);
				new BinaryRecord(636).WriteTo(part);
			}
			new BinaryRecord(634).WriteTo(part);
			new BinaryRecord(629).WriteTo(part);
			return part;
		}

		private void WriteContentTypes(XmlWriter writer)
		{
			writer.WriteDeclaration(true);
			writer.StartElement("Types");
			writer.WriteAttributeString("xmlns", "http://schemas.openxmlformats.org/package/2006/content-types");
			XlsxPackageWriter.WriteContentType(writer, "Default", "Extension", "bin", BinaryContentType + "sheet.binary.macroEnabled.main");
			XlsxPackageWriter.WriteContentType(writer, "Default", "Extension", "rels", "application/vnd.openxmlformats-package.relationships+xml");
			XlsxPackageWriter.WriteContentType(writer, "Default", "Extension", "xml", "application/xml");
			for (int i = 0; i < this.overrides.Count; i += 2)
			{
				XlsxPackageWriter.WriteContentType(writer, "Override", "PartName", (string)this.overrides[i], (string)this.overrides[i + 1]);
			}
			writer.EndElementAuto();
		}

		private static void WritePart(BiffStream output, string name, XlsxPackageWriter.PartWriter write)
		{
			XlsxPackageWriter.WritePart(output.archive, name, write);
		}

		private static void WritePart(BiffStream output, string name, MemoryStream part)
		{
			PivotSerializer.WritePart(name, part, output);
		}
	}
}
