using System.Collections;

namespace App.Shapes
{
	/// <summary>
	/// The adjust values of a shape's preset geometry, in the order the preset reads them.
	/// </summary>
	internal class GeometryValues
	{
		internal ArrayList Values = new ArrayList();
	}
}
