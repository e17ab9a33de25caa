/*
 * Sizes and then draws the frame of a 3-D chart's plot box. PlaceChart turns the chart's category
 * and series counts, gap and depth percentages, rotation and elevation into a width-to-depth
 * ratio. It then fits the box's projected outline inside a bounds rectangle, centres it, and
 * writes X, Y, Width, Height and depth on chart.GetPlotBox(). DrawBar3D must run afterwards: it
 * reads those values, projects eight corners, appends them to the box's Corners list, fills the
 * floor and back walls, draws gridlines for each axis through DrawGridLines, outlines the edges
 * and adds the axis crossing line. Both methods take the quadrant as Rotation / 45, which decides
 * whether the box's width or its depth faces the viewer.
 */
using ChartRendering.Model;
using App.Rendering;
using App.DrawingSurfaces;
using App.Helpers;
using ChartRendering.Helpers;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.Render;

namespace ChartRendering
{
    /// <summary>
    /// Has no instance state: every member is static and works only on the Chart2, bounds and
    /// graphics context passed in.
    /// </summary>
    internal struct ChartPlacer
    {
        /// <summary>
        /// Sizes the 3-D plot box (chart.GetPlotBox()) so that its front face plus its projected
        /// depth fit inside bounds, then centres it. Pie 3-D charts and bounds that
        /// MathHelper.HasNoArea rejects leave the box unchanged.
        /// </summary>
        internal static void PlaceChart(Chart2 chart, Rectangle bounds, bool isBar)
        {
            if (IsPie3D(chart) || MathHelper.HasNoArea(bounds)) return;
            // Percentages become fractions for the depth ratio below. For example, DepthPercent
            // 100 gives 1.0, and GapDepth 150 or GapWidth 150 give 1.5.
            double depth = chart.DepthPercent / 100.0;
            double gapDepth = chart.GapDepth / 100.0;
            double gapWidth = chart.GapWidth / 100.0;
            // categoryCount is the number of slots laid along the box's category edge. The
            // branches below choose it from the category axis type, the chart type and where the
            // axis crosses.
            int categoryCount = 0;
            // pointCount comes from the series collection's category count and is the starting
            // point for every non-time-scale slot count.
            int pointCount = chart.GetSeries().GetCategoryCount();
            int seriesCount = chart.GetSeries().Count;
            bool stacked;
            // Stacked types draw all series in one column per category, so the series count is
            // forced to 1. The flag also selects the stacked depth formula further down.
            if (stacked = IsStacked(chart.Type)) seriesCount = 1;
            // On a time-scale category axis, slots are counted in base units between MinValue and
            // MaxValue, both truncated to int, rather than taken from the number of points.
            if (chart.GetCategoryAxis().CategoryType == AxisCategoryType.TimeScale)
            {
                if (IsAreaOrLine(chart.Type))
                {
                    // On tick marks with no data table, the plain base-unit count is used, with no
                    // extra slot added.
                    if (!chart.GetCategoryAxis().AxisBetweenCategories && !chart.IsDataTableShown)
                    {
                        categoryCount = AxisScaleHelper.CountBaseUnits(chart.GetCategoryAxis().BaseUnitScale, (int)chart.GetCategoryAxis().MaxValue, (int)chart.GetCategoryAxis().MinValue, chart.IsDate1904());
                        // A zero count is raised to 1, so depthRatio below is not zero and the
                        // later divisions by it stay finite.
                        if (categoryCount == 0) categoryCount = 1;
                    }
                    else
                    {
                        // Between-categories placement or a shown data table adds one slot, so n
                        // base units give n+1 slots.
                        categoryCount = AxisScaleHelper.CountBaseUnits(chart.GetCategoryAxis().BaseUnitScale, (int)chart.GetCategoryAxis().MaxValue, (int)chart.GetCategoryAxis().MinValue, chart.IsDate1904()) + 1;
                    }
                }
                else
                {
                    // Time-scale charts that are neither area nor line always use the base-unit
                    // count plus one.
                    categoryCount = AxisScaleHelper.CountBaseUnits(chart.GetCategoryAxis().BaseUnitScale, (int)chart.GetCategoryAxis().MaxValue, (int)chart.GetCategoryAxis().MinValue, chart.IsDate1904()) + 1;
                }
            }
            else if (IsAreaOrLine(chart.Type))
            {
                // On tick marks, area and line points sit on slot edges, so the slots are the
                // intervals between points.
                if (!chart.GetCategoryAxis().AxisBetweenCategories && !chart.IsDataTableShown)
                {
                    // For example, 5 points give 4 intervals. A single point would give 0, which
                    // is raised to 1 below.
                    categoryCount = pointCount - 1;
                    if (categoryCount == 0) categoryCount = 1;
                }
                else
                {
                    // Between categories, each point owns a slot, so 5 points give 5.
                    categoryCount = pointCount;
                }
            }
            else
            {
                // Column, bar, cone, cylinder and pyramid shapes always take one slot per point.
                categoryCount = pointCount;
            }
            // depthRatio is the box's width divided by its depth (height divided by depth for bar
            // charts). The plot box depth is later set to Width / depthRatio, or Height /
            // depthRatio for bar charts.
            double depthRatio = 0.0;
            // Example with 4 categories, 2 series, depth 1.0, GapWidth 1.5 and GapDepth 1.5:
            // stacked gives 4 / 1 = 4, and the general formula gives 4 * (2 + 1.5) / (1 + 1.5) =
            // 5.6. HasFlatDepth types give 4 / (2 * 1) = 2, so their depth grows with the series
            // count.
            if (stacked) depthRatio = categoryCount / depth;
            else if (!HasFlatDepth(chart)) depthRatio = categoryCount * (seriesCount + gapWidth) / (depth + gapDepth * depth);
            else depthRatio = categoryCount / (seriesCount * depth);
            // Only the size of the elevation's sine is used here, so a negative Elevation is
            // fitted like the positive one.
            double elevationSin = Math.Abs(Math.Sin((double)chart.Elevation * Math.PI / 180.0));
            // Rotation is folded into 0..45 degrees. For example, 60 gives 60 % 90 = 60, then 90 -
            // 60 = 30 with sine 0.5, while 100 gives 10.
            int rotationAngle = chart.Rotation % 90;
            if (rotationAngle >= 45) rotationAngle = 90 - rotationAngle;
            double rotationSin = Math.Sin((double)rotationAngle * Math.PI / 180.0);
            // quadrant counts whole 45-degree steps: 60 gives 1, 200 gives 4 and 360 gives 8.
            // DrawBar3D groups 1, 2, 5 and 6 the same way and puts Depth on the front edge there.
            // Any quadrant outside 0..8 matches no case below, leaves all four candidates at 0 and
            // so gives a zero-sized box.
            int quadrant = chart.Rotation / 45;
            if (!chart.AutoScaling)
            {
                // Fixed-height mode. For column-style boxes, height is heightRatio times width.
                // For bar boxes, width is divided by heightRatio to give height.
                double heightRatio = chart.HeightPercent / 100.0;
                // Single-series Column3D and its conical, cylindrical and pyramid variants get
                // 0.67 of the height ratio here, before fitting. The fit below therefore already
                // accounts for the shorter box.
                if (chart.GetSeries().Count == 1 && (chart.Type == ChartTypeChart.Column3D || chart.Type == ChartTypeChart.ConicalColumn3D || chart.Type == ChartTypeChart.CylindricalColumn3D || chart.Type == ChartTypeChart.PyramidColumn3D))
                    heightRatio *= 0.67f;
                // Two candidate sizes are computed. The *ByWidth pair makes the projected
                // horizontal extent equal bounds.Width, and the *ByHeight pair makes the projected
                // vertical extent equal bounds.Height.
                double widthByWidth = 0.0;
                double heightByWidth = 0.0;
                double widthByHeight = 0.0;
                double heightByHeight = 0.0;
                switch (quadrant)
                {
                    case 1:
                    case 2:
                    case 5:
                    case 6:
                        // In these quadrants the front edge is the depth, W / depthRatio, and the
                        // receding width adds W * rotationSin. Solving W * (1 / depthRatio +
                        // rotationSin) = bounds.Width for W gives this line.
                        widthByWidth = bounds.Width / (1.0 / depthRatio + rotationSin);
                        // Vertical extent is the box height W * heightRatio plus the receding
                        // width's rise W * elevationSin. This line solves that sum for W.
                        widthByHeight = bounds.Height / (elevationSin + heightRatio);
                        break;
                    case 0:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                        if (!isBar)
                        {
                            // Here the width is in front, and the receding depth W / depthRatio
                            // adds W * rotationSin / depthRatio horizontally.
                            widthByWidth = bounds.Width / (1.0 + rotationSin / depthRatio);
                            // Example: bounds 400x300, depthRatio 4, Rotation 20 (sine 0.342),
                            // Elevation 15 (sine 0.259) and heightRatio 1. This gives widthByWidth
                            // = 400 / 1.0855 ≈ 368.5 and widthByHeight = 300 / 1.0647 ≈ 281.8.
                            widthByHeight = bounds.Height / (heightRatio + elevationSin / depthRatio);
                        }
                        else
                        {
                            // For bar charts the box height is W / heightRatio and the depth is
                            // that height over depthRatio. The receding depth therefore adds W *
                            // rotationSin / depthRatio / heightRatio to the width.
                            widthByWidth = bounds.Width / (1.0 + rotationSin / depthRatio / heightRatio);
                            // Solves (W / heightRatio) * (1 + elevationSin / depthRatio) =
                            // bounds.Height for W.
                            widthByHeight = bounds.Height * heightRatio / (1.0 + elevationSin / depthRatio);
                        }
                        break;
                }
                if (!isBar)
                {
                    // Heights follow from each candidate width through the same height rule used
                    // in the extent formulas above.
                    heightByWidth = widthByWidth * heightRatio;
                    heightByHeight = widthByHeight * heightRatio;
                }
                else
                {
                    heightByWidth = widthByWidth / heightRatio;
                    heightByHeight = widthByHeight / heightRatio;
                }
                // The pair with the smaller height is the binding constraint, so choosing it keeps
                // both projected extents inside bounds. In the example, 368.5 < 281.8 is false, so
                // width and height become 281.8 and depth becomes 281.8 / 4 ≈ 70.4.
                if (heightByWidth < heightByHeight)
                {
                    chart.GetPlotBox().Width = (float)widthByWidth;
                    chart.GetPlotBox().Height = (float)heightByWidth;
                }
                else
                {
                    chart.GetPlotBox().Width = (float)widthByHeight;
                    chart.GetPlotBox().Height = (float)heightByHeight;
                }
                // Depth follows Width for column-style boxes and Height for bar boxes. These are
                // the dimensions the depthRatio terms in the formulas above were divided from.
                chart.GetPlotBox().SetDepth(!isBar ? (float)(chart.GetPlotBox().Width / depthRatio) : (float)(chart.GetPlotBox().Height / depthRatio));
                // Centred horizontally. In the example, X = bounds.X + (400 - 281.8) / 2 ≈
                // bounds.X + 59.1.
                chart.GetPlotBox().X = bounds.X + ((float)bounds.Width - chart.GetPlotBox().Width) / 2f;
                // Y is the bottom edge of the vertically centred box, not its top. In the example,
                // Y = bounds.Y + 300 - (300 - 281.8) / 2 ≈ bounds.Y + 290.9, and DrawBar3D uses
                // this Y as the floor's reference.
                chart.GetPlotBox().Y = bounds.Y + (float)bounds.Height - ((float)bounds.Height - chart.GetPlotBox().Height) / 2f;
            }
            else
            {
                // Auto-scaling mode: the box takes the aspect ratio of bounds instead of
                // HeightPercent. The single-series column reduction is kept as a separate scale
                // factor applied after the fit.
                float heightScale = 1f;
                if (chart.GetSeries().Count == 1 && (chart.Type == ChartTypeChart.Column3D || chart.Type == ChartTypeChart.ConicalColumn3D || chart.Type == ChartTypeChart.CylindricalColumn3D || chart.Type == ChartTypeChart.PyramidColumn3D))
                    heightScale = 0.67f;
                double widthByWidth = 0.0;
                double heightByWidth = 0.0;
                double widthByHeight = 0.0;
                double heightByHeight = 0.0;
                switch (quadrant)
                {
                    case 1:
                    case 2:
                    case 5:
                    case 6:
                        // Same horizontal fit as the fixed-height branch for these quadrants,
                        // because the horizontal extent does not involve the box height.
                        widthByWidth = bounds.Width / (1.0 / depthRatio + rotationSin);
                        // Box height is W * bounds.Height / bounds.Width. Adding the receding
                        // width's rise W * elevationSin and setting the sum to bounds.Height gives
                        // this expression for W.
                        widthByHeight = bounds.Height * bounds.Width / (bounds.Width * elevationSin + bounds.Height);
                        break;
                    case 0:
                    case 3:
                    case 4:
                    case 7:
                    case 8:
                        if (!isBar)
                        {
                            widthByWidth = bounds.Width / (1.0 + rotationSin / depthRatio);
                            // Same idea with the receding depth: W * bounds.Height / bounds.Width
                            // + W * elevationSin / depthRatio = bounds.Height, solved for W.
                            widthByHeight = bounds.Height * bounds.Width / (bounds.Width * elevationSin / depthRatio + bounds.Height);
                        }
                        else
                        {
                            // For bar charts the depth is the box height over depthRatio, which is
                            // W * bounds.Height / bounds.Width / depthRatio. Solving W plus that
                            // depth times rotationSin = bounds.Width gives this line.
                            widthByWidth = bounds.Width * bounds.Width / (bounds.Height * rotationSin / depthRatio + bounds.Width);
                            // Vertical extent is H * (1 + elevationSin / depthRatio) =
                            // bounds.Height. Converting that H back to a width through the bounds
                            // aspect ratio gives this line.
                            widthByHeight = bounds.Width / (1.0 + elevationSin / depthRatio);
                        }
                        break;
                }
                // Heights follow the bounds aspect ratio: for bounds 400x300, the height is 0.75
                // of the width.
                heightByWidth = widthByWidth * (double)bounds.Height / bounds.Width;
                heightByHeight = widthByHeight * (double)bounds.Height / bounds.Width;
                if (heightByWidth < heightByHeight)
                {
                    chart.GetPlotBox().Width = (float)widthByWidth;
                    chart.GetPlotBox().Height = (float)heightByWidth;
                }
                else
                {
                    chart.GetPlotBox().Width = (float)widthByHeight;
                    chart.GetPlotBox().Height = (float)heightByHeight;
                }
                // The 0.67 factor is applied after the fit, so the box ends up shorter than the
                // fitted size. The depth and centring below then use this reduced height.
                chart.GetPlotBox().Height = chart.GetPlotBox().Height * heightScale;
                chart.GetPlotBox().SetDepth(!isBar ? (float)(chart.GetPlotBox().Width / depthRatio) : (float)(chart.GetPlotBox().Height / depthRatio));
                chart.GetPlotBox().X = bounds.X + ((float)bounds.Width - chart.GetPlotBox().Width) / 2f;
                chart.GetPlotBox().Y = bounds.Y + (float)bounds.Height - ((float)bounds.Height - chart.GetPlotBox().Height) / 2f;
            }
        }

