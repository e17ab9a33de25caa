/*
 * Plain holder tying a worksheet to its name, code name, range text and tab name.
 */
using Aspose.Cells;

namespace App.Records {
	internal class SheetInfo {
		internal string sheetName;

		internal string sheetCodeName;

		internal Worksheet sheet;

		internal string rangeText;

		internal string tabName;
	}
}
