using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The geometry of a custom shape: its paths.
	/// </summary>
	[ComVisible(true)]
	public class CustomGeometry : Geometry
	{
		private ShapePathCollection paths = new ShapePathCollection();

		internal override bool IsCustom
		{
			get
			{
				return true;
			}
		}

		public ShapePathCollection Paths
		{
			get
			{
				return this.paths;
			}
		}
	}
}
