using System.Drawing.Imaging;
using System.IO;

namespace Aspose.Cells
{
	/// <summary>
	/// A picture kept once in the workbook and shown by the drawing objects that refer to it
	/// (the preview of an OLE object, for one); it counts those references.
	/// </summary>
	internal class OleImageEntry
	{
		private byte[] imageData;

		private int references = 1;

		internal OleImageEntry(byte[] imageData)
		{
			this.imageData = imageData;
		}

		/// <summary>
		/// The picture's bytes; null once the last reference is released.
		/// </summary>
		internal byte[] ImageData
		{
			get
			{
				return this.imageData;
			}
		}

		/// <summary>
		/// The format the bytes are in, read from their signature; Bmp when it is not known.
		/// </summary>
		internal ImageFormat ImageFormat
		{
			get
			{
				byte[] data = this.imageData;
				if (data == null || data.Length < 4)
				{
					return ImageFormat.Bmp;
				}
				if (data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
				{
					return ImageFormat.Png;
				}
				if (data[0] == 0xFF && data[1] == 0xD8)
				{
					return ImageFormat.Jpeg;
				}
				if (data[0] == 0x47 && data[1] == 0x49 && data[2] == 0x46)
				{
					return ImageFormat.Gif;
				}
				if ((data[0] == 0x49 && data[1] == 0x49) || (data[0] == 0x4D && data[1] == 0x4D))
				{
					return ImageFormat.Tiff;
				}
				if (data[0] == 1 && data[1] == 0 && data[2] == 0 && data[3] == 0)
				{
					return ImageFormat.Emf;
				}
				if (data[0] == 0xD7 && data[1] == 0xCD && data[2] == 0xC6 && data[3] == 0x9A)
				{
					return ImageFormat.Wmf;
				}
				return ImageFormat.Bmp;
			}
		}

		/// <summary>
		/// One more drawing object shows the picture.
		/// </summary>
		internal void AddReference()
		{
			this.references++;
		}

		/// <summary>
		/// One drawing object no longer shows the picture; the bytes go with the last one.
		/// </summary>
		internal void Release()
		{
			this.references--;
			if (this.references <= 0)
			{
				this.imageData = null;
			}
		}
	}
}
