using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The inner margins between a shape's edge and its text, in points: 7.2 at the sides and 3.6
	/// above and below until set.
	/// </summary>
	[ComVisible(true)]
	public class MsoTextFrame
	{
		private double leftMarginPt = 7.2;

		private double rightMarginPt = 7.2;

		private double topMarginPt = 3.6;

		private double bottomMarginPt = 3.6;

		public double LeftMarginPt
		{
			get
			{
				return this.leftMarginPt;
			}
			set
			{
				this.leftMarginPt = value;
			}
		}

		public double RightMarginPt
		{
			get
			{
				return this.rightMarginPt;
			}
			set
			{
				this.rightMarginPt = value;
			}
		}

		public double TopMarginPt
		{
			get
			{
				return this.topMarginPt;
			}
			set
			{
				this.topMarginPt = value;
			}
		}

		public double BottomMarginPt
		{
			get
			{
				return this.bottomMarginPt;
			}
			set
			{
				this.bottomMarginPt = value;
			}
		}

		/// <summary>
		/// Whether the margins are left to the drawing: when set, the text stands at the shape's
		/// edge and the four margins are not applied.
		/// </summary>
		public bool IsAutoMargin
		{
			get
			{
				return this.isAutoMargin;
			}
			set
			{
				this.isAutoMargin = value;
			}
		}

		private bool isAutoMargin;

		/// <summary>
		/// Whether the shape takes its size from its text: a text box is then drawn as large as
		/// its measured text with the margins around it.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				this.autoSize = value;
			}
		}

		private bool autoSize;

		internal void Copy(MsoTextFrame source)
		{
			this.leftMarginPt = source.leftMarginPt;
			this.rightMarginPt = source.rightMarginPt;
			this.topMarginPt = source.topMarginPt;
			this.bottomMarginPt = source.bottomMarginPt;
			this.isAutoMargin = source.isAutoMargin;
			this.autoSize = source.autoSize;
		}
	}
}
