using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// A pattern fill of a style: the pattern and its two colours.
	/// </summary>
	internal class PatternData
	{
		internal BackgroundType pattern;

		internal InternalColor foreground = new InternalColor(false);

		internal InternalColor background = new InternalColor(false);

		internal static PatternData Load(Style style)
		{
			PatternData data = new PatternData();
			data.pattern = style.Pattern;
			data.foreground.CopyFrom(style.ForeInternalColor);
			data.background.CopyFrom(style.BackgroundInternalColor);
			return data;
		}

		/// <summary>
		/// Two nulls are equal; else both are given, with the same pattern and colours.
		/// </summary>
		internal static bool AreEqual(PatternData first, PatternData second)
		{
			if (first == null || second == null)
			{
				return first == second;
			}
			return first.pattern == second.pattern && first.foreground.IsEqualTo(second.foreground) && first.background.IsEqualTo(second.background);
		}
	}
}
