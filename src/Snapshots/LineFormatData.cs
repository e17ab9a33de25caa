using System.Drawing;

namespace Snapshots
{
	/// <summary>
	/// The DrawingML outline of a shape drawn from its own geometry, as the exporter hands it to
	/// the render model's LineInfo: cap, colour, weight, whether its shadow shows, the shadow's
	/// transparency, offsets and blur, and the other values it carries over one for one. Nothing
	/// in the build reads them from a file yet, so each keeps its default.
	/// </summary>
	internal class LineFormatData
	{
		internal Color ForeColor = Color.Black;

		internal double WeightPt = 0.75;

		internal LineCapSource GetLineCap()
		{
			return this.cap;
		}

		internal double method_2()
		{
			return this.values[0];
		}

		/// <summary>
		/// Transparency of the shadow, 0 to 1.
		/// </summary>
		internal double GetShadowTransparency()
		{
			return this.values[1];
		}

		/// <summary>
		/// Horizontal shadow offset.
		/// </summary>
		internal double GetShadowOffsetX()
		{
			return this.values[2];
		}

		/// <summary>
		/// Vertical shadow offset.
		/// </summary>
		internal double GetShadowOffsetY()
		{
			return this.values[3];
		}

		internal double method_6()
		{
			return this.values[4];
		}

		internal double method_7()
		{
			return this.values[5];
		}

		internal double method_8()
		{
			return this.values[6];
		}

		internal double method_9()
		{
			return this.values[7];
		}

		internal double method_10()
		{
			return this.values[8];
		}

		internal double method_11()
		{
			return this.values[9];
		}

		internal double method_12()
		{
			return this.values[10];
		}

		internal double method_13()
		{
			return this.values[11];
		}

		/// <summary>
		/// Shadow blur.
		/// </summary>
		internal double GetShadowBlur()
		{
			return this.values[12];
		}

		internal double method_15()
		{
			return this.values[13];
		}

		/// <summary>
		/// Whether the shadow shows.
		/// </summary>
		internal bool IsShadowVisible()
		{
			return this.shadowVisible;
		}

		internal bool method_17()
		{
			return this.flag;
		}

		private LineCapSource cap;

		private double[] values = new double[14];

		private bool shadowVisible;

		private bool flag;
	}
}
