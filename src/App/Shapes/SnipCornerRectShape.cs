/*
 * Builds the outline and text area of a rectangle with one corner cut off diagonally, for the
 * shared ShapeRenderer drawing flow. The size of the cut comes from the first adjust value, scaled
 * to the shorter side, or from a default fraction. FlipMode chooses the corner. CreatePath and
 * GetTextRectangle compute the cut identically, so the text box shrinks away from the same corner
 * that the outline removes.
 */
namespace App.Shapes 
{ 
	using System; 
    using System.Drawing; 
    using System.Drawing.Drawing2D; 

    internal class SnipCornerRectShape : ShapeRenderer 
    { 
        internal SnipCornerRectShape(App.DrawingSurfaces.IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape) 
        { 
        } 

        internal override GraphicsPath CreatePath(RectangleF bounds) 
        { 
            float snip; 
            GraphicsPath path = new GraphicsPath(); 
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0)) 
            { 
                // The adjust value is a fraction of 100000 of the shorter side; 50000 on 100x50
                // bounds gives a cut of 25.
                snip = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f; 
            } 
            else 
            { 
                // The default cut is 16% of the shorter side, so 100x50 bounds give 8.
                snip = Math.Min(bounds.Width, bounds.Height) * 0.16f; 
            } 
            // With no snip, a plain rectangle is drawn and FlipMode is ignored.
            if (snip <= 0f) 
            { 
                path.AddRectangle(bounds); 
                path.CloseFigure(); 
                return path; 
            } 
            // The five points trace the outline clockwise from the top edge. The cut corner is
            // replaced by two points: one a snip back along each adjacent edge.
            PointF[] points = new PointF[5]; 
            // FlipMode picks which single corner is cut, going clockwise from the top-right (1) to
            // the top-left (4). Any other value leaves every point at (0,0), so the path collapses
            // to a point.
            switch (this.Shape.FlipMode) 
            { 
                case 1: 
                    // Case 1 cuts the top-right corner. With bounds (0,0,100,50) and a snip of 8,
                    // the outline runs (0,0), (92,0), (100,8), (100,50), (0,50).
                    points[0] = new PointF(bounds.X, bounds.Y); 
                    points[1] = new PointF(bounds.Right - snip, bounds.Y); 
                    points[2] = new PointF(bounds.Right, snip + bounds.Y); 
                    points[3] = new PointF(bounds.Right, bounds.Bottom); 
                    points[4] = new PointF(bounds.X, bounds.Bottom); 
                    break; 

                case 2: 
                    points[0] = new PointF(bounds.X, bounds.Y); 
                    points[1] = new PointF(bounds.Right, bounds.Y); 
                    points[2] = new PointF(bounds.Right, bounds.Bottom - snip); 
                    points[3] = new PointF(bounds.Right - snip, bounds.Bottom); 
                    points[4] = new PointF(bounds.X, bounds.Bottom); 
                    break; 

                case 3: 
                    points[0] = new PointF(bounds.X, bounds.Y); 
                    points[1] = new PointF(bounds.Right, bounds.Y); 
                    points[2] = new PointF(bounds.Right, bounds.Bottom); 
                    points[3] = new PointF(snip + bounds.X, bounds.Bottom); 
                    points[4] = new PointF(bounds.X, bounds.Bottom - snip); 
                    break; 

                case 4: 
                    points[0] = new PointF(snip + bounds.X, bounds.Y); 
                    points[1] = new PointF(bounds.Right, bounds.Y); 
                    points[2] = new PointF(bounds.Right, bounds.Bottom); 
                    points[3] = new PointF(bounds.X, bounds.Bottom); 
                    points[4] = new PointF(bounds.X, snip + bounds.Y); 
                    break; 
            } 
            // The last segment returns to the first point, so the figure is closed by explicit
            // lines as well as by CloseFigure.
            path.AddLine(points[0], points[1]); 
            path.AddLine(points[1], points[2]); 
            path.AddLine(points[2], points[3]); 
            path.AddLine(points[3], points[4]); 
            path.AddLine(points[4], points[0]); 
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
            float snip; 
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0)) 
            { 
                snip = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f; 
            } 
            else 
            { 
                snip = Math.Min(bounds.Width, bounds.Height) * 0.16f; 
            } 
            // With no cut, the whole bounds serve as the text area.
            if (snip <= 0f) 
            { 
                return bounds; 
            } 
            RectangleF  rect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height); 
            // Only half the cut is taken off the text box, and only on the two sides that meet the
            // cut corner.
            float inset = snip / 2f; 
            float left = 0f; 
            float top = 0f; 
            float right = 0f; 
            float bottom = 0f; 
            // A FlipMode outside 1 to 4 leaves all four insets at zero, so the text box equals the
            // bounds.
            switch (this.Shape.FlipMode) 
            { 
                case 1: 
                    top = inset; 
                    right = inset; 
                    break; 

                case 2: 
                    right = inset; 
                    bottom = inset; 
                    break; 

                case 3: 
                    left = inset; 
                    bottom = inset; 
                    break; 

                case 4: 
                    left = inset; 
                    top = inset; 
                    break; 
            } 
            // For bounds (0,0,100,50), a snip of 8 and FlipMode 1, the inset is 4, giving a text
            // box of (0,4,96,46).
            rect.X += left; 
            rect.Width -= left; 
            rect.Width -= right; 
            rect.Y += top; 
            rect.Height -= top; 
            rect.Height -= bottom; 
            return rect; 
        } 
    } 
}
