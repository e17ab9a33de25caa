/*
 * Defines typed value holders, each of which reports a ContentKind and copies its state from
 * another holder of the same kind.
 */
using System;
using App.Formatting.Tokens;

namespace ShapeContent;

internal abstract class ValueBase
{
	internal abstract ContentKind Type { get; }

	internal abstract void Copy(ValueBase source);

	protected ValueBase()
	{
	}
}
internal class IntegerValue : ValueBase
{
	private int value = 1;

	private ValueFormat format;

	internal override ContentKind Type => ContentKind.Number2;

	/// <summary>
	/// Each Copy casts source to its own class, so passing a holder of another kind throws
	/// InvalidCastException. A new IntegerValue starts with value set to 1.
	/// </summary>
	internal override void Copy(ValueBase source)
	{
		IntegerValue other = (IntegerValue)source;
		value = other.value;
		format = other.format;
	}
}
internal class ExtendedValue : ExtendedValueBase
{
}
internal class NullValue : ValueBase
{
	internal override ContentKind Type => ContentKind.Empty2;

	internal override void Copy(ValueBase source)
	{
	}
}
internal class CharValue : ValueBase
{
	internal char charData;

	internal override ContentKind Type => ContentKind.Character;

	internal override void Copy(ValueBase source)
	{
		CharValue other = (CharValue)source;
		charData = other.charData;
	}
}
internal class BytesValue : ValueBase
{
	internal byte[] bytes;

	internal override ContentKind Type => ContentKind.Text2;

	internal override void Copy(ValueBase source)
	{
		BytesValue other = (BytesValue)source;
		// The array reference is shared rather than duplicated, so later changes to its contents
		// show up in both holders.
		bytes = other.bytes;
	}
}
