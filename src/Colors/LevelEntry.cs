/*
 * Pairs a GradientStopKind with an int Level; the empty constructor leaves both fields at their
 * defaults.
 */
namespace Colors
{
	internal class LevelEntry
	{
		internal GradientStopKind Kind;

		internal int Level;

		internal LevelEntry(GradientStopKind kind, int level)
		{
			Kind = kind;
			Level = level;
		}

		internal LevelEntry()
		{
		}
	}
}
