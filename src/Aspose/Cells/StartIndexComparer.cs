using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// Orders FontSetting runs by the character they start at.
	/// </summary>
	internal class StartIndexComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((FontSetting)x).StartIndex.CompareTo(((FontSetting)y).StartIndex);
		}
	}
}
