namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Preset WordArt shapes.
	/// </summary>
	public enum MsoPresetTextEffectShape
	{
		Mixed,
		PlainText,
		Stop,
		TriangleUp,
		TriangleDown,
		ChevronUp,
		ChevronDown,
		RingInside,
		RingOutside,
		ArchUpCurve,
		ArchDownCurve,
		CircleCurve,
		ButtonCurve,
		ArchUpPour,
		ArchDownPour,
		CirclePour,
		ButtonPour,
		CurveUp,
		CurveDown,
		CascadeUp,
		CascadeDown,
		Wave1,
		Wave2,
		DoubleWave1,
		DoubleWave2,
		Inflate,
		Deflate,
		InflateBottom,
		DeflateBottom,
		InflateTop,
		DeflateTop,
		DeflateInflate,
		DeflateInflateDeflate,
		FadeRight,
		FadeLeft,
		FadeUp,
		FadeDown,
		SlantUp,
		SlantDown,
		CanUp,
		CanDown
	}
}
