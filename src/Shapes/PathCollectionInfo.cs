using System.Collections;

namespace Shapes
{
	/// <summary>
	/// The paths (PathInfo) of a shape's custom geometry.
	/// </summary>
	internal class PathCollectionInfo
	{
		private ArrayList paths;

		internal ArrayList method_0()
		{
			return this.paths;
		}

		internal void method_1(ArrayList value)
		{
			this.paths = value;
		}
	}
}
