using System.Collections;

namespace Shapes
{
	/// <summary>
	/// The paths (PathInfo) of a shape's custom geometry.
	/// </summary>
	internal class PathCollectionInfo
	{
		private ArrayList paths;

		internal ArrayList GetPaths()
		{
			return this.paths;
		}

		internal void SetPaths(ArrayList value)
		{
			this.paths = value;
		}
	}
}
