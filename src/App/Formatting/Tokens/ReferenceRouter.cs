/*
 * Sends reference checks and reference-string parsing to ModernReferenceHelper or
 * LegacyReferenceHelper, chosen on each call by sheets.Workbook.method_23(). No state is kept
 * between calls.
 */
namespace App.Formatting.Tokens
{
	using Aspose.Cells;
	using App.Formulas;

	internal class ReferenceRouter
	{
		internal static bool IsSupported(WorksheetCollection sheets, byte[] data, int offset)
		{
			if (sheets.Workbook.method_23())
			{
				return ModernReferenceHelper.smethod_0(data, offset);
			}
			return LegacyReferenceHelper.smethod_0(data, offset);
		}

		internal static byte[] ParseReference(WorksheetCollection sheets, int sheetIndex, string refString, bool externRef, bool validName, bool convertName, out bool isValid)
		{
			// isValid is assigned by whichever helper runs; this method only passes it through.
			if (sheets.Workbook.method_23())
			{
				return ModernReferenceHelper.smethod_2(sheets, sheetIndex, refString, externRef, validName, convertName, out isValid);
			}
			return LegacyReferenceHelper.smethod_2(sheets, sheetIndex, refString, externRef, validName, convertName, out isValid);
		}
	}
}