        /// <summary>
        /// Covers the stacked and 100%-stacked bar, column, cone, cylinder and pyramid 3-D types.
        /// Area3DStacked and Area3D100PercentStacked are not listed, so PlaceChart sizes them with
        /// the general depth formula.
        /// </summary>
        private static bool IsStacked(ChartTypeChart chartType)
        {
            switch (chartType)
            {
                case ChartTypeChart.Bar3DStacked:
                case ChartTypeChart.Bar3D100PercentStacked:
                case ChartTypeChart.Column3DStacked:
                case ChartTypeChart.Column3D100PercentStacked:
                case ChartTypeChart.ConeStacked:
                case ChartTypeChart.Cone100PercentStacked:
                case ChartTypeChart.ConicalBarStacked:
                case ChartTypeChart.ConicalBar100PercentStacked:
                case ChartTypeChart.CylinderStacked:
                case ChartTypeChart.Cylinder100PercentStacked:
                case ChartTypeChart.CylindricalBarStacked:
                case ChartTypeChart.CylindricalBar100PercentStacked:
                case ChartTypeChart.PyramidStacked:
                case ChartTypeChart.Pyramid100PercentStacked:
                case ChartTypeChart.PyramidBarStacked:
                case ChartTypeChart.PyramidBar100PercentStacked:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Selects the types for which PlaceChart counts the intervals between points instead of
        /// the points, unless the axis sits between categories or a data table is shown.
        /// </summary>
        private static bool IsAreaOrLine(ChartTypeChart chartType)
        {
            switch (chartType)
            {
                case ChartTypeChart.Area3D:
                case ChartTypeChart.Area3DStacked:
                case ChartTypeChart.Area3D100PercentStacked:
                case ChartTypeChart.Line3D:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the floor, back walls, gridlines, outlines and axis crossing line of the box
        /// placed by PlaceChart. PlaceChart must have run first, because this method reads the
        /// box's X, Y, Width, Height and Depth. The method does nothing for pie 3-D charts or when
        /// chart.GetPlotArea().IsHidden() is true.
        /// </summary>
        internal static void DrawBar3D(IGraphicsContext graphics, Chart2 chart, bool isBar)
        {
            // Both checks skip everything, including appending to Corners, so nothing is drawn or
            // recorded for pie 3-D charts or a hidden plot area.
            if (!IsPie3D(chart) && !chart.GetPlotArea().IsHidden())
            {
                // The horizontal centre comes from GetCenterX of the box. Y is its bottom edge, so
                // corners 0-3 form the floor.
                float centerX = chart.GetPlotBox().GetCenterX();
                float centerY = chart.GetPlotBox().Y;
                PointF center = new PointF(centerX, centerY);
                // Uses the same folding and quadrant as PlaceChart, so the projected outline
                // matches the extents that method fitted.
                int angle = chart.Rotation % 90;
                if (angle >= 45) angle = 90 - angle;
                int quadrant = chart.Rotation / 45;
                // frontSize runs across the screen and sideSize recedes. Quadrants 1, 2, 5 and 6
                // put Depth in front, the same grouping PlaceChart used.
                float frontSize = ((quadrant == 0 || quadrant == 3 || quadrant == 4 || quadrant == 7 || quadrant == 8) ? chart.GetPlotBox().Width : chart.GetPlotBox().Depth);
                float sideSize = ((quadrant == 0 || quadrant == 3 || quadrant == 4 || quadrant == 7 || quadrant == 8) ? chart.GetPlotBox().Depth : chart.GetPlotBox().Width);
                // offsetX and offsetY are the screen shift of the receding edge. With sideSize
                // 70.4, Rotation 20 and Elevation 15, offsetX ≈ 24.1 and offsetY ≈ 18.2.
                float offsetX = sideSize * (float)Math.Sin((double)angle * Math.PI / 180.0);
                // The sine of Elevation is signed here, while PlaceChart used its absolute value,
                // so a negative elevation flips the direction of the floor's vertical offset.
                float offsetY = sideSize * (float)Math.Sin((double)chart.Elevation * Math.PI / 180.0);
                PointF[] corners = new PointF[8];
                // Every case centres the floor's horizontal span frontSize + offsetX on centerX
                // and its vertical span offsetY on centerY. In every case, edge 0-1 spans the box
                // Width and edge 1-2 spans its Depth; only the screen direction changes. A
                // quadrant outside 0..8 leaves corners 0-3 at the origin.
                switch (quadrant)
                {
                    // Quadrant 1: edge 0-1 recedes by the Width-based offsets, moving right and
                    // down by offsetY, and edge 1-2 runs across the front with length Depth.
                    case 1:
                        corners[0].X = center.X - (frontSize + offsetX) / 2f;
                        corners[1].X = corners[0].X + offsetX;
                        corners[2].X = corners[1].X + frontSize;
                        corners[3].X = corners[0].X + frontSize;
                        corners[0].Y = center.Y - offsetY / 2f;
                        corners[1].Y = corners[0].Y + offsetY;
                        corners[2].Y = corners[1].Y;
                        corners[3].Y = corners[0].Y;
                        break;
                    case 2:
                        corners[1].X = center.X - (frontSize + offsetX) / 2f;
                        corners[0].X = corners[1].X + offsetX;
                        corners[2].X = corners[1].X + frontSize;
                        corners[3].X = corners[0].X + frontSize;
                        corners[0].Y = center.Y - offsetY / 2f;
                        corners[1].Y = corners[0].Y + offsetY;
                        corners[2].Y = corners[1].Y;
                        corners[3].Y = corners[0].Y;
                        break;
                    case 3:
                        corners[1].X = center.X - (frontSize + offsetX) / 2f;
                        corners[0].X = corners[1].X + frontSize;
                        corners[2].X = corners[1].X + offsetX;
                        corners[3].X = corners[2].X + frontSize;
                        corners[0].Y = center.Y - offsetY / 2f;
                        corners[1].Y = corners[0].Y;
                        corners[2].Y = corners[1].Y + offsetY;
                        corners[3].Y = corners[2].Y;
                        break;
                    case 4:
                        corners[0].X = center.X + (frontSize + offsetX) / 2f;
                        corners[1].X = corners[0].X - frontSize;
                        corners[2].X = corners[1].X - offsetX;
                        corners[3].X = corners[2].X + frontSize;
                        corners[0].Y = center.Y - offsetY / 2f;
                        corners[1].Y = corners[0].Y;
                        corners[2].Y = corners[1].Y + offsetY;
                        corners[3].Y = corners[2].Y;
                        break;
                    case 5:
                        corners[0].X = center.X + (frontSize + offsetX) / 2f;
                        corners[1].X = corners[0].X - offsetX;
                        corners[2].X = corners[1].X - frontSize;
                        corners[3].X = corners[0].X - frontSize;
                        corners[0].Y = center.Y + offsetY / 2f;
                        corners[1].Y = corners[0].Y - offsetY;
                        corners[2].Y = corners[1].Y;
                        corners[3].Y = corners[0].Y;
                        break;
                    case 6:
                        corners[1].X = center.X + (frontSize + offsetX) / 2f;
                        corners[0].X = corners[1].X - offsetX;
                        corners[2].X = corners[1].X - frontSize;
                        corners[3].X = corners[0].X - frontSize;
                        corners[0].Y = center.Y + offsetY / 2f;
                        corners[1].Y = corners[0].Y - offsetY;
                        corners[2].Y = corners[1].Y;
                        corners[3].Y = corners[0].Y;
                        break;
                    case 7:
                        corners[1].X = center.X + (frontSize + offsetX) / 2f;
                        corners[0].X = corners[1].X - frontSize;
                        corners[2].X = corners[1].X - offsetX;
                        corners[3].X = corners[2].X - frontSize;
                        corners[0].Y = center.Y + offsetY / 2f;
                        corners[1].Y = corners[0].Y;
                        corners[2].Y = corners[1].Y - offsetY;
                        corners[3].Y = corners[2].Y;
                        break;
                    // Quadrants 0 and 8: corner 0 is front-left, 1 lies frontSize to its right,
                    // and 2 and 3 are 1 and 0 shifted right by offsetX and up by offsetY.
                    case 0:
                    case 8:
                        corners[0].X = center.X - (frontSize + offsetX) / 2f;
                        corners[1].X = corners[0].X + frontSize;
                        corners[2].X = corners[1].X + offsetX;
                        corners[3].X = corners[0].X + offsetX;
                        corners[0].Y = center.Y + offsetY / 2f;
                        corners[1].Y = corners[0].Y;
                        corners[2].Y = corners[1].Y - offsetY;
                        corners[3].Y = corners[2].Y;
                        break;
                }
                corners[4].X = corners[0].X;
                corners[5].X = corners[1].X;
                corners[6].X = corners[2].X;
                corners[7].X = corners[3].X;
                // Subtracting Height moves up the screen, so index k + 4 is always straight above
                // index k.
                corners[4].Y = corners[0].Y - chart.GetPlotBox().Height;
                corners[5].Y = corners[1].Y - chart.GetPlotBox().Height;
                corners[6].Y = corners[2].Y - chart.GetPlotBox().Height;
                corners[7].Y = corners[3].Y - chart.GetPlotBox().Height;
                // All eight vertices are appended to Corners in index order. This method never
                // clears the list, so calling it twice appends another eight.
                chart.GetPlotBox().Corners.Add(new PointF(corners[0].X, corners[0].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[1].X, corners[1].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[2].X, corners[2].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[3].X, corners[3].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[4].X, corners[4].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[5].X, corners[5].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[6].X, corners[6].Y));
                chart.GetPlotBox().Corners.Add(new PointF(corners[7].X, corners[7].Y));
                // Holds three pairs. DrawGridLines takes the step direction from 0 to 1, then
                // draws each gridline through shifted copies of points 0, 2 and 4, so it reads
                // only indices 0, 1, 2 and 4.
                PointF[] gridPoints = new PointF[6];
                // Bar charts use a fixed set of faces whatever the quadrant: the floor fill goes
                // on face 0-3-7-4, and the plot-box fill on faces 0-1-2-3 and 2-3-7-6.
                if (isBar)
                {
                    // The floor is also filled at zero elevation here, while the column branch
                    // below needs Elevation > 0.
                    if (chart.Elevation >= 0)
                    {
                        // The brush gets the truncated bounding box of the same polygon it fills,
                        // from GetBounds.
                        using (System.Drawing.Brush floorBrush = BrushFactory.CreateBrush(chart.GetFloor().GetFill(), GetBounds(new PointF[4] { corners[0], corners[3], corners[7], corners[4] })))
                        {
                            graphics.FillPolygon(floorBrush, new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
                        }
                    }
                    using (System.Drawing.Brush backBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[0], corners[1], corners[2], corners[3] })))
                    {
                        graphics.FillPolygon(backBrush, new PointF[4] { corners[0], corners[1], corners[2], corners[3] });
                    }
                    using (System.Drawing.Brush sideBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[2], corners[3], corners[7], corners[6] })))
                    {
                        graphics.FillPolygon(sideBrush, new PointF[4] { corners[2], corners[3], corners[7], corners[6] });
                    }
                    // When not reversed, value gridlines step from corner 0 toward corner 1.
                    // Reversal swaps each pair, so the steps start from corner 1 instead.
                    if (!chart.GetValueAxis().IsPlotOrderReversed)
                    {
                        gridPoints[0] = corners[0];
                        gridPoints[1] = corners[1];
                        gridPoints[2] = corners[3];
                        gridPoints[3] = corners[2];
                        gridPoints[4] = corners[7];
                        gridPoints[5] = corners[6];
                    }
                    else
                    {
                        gridPoints[0] = corners[1];
                        gridPoints[1] = corners[0];
                        gridPoints[2] = corners[2];
                        gridPoints[3] = corners[3];
                        gridPoints[4] = corners[6];
                        gridPoints[5] = corners[7];
                    }
                    // The value axis (GetValueAxis) and the category axis (GetCategoryAxis) each draw
                    // gridlines across the two visible walls.
                    DrawGridLines(graphics, chart.GetValueAxis(), gridPoints);
                    // Category gridlines step along edge 0-4 (or from 4 when reversed) and bend
                    // across corners 3/7 and 2/6.
                    if (!chart.GetCategoryAxis().IsPlotOrderReversed)
                    {
                        gridPoints[0] = corners[0];
                        gridPoints[1] = corners[4];
                        gridPoints[2] = corners[3];
                        gridPoints[3] = corners[7];
                        gridPoints[4] = corners[2];
                        gridPoints[5] = corners[6];
                    }
                    else
                    {
                        gridPoints[0] = corners[4];
                        gridPoints[1] = corners[0];
                        gridPoints[2] = corners[7];
                        gridPoints[3] = corners[3];
                        gridPoints[4] = corners[6];
                        gridPoints[5] = corners[2];
                    }
                    DrawGridLines(graphics, chart.GetCategoryAxis(), gridPoints);
                    // The floor border is drawn after the gridlines, so it lies over their ends.
                    // The plot-box outline is then drawn over both.
                    DrawFloorBorder(graphics, chart, corners, isBar);
                    // Outlines seven edges: the four around face 0-1-2-3, then the three that
                    // close face 2-3-7-6 together with its shared edge 2-3.
                    using (Pen pen = PenFactory.CreatePen(chart.GetPlotBox().GetLine()))
                    {
                        graphics.DrawLineBetween(pen, corners[0], corners[1]);
                        graphics.DrawLineBetween(pen, corners[1], corners[2]);
                        graphics.DrawLineBetween(pen, corners[2], corners[3]);
                        graphics.DrawLineBetween(pen, corners[0], corners[3]);
                        graphics.DrawLineBetween(pen, corners[2], corners[6]);
                        graphics.DrawLineBetween(pen, corners[6], corners[7]);
                        graphics.DrawLineBetween(pen, corners[7], corners[3]);
                    }
                }
                else
                {
                    // Column-style charts fill the floor face 0-1-2-3 only when Elevation is
                    // strictly positive.
                    if (chart.Elevation > 0)
                    {
                        using (System.Drawing.Brush floorBrush = BrushFactory.CreateBrush(chart.GetFloor().GetFill(), GetBounds(new PointF[4] { corners[0], corners[1], corners[2], corners[3] })))
                        {
                            graphics.FillPolygon(floorBrush, new PointF[4] { corners[0], corners[1], corners[2], corners[3] });
                        }
                    }
                    // One pen serves whichever case runs and is disposed after the switch. A
                    // quadrant outside 0..8 draws no walls, gridlines or floor border here.
                    using (Pen wallPen = PenFactory.CreatePen(chart.GetPlotBox().GetLine()))
                    {
                        // The pair of visible back walls depends on the quadrant. Each case fills
                        // two walls, draws gridlines for GetValueAxis, GetCategoryAxis and GetSeriesAxis, then
                        // outlines the visible back edges.
                        switch (quadrant)
                        {
                            // Quadrants 2 and 3 show walls 0-3-7-4 and 0-1-5-4, which share the
                            // vertical edge 0-4.
                            case 2:
                            case 3:
                                {
                                    using (System.Drawing.Brush firstWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[0], corners[3], corners[7], corners[4] })))
                                    {
                                        graphics.FillPolygon(firstWallBrush, new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
                                    }
                                    using (System.Drawing.Brush secondWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[0], corners[1], corners[5], corners[4] })))
                                    {
                                        graphics.FillPolygon(secondWallBrush, new PointF[4] { corners[0], corners[1], corners[5], corners[4] });
                                    }
                                    // Value gridlines step upward from floor corner 1 to top
                                    // corner 5 and bend across edges 0-4 and 3-7.
                                    if (!chart.GetValueAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[1];
                                        gridPoints[1] = corners[5];
                                        gridPoints[2] = corners[0];
                                        gridPoints[3] = corners[4];
                                        gridPoints[4] = corners[3];
                                        gridPoints[5] = corners[7];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[5];
                                        gridPoints[1] = corners[1];
                                        gridPoints[2] = corners[4];
                                        gridPoints[3] = corners[0];
                                        gridPoints[4] = corners[7];
                                        gridPoints[5] = corners[3];
                                    }
                                    DrawGridLines(graphics, chart.GetValueAxis(), gridPoints);
                                    // Category gridlines step along floor edge 3-2 and run across
                                    // the floor and up wall 0-1-5-4.
                                    if (!chart.GetCategoryAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[3];
                                        gridPoints[1] = corners[2];
                                        gridPoints[2] = corners[0];
                                        gridPoints[3] = corners[1];
                                        gridPoints[4] = corners[4];
                                        gridPoints[5] = corners[5];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[2];
                                        gridPoints[1] = corners[3];
                                        gridPoints[2] = corners[1];
                                        gridPoints[3] = corners[0];
                                        gridPoints[4] = corners[5];
                                        gridPoints[5] = corners[4];
                                    }
                                    DrawGridLines(graphics, chart.GetCategoryAxis(), gridPoints);
                                    // Series gridlines step along edge 1-2 and cross the floor and
                                    // wall 0-3-7-4.
                                    if (!chart.GetSeriesAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[1];
                                        gridPoints[1] = corners[2];
                                        gridPoints[2] = corners[0];
                                        gridPoints[3] = corners[3];
                                        gridPoints[4] = corners[4];
                                        gridPoints[5] = corners[7];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[2];
                                        gridPoints[1] = corners[1];
                                        gridPoints[2] = corners[3];
                                        gridPoints[3] = corners[0];
                                        gridPoints[4] = corners[7];
                                        gridPoints[5] = corners[4];
                                    }
                                    DrawGridLines(graphics, chart.GetSeriesAxis(), gridPoints);
                                    DrawFloorBorder(graphics, chart, corners, isBar);
                                    // Outlines the two walls' vertical edges and the visible floor
                                    // and top edges that bound them.
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[4]);
                                    graphics.DrawLineBetween(wallPen, corners[3], corners[7]);
                                    graphics.DrawLineBetween(wallPen, corners[1], corners[5]);
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[3]);
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[1]);
                                    graphics.DrawLineBetween(wallPen, corners[7], corners[4]);
                                    graphics.DrawLineBetween(wallPen, corners[4], corners[5]);
                                    break;
                                }
                            // Quadrants 4 and 5 show walls 0-1-5-4 and 1-2-6-5, which share edge
                            // 1-5.
                            case 4:
                            case 5:
                                {
                                    using (System.Drawing.Brush firstWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[0], corners[1], corners[5], corners[4] })))
                                    {
                                        graphics.FillPolygon(firstWallBrush, new PointF[4] { corners[0], corners[1], corners[5], corners[4] });
                                    }
                                    using (System.Drawing.Brush secondWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[1], corners[2], corners[6], corners[5] })))
                                    {
                                        graphics.FillPolygon(secondWallBrush, new PointF[4] { corners[1], corners[2], corners[6], corners[5] });
                                    }
                                    // Value gridlines step upward from corner 0 to corner 4 and
                                    // bend at edge 1-5 toward edge 2-6.
                                    if (!chart.GetValueAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[0];
                                        gridPoints[1] = corners[4];
                                        gridPoints[2] = corners[1];
                                        gridPoints[3] = corners[5];
                                        gridPoints[4] = corners[2];
                                        gridPoints[5] = corners[6];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[4];
                                        gridPoints[1] = corners[0];
                                        gridPoints[2] = corners[5];
                                        gridPoints[3] = corners[1];
                                        gridPoints[4] = corners[6];
                                        gridPoints[5] = corners[2];
                                    }
                                    DrawGridLines(graphics, chart.GetValueAxis(), gridPoints);
                                    if (!chart.GetCategoryAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[3];
                                        gridPoints[1] = corners[2];
                                        gridPoints[2] = corners[0];
                                        gridPoints[3] = corners[1];
                                        gridPoints[4] = corners[4];
                                        gridPoints[5] = corners[5];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[2];
                                        gridPoints[1] = corners[3];
                                        gridPoints[2] = corners[1];
                                        gridPoints[3] = corners[0];
                                        gridPoints[4] = corners[5];
                                        gridPoints[5] = corners[4];
                                    }
                                    DrawGridLines(graphics, chart.GetCategoryAxis(), gridPoints);
                                    // Series gridlines step from corner 3 toward corner 0 and pass
                                    // through edges 2 and 6.
                                    if (!chart.GetSeriesAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[3];
                                        gridPoints[1] = corners[0];
                                        gridPoints[2] = corners[2];
                                        gridPoints[3] = corners[1];
                                        gridPoints[4] = corners[6];
                                        gridPoints[5] = corners[5];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[0];
                                        gridPoints[1] = corners[3];
                                        gridPoints[2] = corners[1];
                                        gridPoints[3] = corners[2];
                                        gridPoints[4] = corners[5];
                                        gridPoints[5] = corners[6];
                                    }
                                    DrawGridLines(graphics, chart.GetSeriesAxis(), gridPoints);
                                    DrawFloorBorder(graphics, chart, corners, isBar);
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[4]);
                                    graphics.DrawLineBetween(wallPen, corners[1], corners[5]);
                                    graphics.DrawLineBetween(wallPen, corners[2], corners[6]);
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[1]);
                                    graphics.DrawLineBetween(wallPen, corners[1], corners[2]);
                                    graphics.DrawLineBetween(wallPen, corners[4], corners[5]);
                                    graphics.DrawLineBetween(wallPen, corners[5], corners[6]);
                                    break;
                                }
                            // Quadrants 6 and 7 show walls 1-2-6-5 and 2-3-7-6, which share edge
                            // 2-6.
                            case 6:
                            case 7:
                                {
                                    using (System.Drawing.Brush firstWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[1], corners[2], corners[6], corners[5] })))
                                    {
                                        graphics.FillPolygon(firstWallBrush, new PointF[4] { corners[1], corners[2], corners[6], corners[5] });
                                    }
                                    using (System.Drawing.Brush secondWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GetBounds(new PointF[4] { corners[2], corners[3], corners[7], corners[6] })))
                                    {
                                        graphics.FillPolygon(secondWallBrush, new PointF[4] { corners[2], corners[3], corners[7], corners[6] });
                                    }
                                    // Value gridlines step upward from corner 3 to corner 7 and
                                    // bend at edge 2-6 toward edge 1-5.
                                    if (!chart.GetValueAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[3];
                                        gridPoints[1] = corners[7];
                                        gridPoints[2] = corners[2];
                                        gridPoints[3] = corners[6];
                                        gridPoints[4] = corners[1];
                                        gridPoints[5] = corners[5];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[7];
                                        gridPoints[1] = corners[3];
                                        gridPoints[2] = corners[6];
                                        gridPoints[3] = corners[2];
                                        gridPoints[4] = corners[5];
                                        gridPoints[5] = corners[1];
                                    }
                                    DrawGridLines(graphics, chart.GetValueAxis(), gridPoints);
                                    if (!chart.GetCategoryAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[0];
                                        gridPoints[1] = corners[1];
                                        gridPoints[2] = corners[3];
                                        gridPoints[3] = corners[2];
                                        gridPoints[4] = corners[7];
                                        gridPoints[5] = corners[6];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[1];
                                        gridPoints[1] = corners[0];
                                        gridPoints[2] = corners[2];
                                        gridPoints[3] = corners[3];
                                        gridPoints[4] = corners[6];
                                        gridPoints[5] = corners[7];
                                    }
                                    DrawGridLines(graphics, chart.GetCategoryAxis(), gridPoints);
                                    if (!chart.GetSeriesAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[3];
                                        gridPoints[1] = corners[0];
                                        gridPoints[2] = corners[2];
                                        gridPoints[3] = corners[1];
                                        gridPoints[4] = corners[6];
                                        gridPoints[5] = corners[5];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[0];
                                        gridPoints[1] = corners[3];
                                        gridPoints[2] = corners[1];
                                        gridPoints[3] = corners[2];
                                        gridPoints[4] = corners[5];
                                        gridPoints[5] = corners[6];
                                    }
                                    DrawGridLines(graphics, chart.GetSeriesAxis(), gridPoints);
                                    DrawFloorBorder(graphics, chart, corners, isBar);
                                    graphics.DrawLineBetween(wallPen, corners[3], corners[7]);
                                    graphics.DrawLineBetween(wallPen, corners[1], corners[5]);
                                    graphics.DrawLineBetween(wallPen, corners[2], corners[6]);
                                    graphics.DrawLineBetween(wallPen, corners[2], corners[3]);
                                    graphics.DrawLineBetween(wallPen, corners[1], corners[2]);
                                    graphics.DrawLineBetween(wallPen, corners[6], corners[7]);
                                    graphics.DrawLineBetween(wallPen, corners[5], corners[6]);
                                    break;
                                }
                            // Quadrants 0, 1 and 8 show walls 0-3-7-4 and 2-3-7-6, which share
                            // edge 3-7. Their brush rectangles come from
                            // GraphicsPathHelper.GetBounds on a path instead of the local
                            // GetBounds.
                            case 0:
                            case 1:
                            case 8:
                                {
                                    GraphicsPath firstWallPath = new GraphicsPath();
                                    firstWallPath.AddPolygon(new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
                                    using (System.Drawing.Brush firstWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GraphicsPathHelper.GetBounds(firstWallPath)))
                                    {
                                        graphics.FillPolygon(firstWallBrush, new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
                                    }
                                    GraphicsPath secondWallPath = new GraphicsPath();
                                    secondWallPath.AddPolygon(new PointF[4] { corners[2], corners[3], corners[7], corners[6] });
                                    using (System.Drawing.Brush secondWallBrush = BrushFactory.CreateBrush(chart.GetPlotBox().GetFill(), GraphicsPathHelper.GetBounds(secondWallPath)))
                                    {
                                        graphics.FillPolygon(secondWallBrush, new PointF[4] { corners[2], corners[3], corners[7], corners[6] });
                                    }
                                    // Value gridlines step upward from corner 0 to corner 4 and
                                    // bend at edge 3-7 toward edge 2-6.
                                    if (!chart.GetValueAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[0];
                                        gridPoints[1] = corners[4];
                                        gridPoints[2] = corners[3];
                                        gridPoints[3] = corners[7];
                                        gridPoints[4] = corners[2];
                                        gridPoints[5] = corners[6];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[4];
                                        gridPoints[1] = corners[0];
                                        gridPoints[2] = corners[7];
                                        gridPoints[3] = corners[3];
                                        gridPoints[4] = corners[6];
                                        gridPoints[5] = corners[2];
                                    }
                                    DrawGridLines(graphics, chart.GetValueAxis(), gridPoints);
                                    if (!chart.GetCategoryAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[0];
                                        gridPoints[1] = corners[1];
                                        gridPoints[2] = corners[3];
                                        gridPoints[3] = corners[2];
                                        gridPoints[4] = corners[7];
                                        gridPoints[5] = corners[6];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[1];
                                        gridPoints[1] = corners[0];
                                        gridPoints[2] = corners[2];
                                        gridPoints[3] = corners[3];
                                        gridPoints[4] = corners[6];
                                        gridPoints[5] = corners[7];
                                    }
                                    DrawGridLines(graphics, chart.GetCategoryAxis(), gridPoints);
                                    // Series gridlines step along edge 1-2 and cross the floor and
                                    // wall 0-3-7-4.
                                    if (!chart.GetSeriesAxis().IsPlotOrderReversed)
                                    {
                                        gridPoints[0] = corners[1];
                                        gridPoints[1] = corners[2];
                                        gridPoints[2] = corners[0];
                                        gridPoints[3] = corners[3];
                                        gridPoints[4] = corners[4];
                                        gridPoints[5] = corners[7];
                                    }
                                    else
                                    {
                                        gridPoints[0] = corners[2];
                                        gridPoints[1] = corners[1];
                                        gridPoints[2] = corners[3];
                                        gridPoints[3] = corners[0];
                                        gridPoints[4] = corners[7];
                                        gridPoints[5] = corners[4];
                                    }
                                    DrawGridLines(graphics, chart.GetSeriesAxis(), gridPoints);
                                    DrawFloorBorder(graphics, chart, corners, isBar);
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[4]);
                                    graphics.DrawLineBetween(wallPen, corners[3], corners[7]);
                                    graphics.DrawLineBetween(wallPen, corners[2], corners[6]);
                                    graphics.DrawLineBetween(wallPen, corners[0], corners[3]);
                                    graphics.DrawLineBetween(wallPen, corners[3], corners[2]);
                                    graphics.DrawLineBetween(wallPen, corners[7], corners[4]);
                                    graphics.DrawLineBetween(wallPen, corners[7], corners[6]);
                                    break;
                                }
                        }
                    }
                }
                // Distance along the value axis, in whole units of the box's Height (Width for bar
                // charts), at which the category axis line is drawn.
                int crossOffset = GetCrossOffset(chart.GetValueAxis(), isBar);
                // Zero means the crossing lies at the axis's start edge, which the box outline
                // already covers, so no extra line is drawn. Offsets below one unit also truncate
                // to zero.
                if (crossOffset != 0)
                {
                    // Only indices 2 and 3 of the returned points are used, so
                    // ChartPointsHelper.GetBoxCorners must return at least four.
                    PointF[] plotPoints = ChartPointsHelper.GetBoxCorners(chart);
                    if (isBar)
                    {
                        // Bar charts get a vertical line the box Height long, shifted right by the
                        // offset from plotPoints[2].
                        PenFactory.DrawLine(graphics, plotPoints[2].X + (float)crossOffset, plotPoints[2].Y, plotPoints[2].X + (float)crossOffset, plotPoints[2].Y - chart.GetPlotBox().Height, chart.GetCategoryAxis().GetAxisLine());
                    }
                    else
                    {
                        // Column-style charts get a line from plotPoints[2] to plotPoints[3],
                        // raised by the offset. For example, an offset of 50 draws it 50 units
                        // above that edge.
                        PenFactory.DrawLine(graphics, plotPoints[2].X, plotPoints[2].Y - (float)crossOffset, plotPoints[3].X, plotPoints[3].Y - (float)crossOffset, chart.GetCategoryAxis().GetAxisLine());
                    }
                }
            }
        }

        /// <summary>
        /// Outlines only the floor face when Elevation &gt; 0: face 0-3-7-4 for bar charts and
        /// 0-1-2-3 otherwise, the faces the floor fills use. The pen is created and disposed even
        /// when nothing is drawn.
        /// </summary>
        private static void DrawFloorBorder(IGraphicsContext graphics, Chart2 chart, PointF[] corners, bool isBar)
        {
            using (Pen pen = PenFactory.CreatePen(chart.GetFloor().GetLine()))
            {
                if (chart.Elevation > 0)
                {
                    if (isBar)
                    {
                        graphics.DrawLineBetween(pen, corners[0], corners[3]);
                        graphics.DrawLineBetween(pen, corners[3], corners[7]);
                        graphics.DrawLineBetween(pen, corners[7], corners[4]);
                        graphics.DrawLineBetween(pen, corners[4], corners[0]);
                    }
                    else
                    {
                        graphics.DrawLineBetween(pen, corners[0], corners[1]);
                        graphics.DrawLineBetween(pen, corners[1], corners[2]);
                        graphics.DrawLineBetween(pen, corners[2], corners[3]);
                        graphics.DrawLineBetween(pen, corners[3], corners[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the major and then the minor gridlines of one axis. Each line has two segments,
        /// start to middle to end, and is shifted from points 0, 2 and 4 by the value's offset
        /// times the per-unit step along 0 to 1.
        /// </summary>
        private static void DrawGridLines(IGraphicsContext graphics, ChartAxis axis, PointF[] points)
        {
            // The chart is reached through the axis, for its date-system flag when counting
            // time-scale units.
            Chart2 chart = axis.Chart;
            ScaleUnit baseUnitScale = axis.BaseUnitScale;
            // On a logarithmic axis every value goes through MathHelper.Log10 before any
            // spacing is computed, so the spacing is uniform in that transformed space.
            double max = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.MaxValue) : axis.MaxValue);
            double min = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.MinValue) : axis.MinValue);
            double majorUnit = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.MajorUnit) : axis.MajorUnit);
            double minorUnit = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.MinorUnit) : axis.MinorUnit);
            // On this category type with axis kind Category, the span is counted in base units plus
            // one, so n units fill n+1 slots.
            double span = ((axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale) ? ((double)(AxisScaleHelper.CountBaseUnits(baseUnitScale, (int)max, (int)min, chart.IsDate1904()) + 1)) : (max - min));
            // stepX and stepY are the screen shift per axis unit. With points[0] = (0, 200),
            // points[1] = (0, 0), min 0 and max 100, the step is (0, -2).
            double stepX = (points[1].X - points[0].X) / span;
            double stepY = (points[1].Y - points[0].Y) / span;
            // A zero or negative majorUnit skips the majors, because adding it would never pass
            // max.
            if (axis.GetMajorGridLines().IsVisible && majorUnit > 0.0)
            {
                // The first line sits one unit past min, not at min, because min coincides with
                // the wall edge at points 0, 2 and 4. With min 0, max 100 and unit 20, lines fall
                // at 20, 40, 60, 80 and 100 (Y offsets -40 to -200), and the last one lands on
                // points[1].
                double value = ((axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale) ? AxisScaleHelper.NextMajorDate(axis.BaseUnitScale, axis.MajorUnitScale, (int)majorUnit, (int)min, chart.IsDate1904()) : (min + majorUnit));
                // These copies only supply point instances. Their X and Y are overwritten on every
                // pass before anything is drawn.
                PointF start = MathHelper.CopyPoint(points[0]);
                PointF middle = MathHelper.CopyPoint(points[2]);
                PointF end = MathHelper.CopyPoint(points[4]);
                // The test includes max, so a value that lands exactly on max draws a line along
                // the far edge.
                while (value <= max)
                {
                    // On a time scale the offset is the number of base units from min to the
                    // current date. This matches the base-unit span used for the step.
                    double offset = ((axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale) ? AxisScaleHelper.CountBaseUnits(baseUnitScale, (int)value, (int)min, chart.IsDate1904()) : (value - min));
                    start.X = points[0].X + (float)(stepX * offset);
                    start.Y = points[0].Y + (float)(stepY * offset);
                    middle.X = points[2].X + (float)(stepX * offset);
                    middle.Y = points[2].Y + (float)(stepY * offset);
                    end.X = points[4].X + (float)(stepX * offset);
                    end.Y = points[4].Y + (float)(stepY * offset);
                    PenFactory.DrawLineBetween(graphics, start, middle, axis.GetMajorGridLines());
                    PenFactory.DrawLineBetween(graphics, middle, end, axis.GetMajorGridLines());
                    if (axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale)
                    {
                        value = AxisScaleHelper.NextMajorDate(axis.BaseUnitScale, axis.MajorUnitScale, (int)majorUnit, (int)value, chart.IsDate1904());
                    }
                    else
                    {
                        value += majorUnit;
                    }
                }
            }

            // Minor gridlines are handled independently of the majors, so a minor line is drawn
            // even where it coincides with a major one.
            if (!axis.GetMinorGridLines().IsVisible || !(minorUnit > 0.0))
            {
                return;
            }

            // Time-scale minors start at the next date after min in MinorUnitScale steps, passing
            // the untransformed axis.MinorUnit to the same date helper the majors use.
            double minorValue = ((axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale) ? AxisScaleHelper.NextMajorDate(axis.BaseUnitScale, axis.MinorUnitScale, (int)axis.MinorUnit, (int)min, chart.IsDate1904()) : (min + minorUnit));
            PointF minorStart = MathHelper.CopyPoint(points[0]);
            PointF minorMiddle = MathHelper.CopyPoint(points[2]);
            PointF minorEnd = MathHelper.CopyPoint(points[4]);
            // Same stepping and drawing as the major loop, with the minor unit and the minor
            // gridline format.
            while (minorValue <= max)
            {
                double minorOffset = ((axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale) ? AxisScaleHelper.CountBaseUnits(baseUnitScale, (int)minorValue, (int)min, chart.IsDate1904()) : (minorValue - min));
                minorStart.X = points[0].X + (float)(stepX * minorOffset);
                minorStart.Y = points[0].Y + (float)(stepY * minorOffset);
                minorMiddle.X = points[2].X + (float)(stepX * minorOffset);
                minorMiddle.Y = points[2].Y + (float)(stepY * minorOffset);
                minorEnd.X = points[4].X + (float)(stepX * minorOffset);
                minorEnd.Y = points[4].Y + (float)(stepY * minorOffset);
                PenFactory.DrawLineBetween(graphics, minorStart, minorMiddle, axis.GetMinorGridLines());
                PenFactory.DrawLineBetween(graphics, minorMiddle, minorEnd, axis.GetMinorGridLines());
                if (axis.GetKind() == ChartAxisKind.Category && axis.CategoryType == AxisCategoryType.TimeScale)
                {
                    minorValue = AxisScaleHelper.NextMajorDate(axis.BaseUnitScale, axis.MinorUnitScale, (int)axis.MinorUnit, (int)minorValue, axis.Chart.IsDate1904());
                }
                else
                {
                    // The minor step adds the transformed minorUnit, the same one used in the
                    // guard and at the start.
                    minorValue += minorUnit;
                }
            }
        }

        /// <summary>
        /// Measures the crossing point from the min end, or from the max end when the plot order is
        /// reversed, and scales it to the box Height (Width for bar charts). Example: min 0, max
        /// 100, CrossAt 25, Height 200 gives 25 / 100 * 200 = 50; reversed gives 75 / 100 * 200 =
        /// 150. The cast truncates toward zero.
        /// </summary>
        private static int GetCrossOffset(ChartAxis axis, bool isBar)
        {
            Chart2 chart = axis.Chart;
            // On a logarithmic axis CrossAt, MaxValue and MinValue all pass through
            // MathHelper.Log10, so the fraction is taken in that transformed space.
            double crossAt = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.CrossAt) : axis.CrossAt);
            double max = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.MaxValue) : axis.MaxValue);
            double min = ((axis.IsLogarithmic) ? MathHelper.Log10(axis.MinValue) : axis.MinValue);
            if (axis.IsPlotOrderReversed)
            {
                crossAt = max - crossAt;
            }
            else
            {
                crossAt -= min;
            }
            float length = chart.GetPlotBox().Height;
            if (isBar)
            {
                length = chart.GetPlotBox().Width;
            }
            return (int)(crossAt / (max - min) * (double)length);
        }

        /// <summary>
        /// Pie3D and Pie3DExploded are the only types matched. PlaceChart and DrawBar3D both return
        /// at once for them.
        /// </summary>
        private static bool IsPie3D(Chart2 chart)
        {
            switch (chart.Type)
            {
                case ChartTypeChart.Pie3D:
                case ChartTypeChart.Pie3DExploded:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the types for which PlaceChart divides categoryCount by seriesCount * depth, so
        /// their box depth grows with the number of series. It is internal, so other code in the
        /// assembly can call it.
        /// </summary>
        internal static bool HasFlatDepth(Chart2 chart)
        {
            switch (chart.Type)
            {
                case ChartTypeChart.PyramidColumn3D:
                case ChartTypeChart.Area3D:
                case ChartTypeChart.Column3D:
                case ChartTypeChart.ConicalColumn3D:
                case ChartTypeChart.CylindricalColumn3D:
                case ChartTypeChart.Line3D:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the brush rectangle for a polygon. Coordinates are truncated toward zero: for
        /// example, (10.7, 5.2) and (50.9, 40.8) give X 10, Y 5, width 40 and height 35.
        /// </summary>
        private static RectangleF GetBounds(PointF[] points)
        {
            // Starting left and top at int.MaxValue lets the first point replace them.
            float top = int.MaxValue;
            // right and bottom start at 0, so when every point has a negative X or Y, the
            // rectangle still reaches 0 on that axis.
            float bottom = 0f;
            float left = int.MaxValue;
            float right = 0f;
            for (int i = 0; i < points.Length; i++)
            {
                PointF point = points[i];
                if (point.X < left)
                {
                    left = point.X;
                }
                if (point.X > right)
                {
                    right = point.X;
                }
                if (point.Y < top)
                {
                    top = point.Y;
                }
                if (point.Y > bottom)
                {
                    bottom = point.Y;
                }
            }
            return new RectangleF((float)(int)left, (float)(int)top, (float)(int)(right - left), (float)(int)(bottom - top));
        }
    }
}
