using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The shape of a 3-D bar or column.
	/// </summary>
	[ComVisible(true)]
	public enum Bar3DShapeType
	{
		Cylinder,
		ConeToPoint,
		ConeToMax,
		PyramidToPoint,
		PyramidToMax
	}
}
