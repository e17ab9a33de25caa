using Aspose.Cells.Pivot;

namespace RangeModels
{
	/// <summary>
	/// What a pivot table keeps of one of its fields: the field, a caption and the subtotals shown.
	/// </summary>
	internal class PivotFieldData
	{
		internal PivotField pivotField_0;

		/// <summary>
		/// The caption; null to show the field name.
		/// </summary>
		internal string string_0;

		/// <summary>
		/// The subtotal functions, one bit each; 1 is the default (automatic) subtotal.
		/// </summary>
		internal ushort ushort_0 = 1;

		internal PivotFieldData(PivotField field)
		{
			this.pivotField_0 = field;
		}

		/// <summary>
		/// The number of subtotals shown.
		/// </summary>
		internal short GetSubtotalCount()
		{
			short count = 0;
			for (int bits = this.ushort_0; bits != 0; bits >>= 1)
			{
				count += (short)(bits & 1);
			}
			return count;
		}
	}
}
