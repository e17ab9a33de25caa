/*
 * Builds an outline element list from a drawing's shapes: a shared canvas and path builder are
 * created, one outliner writes into the builder, and the builder's result is returned.
 */
using System.Drawing;

namespace App.Nodes
{
    internal class OutlineBuilder
    {
        public static ElementList CreateOutline(PictureDrawing drawing)
        {
            ShapeContext2 context = new(drawing.GetShapes());
            return BuildOutline(context, drawing.GetCenter(), drawing.Size);
        }

        public static ElementList BuildOutline(ShapeContext2 context, PointF center, SizeF size)
        {
            Canvas canvas = new(context);
            PathBuilder pathBuilder = new PathBuilder(canvas);
            // Straight-only drawings use the simple outliner; any curve, arc or Bezier sends the
            // whole drawing to the curved one.
            if (!context.HasCurves() &&
                !context.HasArcs() &&
                !context.HasBeziers())

            {
                SimpleOutliner simpleOutliner = new SimpleOutliner(canvas,
                    pathBuilder);
                simpleOutliner.Build(center, size);
            }

            else
            {
                OutlineStrategy outlineStrategy = new CurvedOutliner(canvas, pathBuilder);
                outlineStrategy.Build(center, size);
            }

            return pathBuilder.GetResult();
        }
    }
}
