/*
 * Extends BinaryReader with readers for fixed-width strings, colors and 16-bit geometry, turning
 * the numbers into float-based drawing types. The composite readers build on ReadInt16Array and
 * ReadPointArray, and each reader's field order must match the stream layout exactly.
 */
using System.IO;
using System.Text;
using System.Drawing;

namespace App.Nodes
{
	internal class ExtendedBinaryReader : BinaryReader
	{
		// Methods
		internal ExtendedBinaryReader(Stream stream) : base(stream)
		{
			
		}

		internal int[] ReadInt16Array(int count)
		{
			int[] values = new int[count];
			for (int index = 0; (index < count); index++)
			{
				values[index] = base.ReadInt16();
			}
			return values;
		}

		/// <summary>
		/// Always consumes exactly length bytes. It stops at the first zero byte and skips the
		/// rest: with length 8 and a zero at index 2, it skips 5 bytes. Each other byte becomes one
		/// char.
		/// </summary>
		internal string ReadFixedString(int length)
		{
			StringBuilder builder = new StringBuilder(length);
			for (int index = 0; (index < length); index++)
			{
				byte character = base.ReadByte();
				if ((character == 0))
				{
					base.ReadBytes(length - index - 1);
					break;
				}
				builder.Append(((char) character));
			}
			return builder.ToString();
		}

		internal PointF ReadPointF()
		{
			// Y comes before X here, unlike ReadPointArray, which reads X first.
			short y = base.ReadInt16();
			short x = base.ReadInt16();
			return new PointF(((float) x), ((float) y));
		}

		internal SizeF ReadSizeF()
		{
			short height = base.ReadInt16();
			short width = base.ReadInt16();
			return new SizeF(((float) width), ((float) height));
		}

		internal RectangleF ReadRectangleFromLtrb()
		{
			// The stream order is bottom, right, top, left.
			int[] values = this.ReadInt16Array(4);
			return RectangleF.FromLTRB(((float) values[3]), ((float) values[2]), ((float) values[1]), ((float) values[0]));
		}

		internal RectangleF ReadRectangleF()
		{
			// The stream order is height, width, y, x.
			int[] values = this.ReadInt16Array(4);
			return new RectangleF(((float) values[3]), ((float) values[2]), ((float) values[1]), ((float) values[0]));
		}

		internal Color ReadColor()
		{
			byte red = base.ReadByte();
			byte green = base.ReadByte();
			byte blue = base.ReadByte();
			// The fourth byte is skipped, and the resulting color is fully opaque.
			base.ReadByte();
			return Color.FromArgb(((int) red), ((int) green), ((int) blue));
		}

		internal PointF[] ReadPrefixedPointArray()
		{
			ushort count = base.ReadUInt16();
			return this.ReadPointArray(((int) count));
		}

		internal PointF[] ReadPointArray(int count)
		{
			PointF[] points = new PointF[count];
			for (int index = 0; (index < count); index++)
			{
				points[index].X = ((float) base.ReadInt16());
				points[index].Y = ((float) base.ReadInt16());
			}
			return points;
		}

		internal PointF[][] ReadPointArrayGroups()
		{
			ushort count = base.ReadUInt16();
			PointF[][] groups = new PointF[((int) count)][];
			// All group sizes come first, then each group's points. For example: count 2, sizes 3
			// and 1, then four points.
			int[] sizes = this.ReadInt16Array(((int) count));
			for (int index = 0; (index < count); index++)
			{
				groups[index] = this.ReadPointArray(sizes[index]);
			}
			return groups;
		}
    }

}
