using System.Drawing;
using App.Nodes;

namespace ArabicShaping
{
	/// <summary>
	/// A piece of text measured for a page (float_0 its height, float_1 its width, in points);
	/// Render adds its nodes to elements at the given location.
	/// </summary>
	internal abstract class TextElementBase
	{
		internal float float_0;

		internal float float_1;

		public abstract void Render(ref ElementList elements, PointF location);
	}
}
