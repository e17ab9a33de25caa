using System.Collections;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// The fields of one area of a pivot table, in order.
	/// </summary>
	public class PivotFieldCollection
	{
		internal ArrayList arrayList_0 = new ArrayList();

		internal PivotFieldCollection()
		{
		}

		public int Count
		{
			get
			{
				return this.arrayList_0.Count;
			}
		}

		public PivotField this[int index]
		{
			get
			{
				return (PivotField)this.arrayList_0[index];
			}
		}
	}
}
