/*
 * Sorts hyperlink entries for a non-generic IComparer by comparing the integers
 * StringIdResolver.TrailingNumber derives from each entry's Reference.
 */
using System.Collections;
namespace App.Records
{
	/// <summary>
	/// Orders entries by the integer TrailingNumber gives for Reference.
	/// </summary>
	internal class HyperlinkComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			HyperlinkEntry first = (HyperlinkEntry)x;
			HyperlinkEntry second = (HyperlinkEntry)y;
			int num = StringIdResolver.TrailingNumber(first.Reference);
			int num2 = StringIdResolver.TrailingNumber(second.Reference);
			int result;
			// Compares by value rather than by subtraction, so numbers 2 and 10 give -1 and equal
			// numbers give 0.
			if (num > num2)
			{
				result = 1;
			}
			else
			{
				if (num2 > num)
				{
					result = -1;
				}
				else
				{
					result = 0;
				}
			}
			return result;
		}
	}
}
