using System.Collections;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// The fields of one area of a pivot table, in order.
	/// </summary>
	public class PivotFieldCollection
	{
		internal ArrayList fields = new ArrayList();

		internal PivotFieldCollection()
		{
		}

		public int Count
		{
			get
			{
				return this.fields.Count;
			}
		}

		public PivotField this[int index]
		{
			get
			{
				return (PivotField)this.fields[index];
			}
		}
	}
}
