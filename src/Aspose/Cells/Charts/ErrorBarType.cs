using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How an error bar's length is worked out.
	/// </summary>
	[ComVisible(true)]
	public enum ErrorBarType
	{
		Custom,
		Percent,
		StDev,
		StError
	}
}
