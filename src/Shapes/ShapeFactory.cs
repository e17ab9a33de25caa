using App.Shapes;
using Aspose.Cells.Drawing;
using App.Rendering2;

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
			case ShapeKind.const_2:
				return new LineConnectorShape(graphics, info.X, info.Y, info);
			case ShapeKind.const_3:
			case ShapeKind.const_7:
			case ShapeKind.const_20:
				return new RectangleShape3(graphics, info.X, info.Y, info);
			case ShapeKind.const_4:
				return new EllipseShape(graphics, info.X, info.Y, info);
			case ShapeKind.const_10:
				return new PathShape(graphics, info.X, info.Y, info);
			case ShapeKind.const_22:
				return CreatePreset(graphics, info);
			default:
				return null;
			}
		}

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
			case AutoShapeType.NotPrimitive:
				return new PathShape(graphics, info.X, info.Y, info);
			default:
				return null;
			}
		}
	}
}
