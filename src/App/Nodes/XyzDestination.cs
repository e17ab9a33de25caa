/*
 * Holds a page index and a point and writes them as a PDF XYZ destination array, "[page /XYZ point
 * 0]", where the trailing 0 is the zoom; PdfWriter.AppendPoint formats the point.
 */
using System.Drawing;
using System.Text;

namespace App.Nodes
{
	internal class XyzDestination
	{
		private int pageIndex;

		private PointF position;

		internal XyzDestination(int pageIndex, PointF position)
		{
			this.pageIndex = pageIndex;
			this.position = position;
		}

		internal void WriteTo(PdfWriter writer)
		{
			StringBuilder stringBuilder = new StringBuilder(32);
			stringBuilder.Append('[');
			stringBuilder.Append(pageIndex);
			stringBuilder.Append(" /XYZ ");
			PdfWriter.AppendPoint(position, stringBuilder);
			stringBuilder.Append(" 0]");
			writer.Write(stringBuilder.ToString());
		}
	}
}
