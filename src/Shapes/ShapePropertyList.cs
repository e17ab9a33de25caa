using System.Collections;

namespace Shapes
{
	/// <summary>
	/// The adjust values (AdjustValue) stored on a legacy drawing shape, in ascending id order.
	/// </summary>
	internal class ShapePropertyList
	{
		internal ArrayList Values = new ArrayList();
	}
}
