/*
 * Orders PositionedItem objects by ascending Position, returning -1, 1 or 0; other object types
 * make the casts throw.
 */
using System.Collections;
namespace Shapes
{
	internal class PositionComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			PositionedItem left = (PositionedItem)x;
			PositionedItem right = (PositionedItem)y;
			if (left.Position < right.Position)
			{
				return -1;
			}
			if (left.Position > right.Position)
			{
				return 1;
			}
			return 0;
		}
	}
}
