/*
 * Accumulates a padded axis-aligned bounding box over points. Include, IncludeTransformed and
 * IncludeTransformedGroups first map points through the canvas context's current transform,
 * IncludeAll takes them as given, and all of them widen the box through Extend.
 */
using System;
using System.Drawing;

namespace App.Nodes
{
    class BoundsTracker
    {
        readonly Canvas canvas;

        /// <summary>
        /// Extremes start inverted so the first point overwrites them, and Value read before any
        /// point gives negative width and height.
        /// </summary>
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = -float.MaxValue;
        float maxY = -float.MaxValue;

        internal BoundsTracker(Canvas canvas)
        {
            this.canvas = canvas;
        }
        internal void Include(PointF point, float padding)
        {
            PointF[] points = new PointF[]
			{
				point
			};
            canvas.GetContext().GetTransform().TransformPoints(points);
            // The transform writes its result into the array, so the point is read back from it.
            point = points[0];
            this.Extend(point, padding);
        }
        internal void IncludeTransformed(PointF[] points, float padding)
        {
            canvas.GetContext().GetTransform().TransformPoints(points);
            for (int i = 0; i < points.Length; i++)
            {
                PointF point = points[i];
                this.Extend(point, padding);
            }
        }
        internal void IncludeTransformedGroups(PointF[][] groups, float padding)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                PointF[] points = groups[i];
                this.IncludeTransformed(points, padding);
            }
        }
        /// <summary>
        /// Points are used as given and are not mapped through the canvas transform.
        /// </summary>
        internal void IncludeAll(PointF[] points, float padding)
        {
            for (int i = 0; i < points.Length; i++)
            {
                PointF point = points[i];
                this.Extend(point, padding);
            }
        }
        /// <summary>
        /// For example, point (10, 5) with padding 2 widens the box to cover X 8 to 12 and Y 3 to
        /// 7.
        /// </summary>
        void Extend(PointF point, float padding)
        {
            this.minX = Math.Min(this.minX, point.X - padding);
            this.minY = Math.Min(this.minY, point.Y - padding);
            this.maxX = Math.Max(this.maxX, point.X + padding);
            this.maxY = Math.Max(this.maxY, point.Y + padding);
        }
        internal RectangleF Value
        {
            get
            {
                return RectangleF.FromLTRB(this.minX, this.minY, this.maxX, this.maxY);
            }
        }
    }
}
