using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The scale a value axis divides its values by for display.
	/// </summary>
	[ComVisible(true)]
	public enum DisplayUnitType
	{
		None,
		Hundreds,
		Thousands,
		TenThousands,
		HundredThousands,
		Millions,
		TenMillions,
		HundredMillions,
		Billions,
		Trillions
	}
}
