namespace ChartRendering
{
	/// <summary>
	/// How a colour is shaded for 3-D faces and varied points.
	/// </summary>
	internal enum ShadeMode
	{
		None,
		Auto,
		AutoStrong,
		Original,
		Lighter,
		Lightest,
		Darker,
		Darkest,
		Contrast,
		WindowText
	}
}
