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

		internal double method_2()
		{
			return this.transparency;
		}

		internal void method_3(double value)
		{
			this.transparency = value;
		}

		internal double method_4()
		{
			return this.offsetX;
		}

		internal void method_5(double value)
		{
			this.offsetX = value;
		}

		internal double method_6()
		{
			return this.offsetY;
		}

		internal void method_7(double value)
		{
			this.offsetY = value;
		}

		internal double method_16()
		{
			return this.blur;
		}

		internal void method_17(double value)
		{
			this.blur = value;
		}

		internal bool method_19()
		{
			return this.visible;
		}

		internal void method_20(bool value)
		{
			this.visible = value;
		}

		private double transparency;

		private double offsetX;

		private double offsetY;

		private double blur;

		private bool visible;
	}
}
