/*
 * Holds a segment kind and an ArrayList of items; GetItems returns the stored list itself, which
 * stays null until SetItems runs.
 */
using App.Shapes;
using System.Collections;
namespace Shapes
{
	internal class PathSegmentInfo
	{
		private PathSegmentKind kind;

		private ArrayList items;

		internal PathSegmentKind Type
		{
			get
			{
				return kind;
			}
			set
			{
				kind = value;
			}
		}

		internal ArrayList GetItems()
		{
			return items;
		}

		internal void SetItems(ArrayList newItems)
		{
			items = newItems;
		}
	}
}
