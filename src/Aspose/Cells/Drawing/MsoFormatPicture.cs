namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How a picture is shown: the fractions cut from each side, and its brightness and contrast
	/// changes.
	/// </summary>
	public class MsoFormatPicture
	{
		public double TopCrop
		{
			get
			{
				return this.topCrop;
			}
			set
			{
				this.topCrop = value;
			}
		}

		public double BottomCrop
		{
			get
			{
				return this.bottomCrop;
			}
			set
			{
				this.bottomCrop = value;
			}
		}

		public double LeftCrop
		{
			get
			{
				return this.leftCrop;
			}
			set
			{
				this.leftCrop = value;
			}
		}

		public double RightCrop
		{
			get
			{
				return this.rightCrop;
			}
			set
			{
				this.rightCrop = value;
			}
		}

		public double Brightness
		{
			get
			{
				return this.brightness;
			}
			set
			{
				this.brightness = value;
			}
		}

		public double Contrast
		{
			get
			{
				return this.contrast;
			}
			set
			{
				this.contrast = value;
			}
		}

		private double topCrop;

		private double bottomCrop;

		private double leftCrop;

		private double rightCrop;

		private double brightness;

		private double contrast;
	}
}
