using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The unit a value axis divides its values by for display.
	/// </summary>
	[ComVisible(true)]
	public enum DisplayUnitType
	{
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
