using System.Collections;

namespace App.Shapes
{
	/// <summary>
	/// The custom geometry of a shape: its paths (GeometryPath).
	/// </summary>
	internal class CustomGeometryData
	{
		internal ArrayList GetPaths()
		{
			return this.paths;
		}

		internal void SetPaths(ArrayList value)
		{
			this.paths = value;
		}

		private ArrayList paths = new ArrayList();
	}
}
