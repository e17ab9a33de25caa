using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The outline of a shape: whether it shows, its dash and compound style, weight in points,
	/// colour and transparency (0 opaque to 1 clear), and the arrowheads at its two ends.
	/// </summary>
	[ComVisible(true)]
	public class MsoLineFormat
	{
		private bool isVisible = true;

		private MsoLineDashStyle dashStyle = MsoLineDashStyle.Solid;

		private MsoLineStyle style = MsoLineStyle.Single;

		private double weight = 0.75;

		private double transparency;

		private Color foreColor = Color.Black;

		private MsoArrowheadStyle beginArrowheadStyle = MsoArrowheadStyle.None;

		private MsoArrowheadLength beginArrowheadLength = MsoArrowheadLength.Medium;

		private MsoArrowheadWidth beginArrowheadWidth = MsoArrowheadWidth.Medium;

		private MsoArrowheadStyle endArrowheadStyle = MsoArrowheadStyle.None;

		private MsoArrowheadLength endArrowheadLength = MsoArrowheadLength.Medium;

		private MsoArrowheadWidth endArrowheadWidth = MsoArrowheadWidth.Medium;

		public bool IsVisible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				this.isVisible = value;
			}
		}

		public MsoLineDashStyle DashStyle
		{
			get
			{
				return this.dashStyle;
			}
			set
			{
				this.dashStyle = value;
			}
		}

		public MsoLineStyle Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		/// <summary>
		/// The weight in points.
		/// </summary>
		public double Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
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

		public Color ForeColor
		{
			get
			{
				return this.foreColor;
			}
			set
			{
				this.foreColor = value;
			}
		}

		public MsoArrowheadStyle BeginArrowheadStyle
		{
			get
			{
				return this.beginArrowheadStyle;
			}
			set
			{
				this.beginArrowheadStyle = value;
			}
		}

		public MsoArrowheadLength BeginArrowheadLength
		{
			get
			{
				return this.beginArrowheadLength;
			}
			set
			{
				this.beginArrowheadLength = value;
			}
		}

		public MsoArrowheadWidth BeginArrowheadWidth
		{
			get
			{
				return this.beginArrowheadWidth;
			}
			set
			{
				this.beginArrowheadWidth = value;
			}
		}

		public MsoArrowheadStyle EndArrowheadStyle
		{
			get
			{
				return this.endArrowheadStyle;
			}
			set
			{
				this.endArrowheadStyle = value;
			}
		}

		public MsoArrowheadLength EndArrowheadLength
		{
			get
			{
				return this.endArrowheadLength;
			}
			set
			{
				this.endArrowheadLength = value;
			}
		}

		public MsoArrowheadWidth EndArrowheadWidth
		{
			get
			{
				return this.endArrowheadWidth;
			}
			set
			{
				this.endArrowheadWidth = value;
			}
		}

		internal void Copy(MsoLineFormat source)
		{
			this.isVisible = source.isVisible;
			this.dashStyle = source.dashStyle;
			this.style = source.style;
			this.weight = source.weight;
			this.transparency = source.transparency;
			this.foreColor = source.foreColor;
			this.beginArrowheadStyle = source.beginArrowheadStyle;
			this.beginArrowheadLength = source.beginArrowheadLength;
			this.beginArrowheadWidth = source.beginArrowheadWidth;
			this.endArrowheadStyle = source.endArrowheadStyle;
			this.endArrowheadLength = source.endArrowheadLength;
			this.endArrowheadWidth = source.endArrowheadWidth;
		}
	}
}
