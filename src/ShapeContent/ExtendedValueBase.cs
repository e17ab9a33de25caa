namespace ShapeContent;

/// <summary>
/// A text body kept beside a content item.
/// </summary>
internal abstract class ExtendedValueBase
{
	internal string string_0;

	internal void Copy(ExtendedValueBase source)
	{
		string_0 = source.string_0;
	}
}
