/*
 * Holds horizontal metrics in two parts: full advance-and-bearing pairs for the first glyphs, then
 * bearings alone for the remaining glyphs. GetMetric gives every glyph past the pairs the advance
 * width of the last pair.
 */
using App.Nodes;

namespace FontData
{
	internal class HorizontalMetricsTable
	{
		internal HorizontalMetric[] Metrics;

		internal short[] LeftSideBearings;

		internal HorizontalMetricsTable()
		{
		}

		internal HorizontalMetricsTable(BigEndianReader reader, int metricCount, int glyphCount)
		{
			Metrics = new HorizontalMetric[metricCount];
			for (int i = 0; i < Metrics.Length; i++)
			{
				Metrics[i].AdvanceWidth = reader.ReadBigEndianUInt16();
				Metrics[i].LeftSideBearing = reader.ReadBigEndianInt16();
			}
			// Bearing-only entries cover the glyphs beyond the full pairs, so there are glyphCount
			// minus metricCount of them.
			int extraCount = glyphCount - metricCount;
			LeftSideBearings = new short[extraCount];
			for (int j = 0; j < LeftSideBearings.Length; j++)
			{
				LeftSideBearings[j] = reader.ReadBigEndianInt16();
			}
		}

		internal HorizontalMetric GetMetric(int index)
		{
			if (index < Metrics.Length)
			{
				return Metrics[index];
			}
			// Needs at least one full pair. Example: with 3 pairs, index 4 gets pair 2's width and
			// LeftSideBearings[1], and past both arrays the bearing is 0.
			HorizontalMetric last = Metrics[Metrics.Length - 1];
			if (index - Metrics.Length < LeftSideBearings.Length)
			{
				short bearing = LeftSideBearings[index - Metrics.Length];
				return new HorizontalMetric(last.AdvanceWidth, bearing);
			}
			return new HorizontalMetric(last.AdvanceWidth, 0);
		}
	}
}
