using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// One group of a field's items: its name and the indexes of the items it holds.
	/// </summary>
	internal class PivotGroup
	{
		internal string name;

		internal ArrayList itemIndexes = new ArrayList();
	}
}
