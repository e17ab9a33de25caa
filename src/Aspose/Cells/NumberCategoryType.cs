using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Kinds of number format.
	/// </summary>
	[ComVisible(true)]
	public enum NumberCategoryType
	{
		General,
		Text,
		Number,
		Date,
		Time,
		Fraction
	}
}
