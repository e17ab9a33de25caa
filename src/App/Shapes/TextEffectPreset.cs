namespace App.Shapes
{
	/// <summary>
	/// Preset text effect shapes.
	/// </summary>
	internal enum TextEffectPreset
	{
		PlainText = 0,
		Stop = 1,
		TriangleUp = 2,
		TriangleDown = 3,
		ChevronUp = 4,
		ChevronDown = 5,
		RingInside = 6,
		RingOutside = 7,
		ArchUpCurve = 8,
		ArchDownCurve = 9,
		CircleCurve = 10,
		ButtonCurve = 11,
		ArchUpPour = 12,
		ArchDownPour = 13,
		CirclePour = 14,
		ButtonPour = 15,
		CurveUp = 16,
		CurveDown = 17,
		CanUp = 18,
		CanDown = 19,
		Wave1 = 20,
		Wave2 = 21,
		DoubleWave1 = 22,
		DoubleWave2 = 23,
		Inflate = 24,
		Deflate = 25,
		InflateBottom = 26,
		DeflateBottom = 27,
		InflateTop = 28,
		DeflateTop = 29,
		DeflateInflate = 30,
		DeflateInflateDeflate = 31,
		FadeRight = 32,
		FadeLeft = 33,
		FadeUp = 34,
		FadeDown = 35,
		SlantUp = 36,
		SlantDown = 37,
		CascadeUp = 38,
		CascadeDown = 39,
		Mixed = 40
	}
}
