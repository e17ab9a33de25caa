/*
 * Builds the outline and text area of a rounded rectangle for the shared ShapeRenderer drawing
 * flow. Both CreatePath and GetTextRectangle derive the corner radius the same way, from the first
 * adjust value or a default, so the outline and the text box stay consistent. With a radius of
 * zero or less, the shape falls back to a plain rectangle.
 */
namespace App.Shapes 
{ 
	using System; 
    using System.Drawing; 
    using System.Drawing.Drawing2D; 

    internal class RoundRectShape : ShapeRenderer 
    { 
        internal RoundRectShape(App.DrawingSurfaces.IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape) 
        { 
        } 

        internal override GraphicsPath CreatePath(RectangleF bounds) 
        { 
            float radius; 
            GraphicsPath path = new GraphicsPath(); 
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0)) 
            { 
                // The adjust value is scaled against the shorter side, so a value of 16667 on
                // 200x100 bounds gives 100 * 16667 / 100000 = 16.667.
                radius = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f; 
            } 
            else 
            { 
                // Without adjust values, the radius is a fifth of the shorter side, so 200x100
                // bounds give 20.
                radius = Math.Min(bounds.Width, bounds.Height) * 0.2f; 
            } 
            if (radius <= 0f) 
            { 
                path.AddRectangle(bounds); 
                path.CloseFigure(); 
                return path; 
            } 
            float diameter = radius * 2f; 
            // One square of the corner's diameter is reused and moved from corner to corner.
            // AddArc joins each arc to the previous one with a straight edge.
            RectangleF rect = new RectangleF(bounds.Location, new SizeF(diameter, diameter)); 
            // The arcs run clockwise from the top-left (180 to 270 degrees) through the top-right,
            // bottom-right and bottom-left corners.
            path.AddArc(rect, 180f, 90f); 
            rect.X = bounds.Right - diameter; 
            path.AddArc(rect, 270f, 90f); 
            rect.Y = bounds.Bottom - diameter; 
            path.AddArc(rect, 0f, 90f); 
            rect.X = bounds.Left; 
            path.AddArc(rect, 90f, 90f); 
            path.CloseFigure(); 
            return path; 
        } 

        internal override void DrawText() 
        { 
            RectangleF textRectangle = this.GetTextRectangle(this.Shape.GetBounds()); 
            base.DrawTextInBounds(textRectangle); 
        } 

        private RectangleF GetTextRectangle(RectangleF bounds) 
        { 
            float radius; 
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0)) 
            { 
                radius = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f; 
            } 
            else 
            { 
                radius = Math.Min(bounds.Width, bounds.Height) * 0.2f; 
            } 
            if (radius <= 0f) 
            { 
                return bounds; 
            } 
            float diameter = radius * 2f; 
            // The text box is inset by the distance from the bounds' origin to the rectangle that
            // ShapeRenderer2.GetEllipseInnerRect returns for the top-left corner square. The same
            // inset is then taken off all four sides.
            RectangleF cornerRect = new RectangleF(bounds.Location, new SizeF(diameter, diameter)); 
            RectangleF innerRect = ShapeRenderer2.GetEllipseInnerRect(cornerRect); 
            float insetX = innerRect.X - bounds.X; 
            float insetY = innerRect.Y - bounds.Y; 
            float x = innerRect.X; 
            float y = innerRect.Y; 
            return new RectangleF(x, y, bounds.Width - (2f * insetX), bounds.Height - (2f * insetY)); 
        } 
    } 
}
