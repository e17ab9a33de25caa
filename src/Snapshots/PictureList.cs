/*
 * A list of picture descriptions that its indexer returns as PictureInfo. Each image entry becomes
 * a PictureInfo with its format and data, and a flag set from the entry's placement value. The
 * header and footer helpers add a collection's images only after a chain of lookups on the
 * worksheet collection is non-null and non-empty.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using Aspose.Cells;
using App.Drawing.Placement;

namespace Snapshots
{
	internal class PictureList : ArrayList
	{
		public PictureList()
		{
		}

		internal static PictureInfo GetPicture(OleImageEntry entry)
		{
			return new PictureInfo
			{
				Type = entry.ImageFormat,
				Data = entry.ImageData,
				IsInCell = (entry.method_11() == 4)
			};
		}

		internal void AddPictures(ImageCollection images)
		{
			foreach (OleImageEntry entry in images)
			{
				PictureInfo picture = PictureList.GetPicture(entry);
				base.Add(picture);
			}
		}

		/// <summary>
		/// Does nothing unless method_77(), its method_1() and a non-empty method_0() are all
		/// present. The images added come from method_76().method_0(), not method_77().
		/// </summary>
		internal void AddHeaderPictures(WorksheetCollection worksheets)
		{
			if (worksheets.method_77() != null)
			{
				if (worksheets.method_77().method_1() != null)
				{
					if (worksheets.method_77().method_0().Count != 0)
					{
						ImageCollection images = worksheets.method_76().method_0();
						this.AddPictures(images);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Same checks as the header case, on method_80(); the images added come from
		/// method_79().method_0().
		/// </summary>
		internal void AddFooterPictures(WorksheetCollection worksheets)
		{
			if (worksheets.method_80() != null)
			{
				if (worksheets.method_80().method_1() != null)
				{
					if (worksheets.method_80().method_0().Count != 0)
					{
						ImageCollection images = worksheets.method_79().method_0();
						this.AddPictures(images);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Items are cast on read, so anything that is not a PictureInfo, added through the base
		/// Add, throws InvalidCastException here.
		/// </summary>
		public PictureInfo this[int index]
		{
			get
			{
				return (PictureInfo)base[index];
			}
		}
	}
}
