using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A one-colour fill and its transparency, from 0 (opaque) to 1 (clear).
	/// </summary>
	[ComVisible(true)]
	public class SolidFill
	{
		private Color color = Color.White;

		private double transparency;

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		public double Transparency
		{
			get
			{
				return this.transparency;
			}
			set
			{
				this.transparency = value;
			}
		}
	}
}
