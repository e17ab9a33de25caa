using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How the length of an error bar is found.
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
