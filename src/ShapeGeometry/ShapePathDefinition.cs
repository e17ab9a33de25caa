using System.Drawing;

namespace ShapeGeometry
{
	/// <summary>
	/// The geometry of a legacy drawing shape: vertices and segment commands on a coordinate grid,
	/// the formula records (guides) that compute the moving coordinates from the adjust values,
	/// text rectangles and connection points. A vertex or rectangle value 0x80000000 + n stands for
	/// the result of guide n.
	/// </summary>
	internal class ShapePathDefinition
	{
		internal Point[] Vertices;

		internal ushort[] Segments;

		internal ShapeRectangle[] TextRectangles;

		internal int CoordWidth;

		internal int CoordHeight;

		/// <summary>
		/// Stretch references (int.MinValue when unset): when the box is wider (taller) than the
		/// grid's proportions, coordinates past XRef (YRef) move by the spare length instead of
		/// being stretched.
		/// </summary>
		internal int XRef;

		internal int YRef;

		internal Point[] ConnectionPoints;

		internal ConnectionKind[] ConnectionKinds;

		private ShapeGuide[] guides;

		private int[] adjustValues;

		private double[] results;

		/// <summary>
		/// 0 not computed, 1 being computed, 2 done. A guide met again while it is being computed
		/// gives 0, so a circular table cannot loop.
		/// </summary>
		private byte[] states;

		internal ShapePathDefinition(Point[] vertices, ushort[] segments, ShapeGuide[] guides, int[] adjustValues, ShapeRectangle[] textRectangles, int coordWidth, int coordHeight, int xRef, int yRef, Point[] connectionPoints) : this(vertices, segments, guides, adjustValues, textRectangles, coordWidth, coordHeight, xRef, yRef, connectionPoints, null)
		{
		}

		internal ShapePathDefinition(Point[] vertices, ushort[] segments, ShapeGuide[] guides, int[] adjustValues, ShapeRectangle[] textRectangles, int coordWidth, int coordHeight, int xRef, int yRef, Point[] connectionPoints, ConnectionKind[] connectionKinds)
		{
			this.Vertices = vertices;
			this.Segments = segments;
			this.guides = guides ?? new ShapeGuide[0];
			this.adjustValues = adjustValues ?? new int[0];
			this.TextRectangles = textRectangles;
			this.CoordWidth = coordWidth;
			this.CoordHeight = coordHeight;
			this.XRef = xRef;
			this.YRef = yRef;
			this.ConnectionPoints = connectionPoints;
			this.ConnectionKinds = connectionKinds;
			this.results = new double[this.guides.Length];
			this.states = new byte[this.guides.Length];
		}

		/// <summary>
		/// The result of guide index; out of range gives 0.
		/// </summary>
		internal double GetGuide(int index)
		{
			if (index < 0 || index >= this.guides.Length)
			{
				return 0.0;
			}
			switch (this.states[index])
			{
			case 2:
				return this.results[index];
			case 1:
				return 0.0;
			}
			this.states[index] = 1;
			this.results[index] = this.guides[index].Evaluate(this);
			this.states[index] = 2;
			return this.results[index];
		}

		/// <summary>
		/// Resolves a marked formula parameter: 327-336 adjust values (0 when not given), 0x400 + n
		/// guide n, 320-323 the grid's left, top, right and bottom. Any other number stands for
		/// itself.
		/// </summary>
		internal double ResolveReference(int value)
		{
			if (value >= 327 && value <= 336)
			{
				int index = value - 327;
				return index < this.adjustValues.Length ? this.adjustValues[index] : 0.0;
			}
			if (value >= 0x400 && value < 0x400 + this.guides.Length)
			{
				return this.GetGuide(value - 0x400);
			}
			switch (value)
			{
			case 320:
			case 321:
				return 0.0;
			case 322:
				return this.CoordWidth;
			case 323:
				return this.CoordHeight;
			}
			return value;
		}

		/// <summary>
		/// A vertex or rectangle value: 0x80000000 + n is guide n, anything else a grid coordinate.
		/// </summary>
		internal double ResolveCoordinate(int value)
		{
			uint bits = unchecked((uint)value);
			if (bits >= 0x80000000u && bits < 0x80010000u)
			{
				return this.GetGuide((int)(bits - 0x80000000u));
			}
			return value;
		}
	}
}
