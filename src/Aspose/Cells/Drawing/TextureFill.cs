using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A picture fill: the image's bytes, and either how it is tiled or how it is stretched.
	/// </summary>
	[ComVisible(true)]
	public class TextureFill
	{
		private byte[] imageData;

		private bool isTiling;

		private TilePicOption tilePicOption = new TilePicOption();

		private PicFormatOption picFormatOption = new PicFormatOption();

		public byte[] ImageData
		{
			get
			{
				return this.imageData;
			}
			set
			{
				this.imageData = value;
			}
		}

		public bool IsTiling
		{
			get
			{
				return this.isTiling;
			}
			set
			{
				this.isTiling = value;
			}
		}

		/// <summary>
		/// Whether the picture is tiled rather than stretched.
		/// </summary>
		internal bool GetTiling()
		{
			return this.isTiling;
		}

		public TilePicOption TilePicOption
		{
			get
			{
				return this.tilePicOption;
			}
		}

		public PicFormatOption PicFormatOption
		{
			get
			{
				return this.picFormatOption;
			}
		}
	}
}
