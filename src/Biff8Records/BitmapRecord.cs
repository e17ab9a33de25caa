/*
 * Decodes an image and stores its pixels as a 20-byte header followed by rows of three bytes per
 * pixel in blue, green, red order, written from the bottom row up. LoadBitmap must run before
 * WriteTo. It fills either recordData alone or, for large images, the header plus a list of
 * chunks. WriteTo chooses how to write by checking whether chunks is null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using BiffStreams;

namespace Biff8Records
{
	internal class BitmapRecord : RecordBase
	{
		private ArrayList chunks;

		internal BitmapRecord()
		{
			base.SetCode(233);
		}

		/// <summary>
		/// dataSize counts the bytes from offset 8 onward: the 12 header bytes at offsets 8–19 plus
		/// the pixel bytes. Width and height go in at 12 and 14.
		/// </summary>
		internal static byte[] BuildBitmapHeader(int dataSize, ushort width, ushort height)
		{
			byte[] array = new byte[20];
			array[0] = 9;
			array[2] = 1;
			Array.Copy(BitConverter.GetBytes(dataSize), 0, array, 4, 4);
			array[8] = 12;
			Array.Copy(BitConverter.GetBytes(width), 0, array, 12, 2);
			Array.Copy(BitConverter.GetBytes(height), 0, array, 14, 2);
			array[16] = 1;
			array[18] = 24;
			return array;
		}

		internal void LoadBitmap(byte[] imageData)
		{
			MemoryStream stream = new MemoryStream(imageData);
			Bitmap bitmap = new Bitmap(Image.FromStream(stream));
			ushort width = (ushort)bitmap.Width;
			ushort height = (ushort)bitmap.Height;
			// Each row is padded to a multiple of 4 bytes. For example, width 5 gives 15 bytes,
			// padding 1 and a row of 16 bytes, so height 2 gives a dataSize of 16*2+12 = 44.
			int rowSize = (int)(width * 3);
			int padding = rowSize % 4;
			if (padding != 0)
			{
				padding = 4 - padding;
				rowSize += padding;
			}
			int dataSize = rowSize * (int)height + 12;
			int maxChunk = 8212;
			int pos = 20;
			// In the single-record path the body is dataSize+8 bytes, that is, the 20 header bytes
			// plus the pixel bytes. A pixel whose ARGB value is 0 (transparent black) is written
			// as white.
			if (dataSize < maxChunk)
			{
				this.recordData = new byte[dataSize + 8];
				base.SetLength((short)this.recordData.Length);
				Array.Copy(BitmapRecord.BuildBitmapHeader(dataSize, width, height), 0, this.recordData, 0, 20);
				for (int i = (int)(height - 1); i >= 0; i--)
				{
					for (int j = 0; j < (int)width; j++)
					{
						Color pixel = bitmap.GetPixel(j, i);
						if (pixel.ToArgb() == 0)
						{
							pixel = Color.White;
						}
						this.recordData[pos++] = pixel.B;
						this.recordData[pos++] = pixel.G;
						this.recordData[pos++] = pixel.R;
					}
					if (padding != 0)
					{
						for (int k = 0; k < padding; k++)
						{
							this.recordData[pos++] = 0;
						}
					}
				}
				return;
			}
			// In the large path recordData holds only the header. The pixels go into chunks: the
			// first chunk has 8200 bytes, so header plus chunk make 8220, and each later chunk has
			// at most 8212 bytes, sized from the pixel bytes that remain.
			this.recordData = BitmapRecord.BuildBitmapHeader(dataSize, width, height);
			base.SetLength(20);
			this.chunks = new ArrayList();
			byte[] chunk = new byte[maxChunk - 12];
			dataSize -= 12;
			pos = 0;
			for (int i = (int)(height - 1); i >= 0; i--)
			{
				for (int j = 0; j < (int)width; j++)
				{
					Color pixel = bitmap.GetPixel(j, i);
					int argb = pixel.ToArgb();
					int alpha = argb >> 24 & 255;
					int red = argb >> 16 & 255;
					int green = argb >> 8 & 255;
					int blue = argb & 255;
					// Partly transparent pixels are blended toward white by the missing alpha. For
					// example, alpha 0 gives a blend of 1, so every channel becomes 255.
					if (alpha != 255)
					{
						double blend = (255 - alpha) / 255f;
						red += (int)((double)(255 - red) * blend);
						green += (int)((double)(255 - green) * blend);
						blue += (int)((double)(255 - blue) * blend);
					}
					chunk[pos++] = (byte)blue;
					if (pos == chunk.Length)
					{
						this.chunks.Add(chunk);
						dataSize -= chunk.Length;
						chunk = new byte[(dataSize > maxChunk) ? maxChunk : dataSize];
						pos = 0;
					}
					chunk[pos++] = (byte)green;
					if (pos == chunk.Length)
					{
						this.chunks.Add(chunk);
						dataSize -= chunk.Length;
						chunk = new byte[(dataSize > maxChunk) ? maxChunk : dataSize];
						pos = 0;
					}
					chunk[pos++] = (byte)red;
					if (pos == chunk.Length)
					{
						this.chunks.Add(chunk);
						dataSize -= chunk.Length;
						chunk = new byte[(dataSize > maxChunk) ? maxChunk : dataSize];
						pos = 0;
					}
				}
				if (padding != 0)
				{
					for (int k = 0; k < padding; k++)
					{
						chunk[pos++] = 0;
						if (pos == chunk.Length)
						{
							this.chunks.Add(chunk);
							dataSize -= chunk.Length;
							chunk = new byte[(dataSize > maxChunk) ? maxChunk : dataSize];
							pos = 0;
						}
					}
				}
			}
			this.chunks.Add(chunk);
		}

		internal override void WriteTo(RecordWriter writer)
		{
			writer.WriteInt16(this.GetCode());
			if (this.chunks == null)
			{
				writer.WriteInt16(this.Length);
				writer.WriteBytes(this.recordData);
				return;
			}
			// The first record's length is the 20 header bytes plus the first chunk. Each
			// remaining chunk is written as its own record with code 60 and that chunk's length.
			byte[] chunk = (byte[])this.chunks[0];
			writer.WriteInt16((short)((int)this.Length + chunk.Length));
			writer.WriteBytes(this.recordData);
			writer.WriteBytes(chunk);
			for (int i = 1; i < this.chunks.Count; i++)
			{
				writer.WriteInt16(60);
				chunk = (byte[])this.chunks[i];
				writer.WriteInt16((short)chunk.Length);
				writer.WriteBytes(chunk);
			}
		}
	}
}
