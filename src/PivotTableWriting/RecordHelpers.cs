/*
 * Reads and writes little-endian payload fields inside byte arrays. Strings are a 4-byte (or
 * 2-byte) signed character count followed by UTF-16 text, where -1 means null and 0 means empty.
 * Cell areas are four ints, dates are eight bytes, and rich text combines a flag byte, a string
 * and 4-byte runs.
 */
using System;
using System.Collections;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Helpers;
namespace PivotTableWriting
{
	internal class RecordHelpers
	{
		/// <summary>
		/// Each run is a ushort start and a ushort font index. A run ends where the next run
		/// starts, and the last run, found when it reaches the array end, stretches to the text
		/// end. With "Hello World" and runs at 0 and 6, the calls are Characters(0,6) and then
		/// Characters(6,5). Indices at or above fontMap.Count keep their default font.
		/// </summary>
		internal static void ApplyRichTextRuns(WorksheetCollection worksheets, Hashtable fontMap, RichTextCell cell, byte[] data, int offset)
		{
			bool hasRuns = (data[offset] & 0x01) != 0;
			offset++;
			// ReadString moves offset past the text, so the run data is read right after it.
			cell.Text = ReadString(data, ref offset);
			if(hasRuns)
			{
				int runCount=BitConverter.ToInt32(data,offset);
				offset+=4;
				int fontIndex=0;
				int end=0;
				int start=0;
				int pos=offset;
				for(int run=0;run<runCount;run++)
				{
					start=(int)BitConverter.ToUInt16(data,pos);
					if(pos+4!=data.Length)
					{
						end=(int)BitConverter.ToUInt16(data, pos + 4);
					}
					else
					{
						end=cell.Text.Length;
					}
					FontSetting fontSetting=cell.Characters(start,end-start);
					fontIndex=(int)BitConverter.ToUInt16(data,pos+2);
					if(fontIndex<fontMap.Count)
					{
						fontIndex=(int)fontMap[fontIndex];
						fontSetting.Font.Copy(worksheets.GetFont(fontIndex));
					}
					pos+=4;
				}
			}
		}

		/// <summary>
		/// The 16 bytes are in the order StartRow, EndRow, StartColumn, EndColumn, which is not the
		/// usual row/column pairing.
		/// </summary>
		internal static CellArea ReadCellArea(byte[] data, int offset)
		{
			return new CellArea
			{
				StartRow = BitConverter.ToInt32(data, offset),
				EndRow = BitConverter.ToInt32(data, offset + 4),
				StartColumn = BitConverter.ToInt32(data, offset + 8),
				EndColumn = BitConverter.ToInt32(data, offset + 12)
			};
		}

		/// <summary>
		/// Reads a 4-byte count and then 16 bytes per area. A count of 0 gives an empty list.
		/// </summary>
		internal static ArrayList ReadCellAreas(byte[] data, int offset)
		{
			int count = BitConverter.ToInt32(data, offset);
			ArrayList arrayList = new ArrayList();
			offset += 4;
			for (int i = 0; i < count; i++)
			{
				CellArea obj = default(CellArea);
				obj.StartRow = BitConverter.ToInt32(data, offset);
				obj.EndRow = BitConverter.ToInt32(data, offset + 4);
				obj.StartColumn = BitConverter.ToInt32(data, offset + 8);
				obj.EndColumn = BitConverter.ToInt32(data, offset + 12);
				arrayList.Add(obj);
				offset += 16;
			}
			return arrayList;
		}

		/// <summary>
		/// The data array must hold 4 + 16 × Count bytes from offset, in the layout ReadCellAreas
		/// expects.
		/// </summary>
		internal static void WriteCellAreas(ArrayList areas, byte[] data, int offset)
		{
			Array.Copy(BitConverter.GetBytes(areas.Count), 0, data, offset, 4);
			offset += 4;
			for (int i = 0; i < areas.Count; i++)
			{
				CellArea obj = (CellArea)areas[i];
				Array.Copy(BitConverter.GetBytes(obj.StartRow), 0, data, offset, 4);
				Array.Copy(BitConverter.GetBytes(obj.EndRow), 0, data, offset + 4, 4);
				Array.Copy(BitConverter.GetBytes(obj.StartColumn), 0, data, offset + 8, 4);
				Array.Copy(BitConverter.GetBytes(obj.EndColumn), 0, data, offset + 12, 4);
				offset += 16;
			}
		}

		internal static void WriteCellArea(CellArea area, byte[] data, int offset)
		{
			Array.Copy(BitConverter.GetBytes(area.StartRow), 0, data, offset, 4);
			Array.Copy(BitConverter.GetBytes(area.EndRow), 0, data, offset + 4, 4);
			Array.Copy(BitConverter.GetBytes(area.StartColumn), 0, data, offset + 8, 4);
			Array.Copy(BitConverter.GetBytes(area.EndColumn), 0, data, offset + 12, 4);
		}

		[Enabled(true)]
		internal static string ReadString(byte[] data, ref int offset)
		{
			if (offset >= data.Length) return null;
			int length=BitConverter.ToInt32(data,offset);
			offset+=4;
			if(length<0)
			{
				return null;
			}
			if(length==0)
			{
				return "";
			}
			string text=Encoding.Unicode.GetString(data,offset,length*2);
			offset+=length*2;
			return text;
		}

		[Enabled(true)]
		internal static DateTime ReadDateTime(byte[] data, int offset)
		{
			int year=BitConverter.ToUInt16(data,offset);
			int month=BitConverter.ToUInt16(data,2+offset);
			byte day=data[4+offset];
			DateTime result=new DateTime(1900,1,1);
			if(day==0)
			{
				result=new DateTime(year,month,1);
			}
			else
			{
				result=new DateTime(year,month,(int)data[4+offset],(int)data[5+offset],(int)data[6+offset],(int)data[7+offset]);
			}
			return result;
		}

		[Enabled(true)]
		internal static int WriteString(byte[] data, int offset, string value)
		{
			if (value == null)
			{
				for (int i = 0; i < 4; i++)
				{
					data[offset++] = 0xff;
				}
			}
			else if (value.Length == 0)
			{
				for (int j = 0; j < 4; j++)
				{
					data[offset++] = 0;
				}
			}
			else
			{
				Array.Copy(BitConverter.GetBytes(value.Length), 0, data, offset, 4);
				offset += 4;
				byte[] bytes = Encoding.Unicode.GetBytes(value);
				Array.Copy(bytes, 0, data, offset, bytes.Length);
				offset += bytes.Length;
			}
			return offset;
		}

		[Enabled(true)]
		internal static string ReadLongString(byte[] data, int offset)
		{
			int length=BitConverter.ToInt32(data,offset);
			offset+=4;
			if(length<0)
			{
				return null;
			}
			if(length==0)
			{
				return "";
			}
			return Encoding.Unicode.GetString(data,offset,length*2);
		}

		[Enabled(true)]
		internal static string ReadShortString(byte[] data, int offset)
		{
			int length=(int)BitConverter.ToInt16(data,offset);
			offset+=2;
			if(length<0)
			{
				return null;
			}
			if(length==0)
			{
				return "";
			}
			return Encoding.Unicode.GetString(data,offset,length*2);
		}
	}
}
