/*
 * Abstract base for sized items that add themselves to an element list at a given point.
 */
using System.Drawing;
using Aspose.Cells;
using App.Helpers;
using App.Nodes;

namespace ArabicShaping
{
	internal abstract class DrawingElement
	{
		[Enabled(true)]
		public abstract void Draw(ref ElementList elements, PointF location);

		public float Height;

		public float Width;
	}
}
