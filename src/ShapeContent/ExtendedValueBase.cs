namespace ShapeContent;

/// <summary>
/// A text body kept beside a content item.
/// </summary>
internal abstract class ExtendedValueBase
{
	internal string Text;

	internal void Copy(ExtendedValueBase source)
	{
		Text = source.Text;
	}
}
