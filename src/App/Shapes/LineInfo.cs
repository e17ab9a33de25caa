using System.Drawing;

namespace App.Shapes
{
	/// <summary>
	/// The shadow a shape's outline casts: whether it shows, its colour and transparency (0 to 1),
	/// and its offsets.
	/// </summary>
	internal class LineInfo
	{
		internal Color ForeColor = Color.Black;

		internal double GetShadowTransparency()
		{
			return this.transparency;
		}

		internal void SetShadowTransparency(double value)
		{
			this.transparency = value;
		}

		internal double GetShadowOffsetX()
		{
			return this.offsetX;
		}

		internal void SetShadowOffsetX(double value)
		{
			this.offsetX = value;
		}

		internal double GetShadowOffsetY()
		{
			return this.offsetY;
		}

		internal void SetShadowOffsetY(double value)
		{
			this.offsetY = value;
		}

		internal double GetShadowBlur()
		{
			return this.blur;
		}

		internal void SetShadowBlur(double value)
		{
			this.blur = value;
		}

		internal bool IsShadowVisible()
		{
			return this.visible;
		}

		internal void SetShadowVisible(bool value)
		{
			this.visible = value;
		}

		/// <summary>
		/// The outline's weight in points.
		/// </summary>
		internal double WeightPt;

		internal void SetLineCap(LineCapKind value)
		{
			this.cap = value;
		}

		internal void method_1(double value)
		{
			this.values[0] = value;
		}

		internal void method_8(double value)
		{
			this.values[1] = value;
		}

		internal void method_9(double value)
		{
			this.values[2] = value;
		}

		internal void method_10(double value)
		{
			this.values[3] = value;
		}

		internal void method_11(double value)
		{
			this.values[4] = value;
		}

		internal void method_12(double value)
		{
			this.values[5] = value;
		}

		internal void method_13(double value)
		{
			this.values[6] = value;
		}

		internal void method_14(double value)
		{
			this.values[7] = value;
		}

		internal void method_15(double value)
		{
			this.values[8] = value;
		}

		internal void method_18(double value)
		{
			this.values[9] = value;
		}

		internal void method_21(bool value)
		{
			this.flag = value;
		}

		private LineCapKind cap;

		/// <summary>
		/// The values the exporter carries over from LineFormatData one for one.
		/// </summary>
		private double[] values = new double[10];

		private bool flag;

		private double transparency;

		private double offsetX;

		private double offsetY;

		private double blur;

		private bool visible;
	}
}
