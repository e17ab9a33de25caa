using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The icons of a custom icon set, one for each threshold, lowest first.
	/// </summary>
	[ComVisible(true)]
	public class ConditionalFormattingIconCollection : CollectionBase
	{
		internal ConditionalFormattingIconCollection()
		{
		}

		public ConditionalFormattingIcon this[int index]
		{
			get
			{
				return (ConditionalFormattingIcon)this.InnerList[index];
			}
		}

		/// <summary>
		/// Adds the icon of the given set at the given index; returns its place.
		/// </summary>
		public int Add(IconSetType type, int index)
		{
			return this.InnerList.Add(new ConditionalFormattingIcon(type, index));
		}
	}
}
