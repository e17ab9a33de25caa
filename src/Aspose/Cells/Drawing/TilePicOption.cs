using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How a tiled picture fill is laid: its offset in points, its scale (1 is full size), where
	/// the tiles are aligned and how they are mirrored.
	/// </summary>
	[ComVisible(true)]
	public class TilePicOption
	{
		private double offsetX;

		private double offsetY;

		private double scaleX = 1.0;

		private double scaleY = 1.0;

		private RectangleAlignmentType alignmentType = RectangleAlignmentType.TopLeft;

		private MirrorType mirrorType = MirrorType.None;

		public double OffsetX
		{
			get
			{
				return this.offsetX;
			}
			set
			{
				this.offsetX = value;
			}
		}

		public double OffsetY
		{
			get
			{
				return this.offsetY;
			}
			set
			{
				this.offsetY = value;
			}
		}

		public double ScaleX
		{
			get
			{
				return this.scaleX;
			}
			set
			{
				this.scaleX = value;
			}
		}

		public double ScaleY
		{
			get
			{
				return this.scaleY;
			}
			set
			{
				this.scaleY = value;
			}
		}

		public RectangleAlignmentType AlignmentType
		{
			get
			{
				return this.alignmentType;
			}
			set
			{
				this.alignmentType = value;
			}
		}

		public MirrorType MirrorType
		{
			get
			{
				return this.mirrorType;
			}
			set
			{
				this.mirrorType = value;
			}
		}
	}
}
