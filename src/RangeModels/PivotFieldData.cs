using Aspose.Cells.Pivot;

namespace RangeModels
{
	/// <summary>
	/// What a pivot table keeps of one of its fields: the field, a caption and the subtotals shown.
	/// </summary>
	internal class PivotFieldData
	{
		internal PivotField field;

		/// <summary>
		/// The caption; null to show the field name.
		/// </summary>
		internal string caption;

		/// <summary>
		/// The subtotal functions, one bit each; 1 is the default (automatic) subtotal.
		/// </summary>
		internal ushort subtotals = 1;

		internal PivotFieldData(PivotField field)
		{
			this.field = field;
		}

		/// <summary>
		/// The number of subtotals shown.
		/// </summary>
		internal short GetSubtotalCount()
		{
			short count = 0;
			for (int bits = this.subtotals; bits != 0; bits >>= 1)
			{
				count += (short)(bits & 1);
			}
			return count;
		}
	}
}
