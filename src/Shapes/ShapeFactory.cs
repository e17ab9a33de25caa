using App.Shapes;
using Aspose.Cells.Drawing;
using App.DrawingSurfaces;

namespace Shapes
{
	/// <summary>
	/// The step from a ShapeInfo's kind to the legacy shape class that draws it: drawing objects
	/// by their kind, auto shapes by their preset type.
	/// </summary>
	internal class ShapeFactory
	{
		/// <summary>
		/// Null for kinds this family does not draw; a group draws only its children.
		/// </summary>
		internal static ShapeBase Create(IGraphicsContext graphics, ShapeInfo info)
		{
			switch (info.Type)
			{
			case ShapeKind.Line:
				return new LineConnectorShape(graphics, info.X, info.Y, info);
			case ShapeKind.Rectangle:
			case ShapeKind.TextBox:
			case ShapeKind.Comment:
				return new RectangleShape3(graphics, info.X, info.Y, info);
			case ShapeKind.Oval:
				return new EllipseShape(graphics, info.X, info.Y, info);
			case ShapeKind.Polygon:
				return new PathShape(graphics, info.X, info.Y, info);
			case ShapeKind.CellsDrawing:
				return CreatePreset(graphics, info);
			default:
				return null;
			}
		}

		/// <summary>
		/// Each class was told by drawing it: many are named after another shape than the one
		/// they draw.
		/// </summary>
		private static ShapeBase CreatePreset(IGraphicsContext graphics, ShapeInfo info)
		{
			switch (info.AutoShapeType)
			{
			case AutoShapeType.Rectangle:
				return new RectangleShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.RoundedRectangle:
				return new RoundedRectangleShape3(graphics, info.X, info.Y, info);
			case AutoShapeType.Oval:
				return new EllipseShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Diamond:
				return new DiamondShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Triangle:
				return new TriangleShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Trapezoid:
				return new TrapezoidShape3(graphics, info.X, info.Y, info);
			case AutoShapeType.Pentagon:
				return new PentagonShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.Hexagon:
				return new HexagonPath(graphics, info.X, info.Y, info);
			case AutoShapeType.Star5:
				return new FivePointStarShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Arc:
				return new ArcShape(graphics, info.X, info.Y, info);
			case AutoShapeType.SmileyFace:
				return new SmileyShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Line:
			case AutoShapeType.StraightConnector:
				return new LineConnectorShape(graphics, info.X, info.Y, info);
			case AutoShapeType.LeftBracket:
				return new CustomGeometryShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.RightBracket:
				return new CustomGeometryShape(graphics, info.X, info.Y, info);
			case AutoShapeType.RightBrace:
				return new BracketShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.RoundedRectangularCallout:
				return new CalloutShape(graphics, info.X, info.Y, info);
			case AutoShapeType.TextPlainText:
				return new TextShapeRenderer(graphics, info.X, info.Y, info);
			case AutoShapeType.RightTriangle:
				return new TriangleShape3(graphics, info.X, info.Y, info);
			case AutoShapeType.Parallelogram:
				return new ParallelogramShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Octagon:
				return new CutCornerRectangleShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Can:
				return new CylinderShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Plaque:
				return new RoundedRectangleShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.LightningBolt:
				return new PolygonShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Moon:
				return new VmlShapeDrawer(graphics, info.X, info.Y, info);
			case AutoShapeType.Star4:
				return new FourPointStarShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Star16:
				return new SixteenPointStarShape(graphics, info.X, info.Y, info);
			case AutoShapeType.Star32:
				return new ThirtyTwoPointStarShape(graphics, info.X, info.Y, info);
			case AutoShapeType.IrregularSeal1:
				return new SparkleShape(graphics, info.X, info.Y, info);
			case AutoShapeType.IrregularSeal2:
				return new BurstShape(graphics, info.X, info.Y, info);
			case AutoShapeType.RightArrow:
				return new NotchedTabGeometry(graphics, info.X, info.Y, info);
			case AutoShapeType.NotchedRightArrow:
				return new NotchedArrow(graphics, info.X, info.Y, info);
			case AutoShapeType.StripedRightArrow:
				return new BevelBarRenderer(graphics, info.X, info.Y, info);
			case AutoShapeType.LeftRightArrow:
				return new ArrowShapeGeometry(graphics, info.X, info.Y, info);
			case AutoShapeType.LeftUpArrow:
				return new LeftArrow(graphics, info.X, info.Y, info);
			case AutoShapeType.LeftRightUpArrow:
				return new DownArrowCallout(graphics, info.X, info.Y, info);
			case AutoShapeType.UturnArrow:
				return new CurvedArrowShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartOr:
				return new EllipseShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartDocument:
				return new DocumentShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartMultidocument:
				return new ScrollShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartPredefinedProcess:
				return new StripedRectangleShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartInternalStorage:
				return new BevelShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartPunchedCard:
				return new ChamferedRectangleShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartPunchedTape:
				return new TubeShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartMerge:
				return new TriangleShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartOffpageConnector:
				return new PentagonShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartDisplay:
				return new HexagonShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartCollate:
				return new InsetRectangleShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartDelay:
				return new BracketShape(graphics, info.X, info.Y, info);
			case AutoShapeType.FlowChartMagneticDrum:
				return new CanShape(graphics, info.X, info.Y, info);
			case AutoShapeType.VerticalScroll:
				return new RoundedCornerShape(graphics, info.X, info.Y, info);
			case AutoShapeType.DownRibbon:
				return new FlippableRibbonShape(graphics, info.X, info.Y, info);
			case AutoShapeType.UpRibbon:
				return new RibbonShape2(graphics, info.X, info.Y, info);
			case AutoShapeType.BentConnector2:
				return new TriangleShape4(graphics, info.X, info.Y, info);
			case AutoShapeType.BentConnector4:
				return new TwoAdjustShape(graphics, info.X, info.Y, info);
			case AutoShapeType.BentConnector5:
				return new ThreeAdjustShape(graphics, info.X, info.Y, info);
			case AutoShapeType.CurvedConnector2:
				return new StepShape(graphics, info.X, info.Y, info);
			case AutoShapeType.CurvedConnector4:
				return new TwoAdjustCalloutShape(graphics, info.X, info.Y, info);
			case AutoShapeType.CurvedConnector5:
				return new ThreeAdjustCalloutShape(graphics, info.X, info.Y, info);
			case AutoShapeType.NotPrimitive:
				return new PathShape(graphics, info.X, info.Y, info);
			default:
				return null;
			}
		}
	}
}
