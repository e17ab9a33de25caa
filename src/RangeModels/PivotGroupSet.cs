using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// The groups (PivotGroup) a field's items are gathered in, and the field they are made from.
	/// </summary>
	internal class PivotGroupSet
	{
		internal int int_0;

		internal ArrayList groups = new ArrayList();
	}
}
