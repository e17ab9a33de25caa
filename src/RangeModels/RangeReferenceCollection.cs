using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// The range references (RangeReference) of a source block.
	/// </summary>
	internal class RangeReferenceCollection : CollectionBase
	{
		internal RangeReference this[int index]
		{
			get
			{
				return (RangeReference)this.InnerList[index];
			}
		}
	}
}
