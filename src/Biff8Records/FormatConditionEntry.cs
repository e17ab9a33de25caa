using Aspose.Cells;

namespace Biff8Records
{
	/// <summary>
	/// One rule as the CF and CFEx records write it: the rule, where it stands, and its formatting.
	/// </summary>
	internal class FormatConditionEntry
	{
		internal FormatCondition rule;

		/// <summary>
		/// The rule's place among the CF records after its CONDFMT.
		/// </summary>
		internal int ruleIndex;

		/// <summary>
		/// The identifier of the rule's CONDFMT.
		/// </summary>
		internal int conditionalFormatId;

		/// <summary>
		/// The rule's formatting (DXFN); null writes none.
		/// </summary>
		internal DifferentialFormat differentialFormat;

		/// <summary>
		/// The formatting past what the DXFN holds (XFExtNoFRT), which CFEx then carries with the
		/// DXFN; null for none.
		/// </summary>
		internal byte[] formatExtension;

		/// <summary>
		/// Formula bytes (length, then tokens) to write as an expression rule in place of the
		/// rule's own formulas; null for its own.
		/// </summary>
		internal byte[] expressionFormula;

		internal FormatConditionEntry(FormatCondition condition, int index, int id, DifferentialFormat format)
		{
			rule = condition;
			ruleIndex = index;
			conditionalFormatId = id;
			differentialFormat = format;
		}

		/// <summary>
		/// The size of the formatting CFEx carries: the DXFN and the extension.
		/// </summary>
		internal int GetFormattingSize()
		{
			return differentialFormat.Length + formatExtension.Length;
		}
	}
}
