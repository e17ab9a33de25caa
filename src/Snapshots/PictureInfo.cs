/*
 * Carries one picture's bytes, its image format, and whether it sits in a cell.
 */
using System;
using System.Drawing.Imaging;

namespace Snapshots
{
	internal class PictureInfo
	{
		internal byte[] Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}

		internal ImageFormat Type
		{
			get
			{
				return this.imageFormat;
			}
			set
			{
				this.imageFormat = value;
			}
		}

		private byte[] data;

		internal bool IsInCell;

		private ImageFormat imageFormat;
	}
}
