using System;
using Aspose.Cells;

namespace Biff8Records
{
	/// <summary>
	/// The parts of a CFEx record that hang on the rule: its formatting, template and template
	/// parameters.
	/// </summary>
	internal class FormatConditionWriter
	{
		/// <summary>
		/// Writes the DXFN, then the extension, at offset; returns the offset past them.
		/// </summary>
		internal static int WriteFormatting(DifferentialFormat format, byte[] extension, byte[] data, int offset)
		{
			Array.Copy(format.Data, 0, data, offset, format.Length);
			offset += format.Length;
			Array.Copy(extension, 0, data, offset, extension.Length);
			return offset + extension.Length;
		}

		/// <summary>
		/// The template of a rule a CF record holds: 0 for a cell value comparison, 1 (formula)
		/// for the rest, which CF writes as expressions.
		/// </summary>
		internal static int GetTemplate(FormatCondition condition)
		{
			return (condition.Type == FormatConditionType.CellValue) ? 0 : 1;
		}

		/// <summary>
		/// The size of the template parameters (16), then the parameters, which are unused for
		/// the cell value and formula templates; returns the offset past them.
		/// </summary>
		internal static int WriteTemplateParameters(FormatCondition condition, byte[] data, int offset)
		{
			data[offset] = 16;
			return offset + 17;
		}
	}
}
