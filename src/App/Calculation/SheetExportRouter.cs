/*
 * Chooses between a classic and a modern exporter by asking the workbook whether it uses modern
 * encoding, and forwards queries to the chosen one. Both exporters are built once from the same
 * worksheets and reused, so ExportCells sets the range again before every export.
 */
namespace App.Calculation
{
	using System;
	using Aspose.Cells;
	using App.Formatting.Tokens;
	using App.Records;
	using App.Formulas;

	internal class SheetExportRouter
	{
		private Workbook workbook;

		private ClassicExporter classicExporter;

		private ModernExporter modernExporter;

		internal SheetExportRouter(WorksheetCollection worksheets)
		{
			workbook = worksheets.Workbook;
			classicExporter = new ClassicExporter(worksheets);
			modernExporter = new ModernExporter(worksheets);
		}

		internal bool ShouldUseModernExporter()
		{
			if (workbook.UsesModernEncoding())
			{
				return modernExporter.IsActive();
			}
			return classicExporter.IsActive();
		}

		/// <summary>
		/// Packs the two booleans into bits: first sets 1, second sets 2, so (true, true) gives 3.
		/// </summary>
		internal static int BuildFlags(bool first, bool second)
		{
			int num = 0x0;
			if (first)
			{
				num |= 0x1;
			}
			if (second)
			{
				num |= 0x2;
			}
			return num;
		}

		internal byte[] ExportCells(FormulaNode node, WorksheetCollection worksheets, int firstRow, int firstColumn, int lastRow, int lastColumn, ArgumentKind argumentKind, ExportFormat exportFormat, bool flag)
		{
			if (workbook.UsesModernEncoding())
			{
				ModernExporter modern = modernExporter;
				modern.SetRange(firstRow, firstColumn, lastRow, lastColumn);
				return modern.Export(node, argumentKind, exportFormat, flag);
			}
			ClassicExporter classic = classicExporter;
			classic.SetRange(firstRow, firstColumn, lastRow, lastColumn);
			return classic.Export(node, argumentKind, exportFormat, flag);
		}

		internal byte[] BuildRecord(byte kind, int index, int value)
		{
			if (workbook.UsesModernEncoding())
			{
				// Modern layout: 15 bytes, kind at offset 4, all four index bytes at 5, only two
				// value bytes at 9; other bytes stay zero.
				byte[] array = new byte[0xF];
				array[0x0] = 0x7;
				array[0x4] = kind;
				Array.Copy(BitConverter.GetBytes(index), 0x0, array, 0x5, 0x4);
				Array.Copy(BitConverter.GetBytes(value), 0x0, array, 0x9, 0x2);
				return array;
			}
			// Classic layout: 7 bytes, two index bytes at offset 3, value cut to one byte, so 300
			// becomes 44.
			byte[] array2 = new byte[0x7];
			array2[0x0] = 0x5;
			array2[0x2] = kind;
			Array.Copy(BitConverter.GetBytes(index), 0x0, array2, 0x3, 0x2);
			array2[0x5] = (byte)value;
			return array2;
		}
	}
}
