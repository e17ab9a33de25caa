/*
 * Produces PNG bytes for one conditional-formatting icon. On first use, either the ImageData
 * getter or GetIconImageData opens an embedded zip of icon strips and creates a shared cache.
 * LoadIconStrip then decodes one strip image per icon set type and keeps it in that cache.
 * RenderIcon crops the requested icon from the strip into a new 16x16 bitmap. Icon set type None
 * yields null before any strip is read.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using App.Formatting.Tokens;
using App.Helpers;
using App.Records;
using Hashing;
namespace Aspose.Cells
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ConditionalFormattingIcon
	{
		private IconSetType iconSetType;
		private int index;
		private byte[] imageData;
		/// <summary>
		/// Maps an IconSetType to its decoded strip Image for all instances, and also serves as the
		/// lock object in LoadIconStrip.
		/// </summary>
		private static Hashtable imageCache;
		internal static ZipPackage IconArchive;
		public byte[] ImageData
		{
			get
			{
				if (IconArchive == null)
				{
					IconArchive = ZipPackage.Read(ResourceLoader.GetResourceStream("Aspose.Cells.StyleObject.ConditionStyle.IconImages.zip"));
					imageCache = new Hashtable();
				}
				if (iconSetType == IconSetType.None)
				{
					return null;
				}
				return imageData = RenderIcon(iconSetType, index);
			}
		}
		public IconSetType Type
		{
			get
			{
				return iconSetType;
			}
			set
			{
				iconSetType = value;
			}
		}
		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
		internal ConditionalFormattingIcon()
		{
		}
		internal ConditionalFormattingIcon(IconSetType type, int iconIndex)
		{
			iconSetType = type;
			index = iconIndex;
		}
		internal void Copy(ConditionalFormattingIcon source)
		{
			iconSetType = source.iconSetType;
			index = source.index;
		}
		public static byte[] GetIconImageData(IconSetType type, int index)
		{
			if (IconArchive == null)
			{
				IconArchive = ZipPackage.Read(ResourceLoader.GetResourceStream("Aspose.Cells.StyleObject.ConditionStyle.IconImages.zip"));
				imageCache = new Hashtable();
			}
			if (type == IconSetType.None)
			{
				return null;
			}
			return RenderIcon(type, index);
		}
		private static Image LoadIconStrip(IconSetType type)
		{
			// The cache is read before the lock is taken; if the entry is still null, the strip is
			// decoded under the lock and stored.
			Image image = (Image)imageCache[type];
			object obj;
			Monitor.Enter(obj = imageCache);
			try
			{
				if (image == null)
				{
					IconArchiveEntry entry = IconArchive.GetEntry(EnumNameHelper.ToString(type) + ".png");
					BinaryReader binaryReader = new BinaryReader(IconArchive.OpenEntry(entry));
					byte[] buffer = new byte[(int)entry.Size];
					binaryReader.Read(buffer, 0, buffer.Length);
					binaryReader.Close();
					// The MemoryStream is left open because an Image created by Image.FromStream
					// reads from its stream during the image's lifetime.
					MemoryStream stream = new MemoryStream(buffer);
					image = Image.FromStream(stream);
					imageCache[type] = image;
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
			return image;
		}
		private static byte[] RenderIcon(IconSetType type, int iconIndex)
		{
			Image image = LoadIconStrip(type);
			Bitmap bitmap = new Bitmap(16, 16);
			Graphics graphics = Graphics.FromImage(bitmap);
			// Icons sit in a vertical strip 24 pixels apart, so for iconIndex 2 the 16x16 source
			// square starts at y = 48.
			graphics.DrawImage(image, new Rectangle(0, 0, 16, 16), new Rectangle(0, iconIndex * 24, 16, 16), GraphicsUnit.Pixel);
			graphics.Dispose();
			MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, ImageFormat.Png);
			return memoryStream.ToArray();
		}
	}
}
