/*
 * Writes each record to a stream as a varint code, followed by a varint payload length and the
 * payload when ExtraBytes is set. Subclasses fill Code and ExtraBytes in their constructors.
 */
using System;
using System.IO;
namespace BiffRecords
{
	internal class BinaryRecord
	{
		protected byte[] ExtraBytes=null;
		protected int Code=0;
		protected BinaryRecord()
		{
		}

		internal BinaryRecord(int code)
		{
			this.Code=code;
		}

		internal BinaryRecord(int code,int value)
		{
			Code=code;
			ExtraBytes=BitConverter.GetBytes(value);
		}

		internal void WriteTo(Stream stream)
		{
			byte[] buffer=new byte[8];
			int i=0;
			i=WriteVarInt(buffer,0,Code);
			if(ExtraBytes!=null)
			{
				i=WriteVarInt(buffer,i,ExtraBytes.Length);
				stream.Write(buffer,0,i);
				stream.Write(ExtraBytes,0,ExtraBytes.Length);
			}
			else
			{
				// With no payload, one byte past the code is also written. The buffer is freshly
				// allocated, so that byte is 0, which is the same byte a varint size of 0 gives.
				stream.Write(buffer, 0, i + 1);

			}
		}

		internal static void WriteVarIntTo(int value, Stream stream)
		{
			byte[] buffer=new byte[5];
			int i=0;
			i=WriteVarInt(buffer,0,value);
			stream.Write(buffer, 0, i + 1);
		}

		/// <summary>
		/// Emits 7 bits per byte, lowest bits first, with 0x80 set on every byte but the last, and
		/// returns the offset just past them. For example, 300 gives 0xAC 0x02 and returns
		/// offset+2.
		/// </summary>
		private static int WriteVarInt(byte[] buffer,int offset,int value)
		{
			int low;
			do
			{
				low=value%0x80;
				int rest=value/0x80;
				if(rest<=0)
				{
					break;
				}
				low|=0x80;
				buffer[offset]=(byte)low;
				offset++;
				value=rest;
			}while(true);
			buffer[offset++]=(byte)low;
			return offset;
		}

		/// <summary>
		/// Fills an 8-byte block: byte 0 is the type tag, byte 1 is the index or theme value, bytes
		/// 2-3 hold the tint scaled by 32767 (tint -0.5 gives -16383), bytes 4-6 are red, green and
		/// blue, and byte 7 is 255.
		/// </summary>
		internal static void WriteColor(byte[] buffer, int offset, Aspose.Cells.InternalColor color, int autoIndex, Aspose.Cells.Workbook workbook)
		{
			switch(color.ColorType)
			{
				case Aspose.Cells.ColorType.Automatic:
				case Aspose.Cells.ColorType.AutomaticIndex:
					// Automatic colors set only byte 1 and leave the rest of the block untouched.
					buffer[offset + 1]=(byte)autoIndex;
					return;
				case Aspose.Cells.ColorType.RGB:
					buffer[offset]=(byte)4;
					break;
				case Aspose.Cells.ColorType.IndexedColor:
					buffer[offset]=(byte)3;
					buffer[offset + 1]=(byte)color.GetColorValue();
					break;
				case Aspose.Cells.ColorType.Theme:
					buffer[offset]=(byte)6;
					buffer[offset + 1]=(byte)color.GetColorValue();
					break;
			}
			Array.Copy(BitConverter.GetBytes((short)(color.Tint * 32767.0)), 0, buffer, offset + 2, 2);
			int rgb=color.GetRgbValue(workbook);
			buffer[offset + 4]=(byte)((rgb & 0xff0000)>>16);
			buffer[offset + 5]=(byte)((rgb & 0xff00)>>8);
			buffer[offset + 6]=(byte)((rgb & 0xff)>>0);
			buffer[offset + 7]=(byte)255;
		}
	}
}
