/*
 * Pairs a glyph's advance width with its left side bearing and writes both as big-endian 16-bit
 * values, the unsigned width first.
 */
using App.Nodes;

namespace FontData
{
	internal struct HorizontalMetric
	{
		internal ushort AdvanceWidth;

		internal short LeftSideBearing;

		internal HorizontalMetric(ushort advanceWidth, short leftSideBearing)
		{
			AdvanceWidth = advanceWidth;
			LeftSideBearing = leftSideBearing;
		}

		internal void Write(BigEndianWriter writer)
		{
			writer.WriteBigEndianUInt16(AdvanceWidth);
			writer.WriteBigEndianInt16(LeftSideBearing);
		}
	}
}
