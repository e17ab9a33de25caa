namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The preset geometry of an auto shape.
	/// </summary>
	public enum AutoShapeType
	{
		NotPrimitive,
		Rectangle,
		RoundedRectangle,
		Oval,
		Diamond,
		Triangle,
		Trapezoid,
		Pentagon,
		Hexagon,
		Star5,
		Arc,
		Line,
		StraightConnector,
		ElbowConnector,
		BentConnector2,
		BentConnector4,
		BentConnector5,
		CurvedConnector,
		CurvedConnector2,
		CurvedConnector4,
		CurvedConnector5,
		RightArrow,
		SnipSameSideCornerRectangle,
		LeftBracket,
		RightBracket,
		DoubleBracket,
		LeftBrace,
		RightBrace,
		DoubleBrace,
		DownRibbon,
		UpRibbon,
		RectangularCallout,
		RoundedRectangularCallout,
		OvalCallout,
		TextPlainText,
		Unknown
	}
}
