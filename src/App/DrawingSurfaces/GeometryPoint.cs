namespace App.DrawingSurfaces
{
	/// <summary>
	/// A point of a geometry definition; each coordinate is a literal, a guide or an adjust value
	/// in the encoding GeometryPresetShape.GetValue reads.
	/// </summary>
	internal class GeometryPoint
	{
		public GeometryPoint(long x, long y)
		{
			this.X = x;
			this.Y = y;
		}

		public long X;

		public long Y;
	}
}
