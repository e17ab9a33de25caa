using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// The custom views of a worksheet (CustomView).
	/// </summary>
	internal class CustomViewCollection : ArrayList
	{
	}
}
