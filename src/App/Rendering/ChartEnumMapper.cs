/*
 * Translates Aspose.Cells chart, drawing and cell enumeration values into the enumerations the
 * renderer works with, and for markers also translates back the other way. Every method is a
 * static, stateless switch or if with a fixed fallback for input it does not name, and none
 * contains a throw. The class holds no fields, so the methods can be called in any order and from
 * any thread without setup. The using aliases inside the namespace give several target
 * enumerations the names that appear in the method signatures. The result depends only on the
 * single enumeration argument.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells.Charts;
using System.Drawing;
using Aspose.Cells.Drawing;
using Aspose.Cells.Pivot;
using System.Drawing.Drawing2D;

using Aspose.Cells;

namespace App.Rendering
{
    using Aspose.Cells.Charts;
    using System;
    using ArrowheadLengthKind = App.Shapes.ArrowheadLength;
    using ArrowheadStyleKind = App.Shapes.ArrowheadStyle;
    using ArrowheadWidthKind = App.Shapes.ArrowheadLengthKind;
    using DashStyleKind = LineDashType;
    using LineCapKind = App.Shapes.LineCapKind;
    using LineStyleKind = App.Shapes.LineStyle;
    using MirrorKind = App.Shapes.MirrorKind;

    /// <summary>
    /// Maps spreadsheet chart and drawing enumerations to the renderer's own enumerations.
    /// </summary>
    internal class ChartEnumMapper
    {
        /// <summary>
        /// Convert type DisplayUnitType to DisplayUnit.
        /// </summary>
        /// <param name="displayUnitType">Specifies the scale factor by which the values are divided when they're displayed on the value axis.</param>
        /// <returns>Return types DisplayUnit.</returns>
        internal static DisplayUnit ToDisplayUnit(DisplayUnitType displayUnitType)
        {
            // Each unit from Hundreds to Trillions maps to the DisplayUnit member of the same
            // name, so ToDisplayUnit(DisplayUnitType.Millions) returns DisplayUnit.Millions. Any
            // DisplayUnitType with no case below, including a number cast to the enumeration that
            // matches no member, ends in the default and yields DisplayUnit.None.
            switch (displayUnitType)
            {
                // The default label is written first, but C# compares the value against every case
                // label before it takes the default, so the position of this branch does not
                // change which inputs reach it.
                default:
                    return DisplayUnit.None;

                case DisplayUnitType.Hundreds:
                    return DisplayUnit.Hundreds;

                case DisplayUnitType.Thousands:
                    return DisplayUnit.Thousands;

                case DisplayUnitType.TenThousands:
                    return DisplayUnit.TenThousands;

                case DisplayUnitType.HundredThousands:
                    return DisplayUnit.HundredThousands;

                case DisplayUnitType.Millions:
                    return DisplayUnit.Millions;

                case DisplayUnitType.TenMillions:
                    return DisplayUnit.TenMillions;

                case DisplayUnitType.HundredMillions:
                    return DisplayUnit.HundredMillions;

                case DisplayUnitType.Billions:
                    return DisplayUnit.Billions;

                case DisplayUnitType.Trillions:
                    return DisplayUnit.Trillions;
            }
        }

        /// <summary>
        /// Convert type FillPattern to HatchStyle.
        /// </summary>
        /// <param name="fillPattern">Specifies the various FillPattern.</param>
        /// <returns>Return types HatchStyle.</returns>
        internal static HatchStyle ToHatchStyle(FillPattern fillPattern)
        {
            // Converts an Aspose fill pattern into a GDI+ HatchStyle from
            // System.Drawing.Drawing2D. The GrayN patterns become the PercentNN hatches with the
            // same number, padded to two digits, so Gray5 gives Percent05 and Gray75 gives
            // Percent75. The other patterns map to the hatch of the same name, except LargeGrid
            // below.
            switch (fillPattern)
            {
                // A pattern with no case here is drawn as the Cross hatch, which is also the
                // result for LargeGrid below.
                default:
                    return HatchStyle.Cross;

                case FillPattern.Gray5:
                    return HatchStyle.Percent05;

                case FillPattern.Gray10:
                    return HatchStyle.Percent10;

                case FillPattern.Gray20:
                    return HatchStyle.Percent20;

                case FillPattern.Gray30:
                    return HatchStyle.Percent30;

                case FillPattern.Gray40:
                    return HatchStyle.Percent40;

                case FillPattern.Gray50:
                    return HatchStyle.Percent50;

                case FillPattern.Gray60:
                    return HatchStyle.Percent60;

                case FillPattern.Gray70:
                    return HatchStyle.Percent70;

                case FillPattern.Gray75:
                    return HatchStyle.Percent75;

                case FillPattern.Gray80:
                    return HatchStyle.Percent80;

                case FillPattern.Gray90:
                    return HatchStyle.Percent90;

                // Gray25 is listed after Gray90 instead of in numeric order; the order of case
                // labels has no effect on matching, so Gray25 still gives Percent25.
                case FillPattern.Gray25:
                    return HatchStyle.Percent25;

                case FillPattern.LightDownwardDiagonal:
                    return HatchStyle.LightDownwardDiagonal;

                case FillPattern.LightUpwardDiagonal:
                    return HatchStyle.LightUpwardDiagonal;

                case FillPattern.DarkDownwardDiagonal:
                    return HatchStyle.DarkDownwardDiagonal;

                case FillPattern.DarkUpwardDiagonal:
                    return HatchStyle.DarkUpwardDiagonal;

                case FillPattern.WideDownwardDiagonal:
                    return HatchStyle.WideDownwardDiagonal;

                case FillPattern.WideUpwardDiagonal:
                    return HatchStyle.WideUpwardDiagonal;

                case FillPattern.LightVertical:
                    return HatchStyle.LightVertical;

                case FillPattern.LightHorizontal:
                    return HatchStyle.LightHorizontal;

                case FillPattern.NarrowVertical:
                    return HatchStyle.NarrowVertical;

                case FillPattern.NarrowHorizontal:
                    return HatchStyle.NarrowHorizontal;

                case FillPattern.DarkVertical:
                    return HatchStyle.DarkVertical;

                case FillPattern.DarkHorizontal:
                    return HatchStyle.DarkHorizontal;

                case FillPattern.DashedDownwardDiagonal:
                    return HatchStyle.DashedDownwardDiagonal;

                case FillPattern.DashedUpwardDiagonal:
                    return HatchStyle.DashedUpwardDiagonal;

                case FillPattern.DashedVertical:
                    return HatchStyle.DashedVertical;

                case FillPattern.DashedHorizontal:
                    return HatchStyle.DashedHorizontal;

                case FillPattern.SmallConfetti:
                    return HatchStyle.SmallConfetti;

                case FillPattern.LargeConfetti:
                    return HatchStyle.LargeConfetti;

                case FillPattern.ZigZag:
                    return HatchStyle.ZigZag;

                case FillPattern.Wave:
                    return HatchStyle.Wave;

                case FillPattern.DiagonalBrick:
                    return HatchStyle.DiagonalBrick;

                case FillPattern.HorizontalBrick:
                    return HatchStyle.HorizontalBrick;

                case FillPattern.Weave:
                    return HatchStyle.Weave;

                case FillPattern.Plaid:
                    return HatchStyle.Plaid;

                case FillPattern.Divot:
                    return HatchStyle.Divot;

                case FillPattern.DottedGrid:
                    return HatchStyle.DottedGrid;

                case FillPattern.DottedDiamond:
                    return HatchStyle.DottedDiamond;

                case FillPattern.Shingle:
                    return HatchStyle.Shingle;

                case FillPattern.Trellis:
                    return HatchStyle.Trellis;

                case FillPattern.Sphere:
                    return HatchStyle.Sphere;

                case FillPattern.SmallGrid:
                    return HatchStyle.SmallGrid;

                // GDI+ defines HatchStyle.LargeGrid and HatchStyle.Cross as the same numeric
                // value, so returning Cross here produces the large-grid hatch. Because the
                // default also returns Cross, the result alone cannot tell a LargeGrid input from
                // an unmatched one.
                case FillPattern.LargeGrid:
                    return HatchStyle.Cross;

                case FillPattern.SmallCheckerBoard:
                    return HatchStyle.SmallCheckerBoard;

                case FillPattern.LargeCheckerBoard:
                    return HatchStyle.LargeCheckerBoard;

                case FillPattern.OutlinedDiamond:
                    return HatchStyle.OutlinedDiamond;

                case FillPattern.SolidDiamond:
                    return HatchStyle.SolidDiamond;
            }
        }

        /// <summary>
        /// Convert type ChartMarkerType to MarkerStyle.
        /// </summary>
        /// <param name="chartMarkerType">Specifies the various ChartMarkerType.</param>
        /// <returns>Return types MarkerStyle.</returns>
        internal static MarkerStyle ToMarkerType(ChartMarkerType chartMarkerType)
        {
            // Eleven marker shapes map to the MarkerStyle member of the same name: Circle, Dash,
            // Diamond, Dot, None, SquarePlus, Square, SquareStar, Triangle, SquareX and Picture.
            // Every other ChartMarkerType, including Automatic, which has no case, reaches the
            // default and becomes MarkerStyle.Automatic.
            switch (chartMarkerType)
            {
                default:
                    return MarkerStyle.Automatic;

                case ChartMarkerType.Circle:
                    return MarkerStyle.Circle;

                case ChartMarkerType.Dash:
                    return MarkerStyle.Dash;

                case ChartMarkerType.Diamond:
                    return MarkerStyle.Diamond;

                case ChartMarkerType.Dot:
                    return MarkerStyle.Dot;

                // None has its own case. Without it, None would reach the default and come out as
                // Automatic instead of None.
                case ChartMarkerType.None:
                    return MarkerStyle.None;

                case ChartMarkerType.SquarePlus:
                    return MarkerStyle.SquarePlus;

                case ChartMarkerType.Square:
                    return MarkerStyle.Square;

                case ChartMarkerType.SquareStar:
                    return MarkerStyle.SquareStar;

                case ChartMarkerType.Triangle:
                    return MarkerStyle.Triangle;

                case ChartMarkerType.SquareX:
                    return MarkerStyle.SquareX;

                case ChartMarkerType.Picture:
                    return MarkerStyle.Picture;
            }
        }

        /// <summary>
        /// Convert type MarkerStyle to ChartMarkerType.
        /// </summary>
        /// <param name="markerStyle">Specifies the chart marker type.</param>
        /// <returns>Return types ChartMarkerType.</returns>
        internal static ChartMarkerType FromMarkerType(MarkerStyle markerStyle)
        {
            // Works in the opposite direction from ToMarkerType and lists the same eleven shapes,
            // so converting with ToMarkerType and then with this method returns the starting
            // value. For example, ChartMarkerType.Square becomes MarkerStyle.Square and then
            // Square again. Automatic is named in neither switch, yet both defaults produce
            // Automatic, so it also survives the round trip. Any other ChartMarkerType comes back
            // as Automatic.
            switch (markerStyle)
            {
                // A shape added to only one of the two marker methods would leave the round trip
                // through this default and come back as Automatic.
                default:
                    return ChartMarkerType.Automatic;

                case MarkerStyle.None:
                    return ChartMarkerType.None;

                case MarkerStyle.Diamond:
                    return ChartMarkerType.Diamond;

                case MarkerStyle.Square:
                    return ChartMarkerType.Square;

                case MarkerStyle.Triangle:
                    return ChartMarkerType.Triangle;

                case MarkerStyle.SquareX:
                    return ChartMarkerType.SquareX;

                case MarkerStyle.SquareStar:
                    return ChartMarkerType.SquareStar;

                case MarkerStyle.Circle:
                    return ChartMarkerType.Circle;

                case MarkerStyle.SquarePlus:
                    return ChartMarkerType.SquarePlus;

                case MarkerStyle.Dot:
                    return ChartMarkerType.Dot;

                case MarkerStyle.Dash:
                    return ChartMarkerType.Dash;

                case MarkerStyle.Picture:
                    return ChartMarkerType.Picture;
            }
        }

        /// <summary>
        /// Convert type BubbleSizeRepresents to BubbleSizeMode.
        /// </summary>
        /// <param name="bubbleSizeRepresents">Specifies the various BubbleSizeRepresents.</param>
        /// <returns>Return types BubbleSizeMode.</returns>
        internal static BubbleSizeMode ToBubbleSizeMode(BubbleSizeRepresents bubbleSizeRepresents)
        {
            // Only SizeIsArea yields BubbleSizeMode.Area. Every other value, whatever it is, falls
            // through to the Width return, so this method needs no separate fallback branch.
            if (bubbleSizeRepresents == BubbleSizeRepresents.SizeIsArea)
                return BubbleSizeMode.Area;

            return BubbleSizeMode.Width;
        }

        /// <summary>
        /// Convert type TimeUnit to ScaleUnit.
        /// </summary>
        /// <param name="timeUnit">Specifies the various TimeUnit.</param>
        /// <returns>Return types ScaleUnit.</returns>
        internal static ScaleUnit ToTimeUnitKind(TimeUnit timeUnit)
        {
            // Days, Months and Years map by name, so ToTimeUnitKind(TimeUnit.Months) gives
            // ScaleUnit.Months. The default also returns Days, so an explicit Days input and any
            // unlisted unit give the same result; the Days case does not change the output.
            switch (timeUnit)
            {
                default:
                    return ScaleUnit.Days;

                case TimeUnit.Days:
                    return ScaleUnit.Days;

                case TimeUnit.Months:
                    return ScaleUnit.Months;

                case TimeUnit.Years:
                    return ScaleUnit.Years;
            }
        }

        /// <summary>
        /// Convert type CrossType to CrossKind.
        /// </summary>
        /// <param name="crossType">Specifies the various CrossType.</param>
        /// <returns>Return types CrossKind.</returns>
        internal static CrossKind ToCrossKind(CrossType crossType)
        {
            // Automatic, Maximum and Custom map by name. Any other CrossType takes the default and
            // becomes Automatic, the same value the explicit Automatic case returns.
            switch (crossType)
            {
                default:
                    return CrossKind.Automatic;

                case CrossType.Automatic:
                    return CrossKind.Automatic;

                case CrossType.Maximum:
                    return CrossKind.Maximum;

                case CrossType.Custom:
                    return CrossKind.Custom;
            }
        }

        /// <summary>
        /// Convert type CategoryType to AxisCategoryType.
        /// </summary>
        /// <param name="categoryType">Specifies the various CategoryType.</param>
        /// <returns>Return types AxisCategoryType.</returns>
        internal static AxisCategoryType ToCategoryScaleKind(CategoryType categoryType)
        {
            // CategoryScale and TimeScale map to the AxisCategoryType members of the same name.
            // Every other value becomes AxisCategoryType.Automatic, which no case names, so
            // Automatic is reached only through the default.
            switch (categoryType)
            {
                default:
                    return AxisCategoryType.Automatic;

                case CategoryType.CategoryScale:
                    return AxisCategoryType.CategoryScale;

                case CategoryType.TimeScale:
                    return AxisCategoryType.TimeScale;

            }
        }

        /// <summary>
        /// Convert type ChartType to ChartTypeChart.
        /// </summary>
        /// <param name="chartType">Specifies the various ChartType.</param>
        /// <returns>Return types ChartTypeChart.</returns>
        internal static Aspose.Cells.Render.ChartTypeChart ToRenderChartType(ChartType chartType)
        {
            // Each listed ChartType maps to the Aspose.Cells.Render.ChartTypeChart member of the
            // same name, for example Pie3DExploded to Pie3DExploded. That enumeration is written
            // out in full at each use because its namespace is not among the using directives.
            switch (chartType)
            {
                // A chart type with no case below, such as a member added to the source
                // enumeration later, falls back to Column, the same value the explicit Column case
                // returns. Such a chart is therefore drawn as a column chart and raises no error.
                default:
                    return Aspose.Cells.Render.ChartTypeChart.Column;

                case ChartType.Area:
                    return Aspose.Cells.Render.ChartTypeChart.Area;

                case ChartType.AreaStacked:
                    return Aspose.Cells.Render.ChartTypeChart.AreaStacked;

                case ChartType.Area100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Area100PercentStacked;

                case ChartType.Area3D:
                    return Aspose.Cells.Render.ChartTypeChart.Area3D;

                case ChartType.Area3DStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Area3DStacked;

                case ChartType.Area3D100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Area3D100PercentStacked;

                case ChartType.Bar:
                    return Aspose.Cells.Render.ChartTypeChart.Bar;

                case ChartType.BarStacked:
                    return Aspose.Cells.Render.ChartTypeChart.BarStacked;

                case ChartType.Bar100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Bar100PercentStacked;

                case ChartType.Bar3DClustered:
                    return Aspose.Cells.Render.ChartTypeChart.Bar3DClustered;

                case ChartType.Bar3DStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Bar3DStacked;

                case ChartType.Bar3D100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Bar3D100PercentStacked;

                case ChartType.Bubble:
                    return Aspose.Cells.Render.ChartTypeChart.Bubble;

                case ChartType.Bubble3D:
                    return Aspose.Cells.Render.ChartTypeChart.Bubble3D;

                case ChartType.Column:
                    return Aspose.Cells.Render.ChartTypeChart.Column;

                case ChartType.ColumnStacked:
                    return Aspose.Cells.Render.ChartTypeChart.ColumnStacked;

                case ChartType.Column100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Column100PercentStacked;

                case ChartType.Column3D:
                    return Aspose.Cells.Render.ChartTypeChart.Column3D;

                case ChartType.Column3DClustered:
                    return Aspose.Cells.Render.ChartTypeChart.Column3DClustered;

                case ChartType.Column3DStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Column3DStacked;

                case ChartType.Column3D100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Column3D100PercentStacked;

                case ChartType.Cone:
                    return Aspose.Cells.Render.ChartTypeChart.Cone;

                case ChartType.ConeStacked:
                    return Aspose.Cells.Render.ChartTypeChart.ConeStacked;

                case ChartType.Cone100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Cone100PercentStacked;

                case ChartType.ConicalBar:
                    return Aspose.Cells.Render.ChartTypeChart.ConicalBar;

                case ChartType.ConicalBarStacked:
                    return Aspose.Cells.Render.ChartTypeChart.ConicalBarStacked;

                case ChartType.ConicalBar100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.ConicalBar100PercentStacked;

                case ChartType.ConicalColumn3D:
                    return Aspose.Cells.Render.ChartTypeChart.ConicalColumn3D;

                case ChartType.Cylinder:
                    return Aspose.Cells.Render.ChartTypeChart.Cylinder;

                case ChartType.CylinderStacked:
                    return Aspose.Cells.Render.ChartTypeChart.CylinderStacked;

                case ChartType.Cylinder100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Cylinder100PercentStacked;

                case ChartType.CylindricalBar:
                    return Aspose.Cells.Render.ChartTypeChart.CylindricalBar;

                case ChartType.CylindricalBarStacked:
                    return Aspose.Cells.Render.ChartTypeChart.CylindricalBarStacked;

                case ChartType.CylindricalBar100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.CylindricalBar100PercentStacked;

                case ChartType.CylindricalColumn3D:
                    return Aspose.Cells.Render.ChartTypeChart.CylindricalColumn3D;

                case ChartType.Doughnut:
                    return Aspose.Cells.Render.ChartTypeChart.Doughnut;

                case ChartType.DoughnutExploded:
                    return Aspose.Cells.Render.ChartTypeChart.DoughnutExploded;

                case ChartType.Line:
                    return Aspose.Cells.Render.ChartTypeChart.Line;

                case ChartType.LineStacked:
                    return Aspose.Cells.Render.ChartTypeChart.LineStacked;

                case ChartType.Line100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Line100PercentStacked;

                case ChartType.LineWithDataMarkers:
                    return Aspose.Cells.Render.ChartTypeChart.LineWithDataMarkers;

                case ChartType.LineStackedWithDataMarkers:
                    return Aspose.Cells.Render.ChartTypeChart.LineStackedWithDataMarkers;

                case ChartType.Line100PercentStackedWithDataMarkers:
                    return Aspose.Cells.Render.ChartTypeChart.Line100PercentStackedWithDataMarkers;

                case ChartType.Line3D:
                    return Aspose.Cells.Render.ChartTypeChart.Line3D;

                case ChartType.Pie:
                    return Aspose.Cells.Render.ChartTypeChart.Pie;

                case ChartType.Pie3D:
                    return Aspose.Cells.Render.ChartTypeChart.Pie3D;

                case ChartType.PiePie:
                    return Aspose.Cells.Render.ChartTypeChart.PiePie;

                case ChartType.PieExploded:
                    return Aspose.Cells.Render.ChartTypeChart.PieExploded;

                case ChartType.Pie3DExploded:
                    return Aspose.Cells.Render.ChartTypeChart.Pie3DExploded;

                case ChartType.PieBar:
                    return Aspose.Cells.Render.ChartTypeChart.PieBar;

                case ChartType.Pyramid:
                    return Aspose.Cells.Render.ChartTypeChart.Pyramid;

                case ChartType.PyramidStacked:
                    return Aspose.Cells.Render.ChartTypeChart.PyramidStacked;

                case ChartType.Pyramid100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.Pyramid100PercentStacked;

                case ChartType.PyramidBar:
                    return Aspose.Cells.Render.ChartTypeChart.PyramidBar;

                case ChartType.PyramidBarStacked:
                    return Aspose.Cells.Render.ChartTypeChart.PyramidBarStacked;

                case ChartType.PyramidBar100PercentStacked:
                    return Aspose.Cells.Render.ChartTypeChart.PyramidBar100PercentStacked;

                case ChartType.PyramidColumn3D:
                    return Aspose.Cells.Render.ChartTypeChart.PyramidColumn3D;

                case ChartType.Radar:
                    return Aspose.Cells.Render.ChartTypeChart.Radar;

                case ChartType.RadarWithDataMarkers:
                    return Aspose.Cells.Render.ChartTypeChart.RadarWithDataMarkers;

                case ChartType.RadarFilled:
                    return Aspose.Cells.Render.ChartTypeChart.RadarFilled;

                case ChartType.Scatter:
                    return Aspose.Cells.Render.ChartTypeChart.Scatter;

                // The four scatter variants differ in curved or straight connectors and in whether
                // data markers are shown. Each keeps its own target value, so none of them
                // collapses into plain Scatter.
                case ChartType.ScatterConnectedByCurvesWithDataMarker:
                    return Aspose.Cells.Render.ChartTypeChart.ScatterConnectedByCurvesWithDataMarker;

                case ChartType.ScatterConnectedByCurvesWithoutDataMarker:
                    return Aspose.Cells.Render.ChartTypeChart.ScatterConnectedByCurvesWithoutDataMarker;

                case ChartType.ScatterConnectedByLinesWithDataMarker:
                    return Aspose.Cells.Render.ChartTypeChart.ScatterConnectedByLinesWithDataMarker;

                case ChartType.ScatterConnectedByLinesWithoutDataMarker:
                    return Aspose.Cells.Render.ChartTypeChart.ScatterConnectedByLinesWithoutDataMarker;

                // Each of the four stock layouts keeps its own distinct target value, so the
                // renderer can tell them apart.
                case ChartType.StockHighLowClose:
                    return Aspose.Cells.Render.ChartTypeChart.StockHighLowClose;

                case ChartType.StockOpenHighLowClose:
                    return Aspose.Cells.Render.ChartTypeChart.StockOpenHighLowClose;

                case ChartType.StockVolumeHighLowClose:
                    return Aspose.Cells.Render.ChartTypeChart.StockVolumeHighLowClose;

                case ChartType.StockVolumeOpenHighLowClose:
                    return Aspose.Cells.Render.ChartTypeChart.StockVolumeOpenHighLowClose;

                case ChartType.Surface3D:
                    return Aspose.Cells.Render.ChartTypeChart.Surface3D;

                case ChartType.SurfaceWireframe3D:
                    return Aspose.Cells.Render.ChartTypeChart.SurfaceWireframe3D;

                case ChartType.SurfaceContour:
                    return Aspose.Cells.Render.ChartTypeChart.SurfaceContour;

                case ChartType.SurfaceContourWireframe:
                    return Aspose.Cells.Render.ChartTypeChart.SurfaceContourWireframe;

            }
        }

        /// <summary>
        /// Convert type ErrorBarDisplayType to ErrorBarDisplayType2.
        /// </summary>
        /// <param name="errorBarDisplayType">Specifies the various ErrorBarDisplayType.</param>
        /// <returns>Return types ErrorBarDisplayType2.</returns>
        internal static ErrorBarDisplayType2 ToErrorBarDisplay(ErrorBarDisplayType errorBarDisplayType)
        {
            // Both, Minus and Plus map by name. Every other value, including a source None,
            // reaches the default and yields ErrorBarDisplayType2.None. The default sits between
            // Minus and Plus, but Plus still matches its own case first.
            switch (errorBarDisplayType)
            {
                case ErrorBarDisplayType.Both:
                    return ErrorBarDisplayType2.Both;
                case ErrorBarDisplayType.Minus:
                    return ErrorBarDisplayType2.Minus;
                default:
                    return ErrorBarDisplayType2.None;
                case ErrorBarDisplayType.Plus:
                    return ErrorBarDisplayType2.Plus;
            }
        }

        /// <summary>
        /// Convert type ErrorBarType to ErrorBarType2.
        /// </summary>
        /// <param name="errorBarType">Specifies the various ErrorBarType.</param>
        /// <returns>Return types ErrorBarType2.</returns>
        internal static ErrorBarType2 ToErrorBarKind(ErrorBarType errorBarType)
        {
            // Custom, Percent, StDev and StError have cases. Every other ErrorBarType takes the
            // default and becomes FixedValue, so FixedValue is produced only through that branch.
            switch (errorBarType)
            {
                case ErrorBarType.Custom:
                    return ErrorBarType2.Custom;
                default:
                    return ErrorBarType2.FixedValue;
                // The target member is spelled Percentage, not Percent, so
                // ToErrorBarKind(ErrorBarType.Percent) returns ErrorBarType2.Percentage.
                case ErrorBarType.Percent:
                    return ErrorBarType2.Percentage;
                case ErrorBarType.StDev:
                    return ErrorBarType2.StDev;
                case ErrorBarType.StError:
                    return ErrorBarType2.StError;
            }
        }

        /// <summary>
        /// Convert type FormattingType to FormattingMode.
        /// </summary>
        /// <param name="formattingType">Specifies the various FormattingType.</param>
        /// <returns>Return types FormattingMode.</returns>
        internal static FormattingMode ToLineFormatKind(FormattingType formattingType)
        {
            // None and Custom map by name, and every other FormattingType becomes Automatic. The
            // target FormattingMode is shared with ToChartLineFormatKind, which can also return
            // Gradient; no case here returns Gradient, so this method never yields it.
            switch (formattingType)
            {
                default:
                    return FormattingMode.Automatic;
                case FormattingType.None:
                    return FormattingMode.None;
                case FormattingType.Custom:
                    return FormattingMode.Custom;
            }
        }

        /// <summary>
        /// Convert type LabelPositionType to LabelPosition.
        /// </summary>
        /// <param name="labelPositionType">Specifies the various LabelPositionType.</param>
        /// <returns>Return types LabelPosition.</returns>
        internal static LabelPosition ToLabelPosition(LabelPositionType labelPositionType)
        {
            // Eight positions map by name: Center, InsideBase, InsideEnd, OutsideEnd, Above,
            // Below, Left and Right. Any other LabelPositionType becomes BestFit, which no case
            // names, so BestFit also serves as the fallback for positions the renderer has no
            // counterpart for.
            switch (labelPositionType)
            {
                default:
                    return LabelPosition.BestFit;
                case LabelPositionType.Center:
                    return LabelPosition.Center;
                case LabelPositionType.InsideBase:
                    return LabelPosition.InsideBase;
                case LabelPositionType.InsideEnd:
                    return LabelPosition.InsideEnd;
                case LabelPositionType.OutsideEnd:
                    return LabelPosition.OutsideEnd;
                case LabelPositionType.Above:
                    return LabelPosition.Above;
                case LabelPositionType.Below:
                    return LabelPosition.Below;
                case LabelPositionType.Left:
                    return LabelPosition.Left;
                case LabelPositionType.Right:
                    return LabelPosition.Right;
            }
        }

        /// <summary>
        /// Convert type LegendPositionType to LegendPosition.
        /// </summary>
        /// <param name="legendPositionType">Specifies the various LegendPositionType.</param>
        /// <returns>Return types LegendPosition.</returns>
        internal static LegendPosition ToLegendPosition(LegendPositionType legendPositionType)
        {
            // Six positions map by name: Bottom, Corner, Top, Right, Left and NotDocked. The
            // default also returns Left, so an unlisted position gives the same result as an
            // explicit Left. The default is placed between Left and NotDocked, but NotDocked still
            // matches its own case.
            switch (legendPositionType)
            {
                case LegendPositionType.Bottom:
                    return LegendPosition.Bottom;
                case LegendPositionType.Corner:
                    return LegendPosition.Corner;
                case LegendPositionType.Top:
                    return LegendPosition.Top;
                case LegendPositionType.Right:
                    return LegendPosition.Right;
                case LegendPositionType.Left:
                    return LegendPosition.Left;
                default:
                    return LegendPosition.Left;
                case LegendPositionType.NotDocked:
                    return LegendPosition.NotDocked;
            }
        }

        /// <summary>
        /// Convert type TextAlignmentType to TextPlacement.
        /// </summary>
        /// <param name="textAlignmentType">Specifies the various TextAlignmentType.</param>
        /// <returns>Return types TextPlacement.</returns>
        internal static TextPlacement ToTextAlignment(TextAlignmentType textAlignmentType)
        {
            // Ten alignments map by name: Bottom, Center, CenterAcross, Distributed, Fill,
            // General, Justify, Left, Right and Top. Any other TextAlignmentType becomes Center,
            // the same as the explicit Center case, so ToTextAlignment(TextAlignmentType.Fill)
            // gives Fill, but an unmatched value gives Center.
            switch (textAlignmentType)
            {
                default:
                    return TextPlacement.Center;
                case TextAlignmentType.Bottom:
                    return TextPlacement.Bottom;
                case TextAlignmentType.Center:
                    return TextPlacement.Center;
                case TextAlignmentType.CenterAcross:
                    return TextPlacement.CenterAcross;
                case TextAlignmentType.Distributed:
                    return TextPlacement.Distributed;
                case TextAlignmentType.Fill:
                    return TextPlacement.Fill;
                case TextAlignmentType.General:
                    return TextPlacement.General;
                case TextAlignmentType.Justify:
                    return TextPlacement.Justify;
                case TextAlignmentType.Left:
                    return TextPlacement.Left;
                case TextAlignmentType.Right:
                    return TextPlacement.Right;
                case TextAlignmentType.Top:
                    return TextPlacement.Top;
            }
        }

        /// <summary>
        /// Convert type TickLabelPositionType to TickLabelPosition.
        /// </summary>
        /// <param name="tickLabelPositionType">Specifies the various TickLabelPositionType</param>
        /// <returns>Return types TickLabelPosition.</returns>
        internal static TickLabelPosition ToTickLabelPosition(TickLabelPositionType tickLabelPositionType)
        {
            // High, Low and None map by name. Every other value reaches the default, which sits
            // between Low and None, and becomes NextToAxis; NextToAxis has no case of its own, so
            // it is produced only through that branch.
            switch (tickLabelPositionType)
            {
                case TickLabelPositionType.High:
                    return TickLabelPosition.High;
                case TickLabelPositionType.Low:
                    return TickLabelPosition.Low;
                default:
                    return TickLabelPosition.NextToAxis;
                case TickLabelPositionType.None:
                    return TickLabelPosition.None;
            }
        }

        /// <summary>
        /// Convert type TickMarkType to TickMarkKind.
        /// </summary>
        /// <param name="tickMarkType">Specifies the various TickMarkType.</param>
        /// <returns>Return types TickMarkKind.</returns>
        internal static TickMarkKind ToTickMarkKind(TickMarkType tickMarkType)
        {
            // Cross, Inside, None and Outside map by name. The default also returns Cross, so an
            // unlisted tick mark type is indistinguishable in the result from an explicit Cross.
            switch (tickMarkType)
            {
                default:
                    return TickMarkKind.Cross;
                case TickMarkType.Cross:
                    return TickMarkKind.Cross;
                case TickMarkType.Inside:
                    return TickMarkKind.Inside;
                case TickMarkType.None:
                    return TickMarkKind.None;
                case TickMarkType.Outside:
                    return TickMarkKind.Outside;
            }
        }

        /// <summary>
        /// Convert type TrendlineType to TrendlineKind.
        /// </summary>
        /// <param name="trendlineType">Specifies the various TrendlineType.</param>
        /// <returns>Return types TrendlineKind.</returns>
        internal static TrendlineKind ToTrendlineKind(TrendlineType trendlineType)
        {
            // Six trendline kinds map by name: Exponential, Linear, Logarithmic, MovingAverage,
            // Polynomial and Power. Any other value falls back to Exponential, matching the
            // explicit Exponential case. Only the kind is converted; this method has no access to
            // a trendline's other settings.
            switch (trendlineType)
            {
                default:
                    return TrendlineKind.Exponential;
                case TrendlineType.Exponential:
                    return TrendlineKind.Exponential;
                case TrendlineType.Linear:
                    return TrendlineKind.Linear;
                case TrendlineType.Logarithmic:
                    return TrendlineKind.Logarithmic;
                case TrendlineType.MovingAverage:
                    return TrendlineKind.MovingAverage;
                case TrendlineType.Polynomial:
                    return TrendlineKind.Polynomial;
                case TrendlineType.Power:
                    return TrendlineKind.Power;
            }
        }

        /// <summary>
        /// Convert type ChartLineFormattingType to FormattingMode.
        /// </summary>
        /// <param name="chartLineFormattingType">Specifies the various ChartLineFormattingType.</param>
        /// <returns>Return types FormattingMode.</returns>
        internal static FormattingMode ToChartLineFormatKind(ChartLineFormattingType chartLineFormattingType)
        {
            // Solid has no Solid member to map to and becomes FormattingMode.Custom. As a result,
            // a solid chart line gives the same value that ToLineFormatKind returns for
            // FormattingType.Custom. Automatic, None and Gradient map by name, and any other value
            // becomes Automatic.
            switch (chartLineFormattingType)
            {
                default:
                    return FormattingMode.Automatic;
                case ChartLineFormattingType.Automatic:
                    return FormattingMode.Automatic;
                case ChartLineFormattingType.Solid:
                    return FormattingMode.Custom;
                case ChartLineFormattingType.None:
                    return FormattingMode.None;
                case ChartLineFormattingType.Gradient:
                    return FormattingMode.Gradient;
            }
        }

        /// <summary>
        /// Convert type MsoLineDashStyle to DashStyleKind.
        /// </summary>
        /// <param name="lineDashStyle">Specifies the various MsoLineDashStyle.</param>
        /// <returns>Return types DashStyleKind.</returns>
        internal static DashStyleKind ToDashStyleKind(MsoLineDashStyle lineDashStyle)
        {
            // Returns DashStyleKind, the alias for LineDashType declared at the top of the
            // namespace. The two long-dash styles lose their Dash prefix: DashLongDash becomes
            // LongDash and DashLongDashDot becomes LongDashDot. Solid is both an explicit case and
            // the fallback, so an unlisted style also yields Solid.
            switch (lineDashStyle)
            {
                default:
                    return DashStyleKind.Solid;
                case MsoLineDashStyle.Dash:
                    return DashStyleKind.Dash;
                case MsoLineDashStyle.DashDot:
                    return DashStyleKind.DashDot;
                case MsoLineDashStyle.DashDotDot:
                    return DashStyleKind.DashDotDot;
                case MsoLineDashStyle.DashLongDash:
                    return DashStyleKind.LongDash;
                case MsoLineDashStyle.DashLongDashDot:
                    return DashStyleKind.LongDashDot;
                // This method expresses dotted lines only as RoundDot and SquareDot; it never
                // returns the plain Dot value that ToLineTypeDashKind produces.
                case MsoLineDashStyle.RoundDot:
                    return DashStyleKind.RoundDot;
                case MsoLineDashStyle.Solid:
                    return DashStyleKind.Solid;
                case MsoLineDashStyle.SquareDot:
                    return DashStyleKind.SquareDot;
            }
        }

        /// <summary>
        /// Convert type LineType to DashStyleKind.
        /// </summary>
        /// <param name="lineType">Specifies the various LineType.</param>
        /// <returns>Return types DashStyleKind.</returns>
        internal static DashStyleKind ToLineTypeDashKind(LineType lineType)
        {
            // Converts the LineType enumeration into the same DashStyleKind target that
            // ToDashStyleKind uses, so lines from both sources end up in one vocabulary. Besides
            // the dash patterns, this source carries three gray levels, DarkGray, MediumGray and
            // LightGray, which map to DashStyleKind members of the same name, so this target holds
            // shading values as well as dash patterns.
            switch (lineType)
            {
                case LineType.Dash:
                    return DashStyleKind.Dash;
                // Dot maps to the plain Dot value, which ToDashStyleKind never returns.
                case LineType.Dot:
                    return DashStyleKind.Dot;
                case LineType.DashDot:
                    return DashStyleKind.DashDot;
                case LineType.DashDotDot:
                    return DashStyleKind.LineDashDotDot;
                // Unlisted line types resolve to Solid. LineDashDotDot is the renderer's
                // DashDotDot under a second name, so both sources draw that style alike.
                default:
                    return DashStyleKind.Solid;
                case LineType.DarkGray:
                    return DashStyleKind.DarkGray;
                case LineType.MediumGray:
                    return DashStyleKind.MediumGray;
                case LineType.LightGray:
                    return DashStyleKind.LightGray;
            }
        }

        /// <summary>
        /// Convert type WeightType to a line width.
        /// </summary>
        /// <param name="weightType">Specifies the various WeightType.</param>
        /// <returns>Return types int.</returns>
        internal static int ToLineWeight(WeightType weightType)
        {
            // Returns an integer width, not an enumeration value. HairLine and SingleLine both
            // give 1, MediumLine gives 2 and WideLine gives 3, so results run from 1 to 3. For
            // example, ToLineWeight(WeightType.WideLine) returns 3. An unlisted weight also gives
            // 1, so a hairline comes out no thinner than a single line.
            switch (weightType)
            {
                default:
                    return 1;
                // HairLine is stacked on the SingleLine label, so both share the return of 1.
                // Giving HairLine a different width means moving it to a case with its own return.
                case WeightType.HairLine:
                case WeightType.SingleLine:
                    return 1;
                case WeightType.MediumLine:
                    return 2;
                case WeightType.WideLine:
                    return 3;
            }
        }

        /// <summary>
        /// Convert type MsoLineStyle to LineStyleKind.
        /// </summary>
        /// <param name="lineStyle">Specifies the various MsoLineStyle.</param>
        /// <returns>Return types LineStyleKind.</returns>
        internal static LineStyleKind ToLineStyleKind(MsoLineStyle lineStyle)
        {
            // Five compound styles map by name: Single, ThickBetweenThin, ThinThick, ThickThin and
            // ThinThin. The default also returns Single, so an unrecognised compound style becomes
            // a single line.
            switch (lineStyle)
            {
                default:
                    return LineStyleKind.Single;
                case MsoLineStyle.Single:
                    return LineStyleKind.Single;
                case MsoLineStyle.ThickBetweenThin:
                    return LineStyleKind.ThickBetweenThin;
                case MsoLineStyle.ThinThick:
                    return LineStyleKind.ThinThick;
                case MsoLineStyle.ThickThin:
                    return LineStyleKind.ThickThin;
                case MsoLineStyle.ThinThin:
                    return LineStyleKind.ThinThin;
            }
        }

        /// <summary>
        /// Convert type LineCapType to LineCapKind.
        /// </summary>
        /// <param name="lineCapType">Specifies the various LineCapType.</param>
        /// <returns>Return types LineCapKind.</returns>
        internal static LineCapKind ToLineCapKind(LineCapType lineCapType)
        {
            // Square, Round, Flat and None map by name. The default returns Round, the same value
            // as the explicit Round case, so an unmatched cap is drawn with round ends.
            switch (lineCapType)
            {
                default:
                    return LineCapKind.Round;
                case LineCapType.Square:
                    return LineCapKind.Square;
                case LineCapType.Round:
                    return LineCapKind.Round;
                case LineCapType.Flat:
                    return LineCapKind.Flat;
                case LineCapType.None:
                    return LineCapKind.None;
            }
        }

        /// <summary>
        /// Convert type LineJoinType to LineJoinKind.
        /// </summary>
        /// <param name="lineJoinType">Specifies the various LineJoinType.</param>
        /// <returns>Return types LineJoinKind.</returns>
        internal static LineJoinKind ToLineJoinKind(LineJoinType lineJoinType)
        {
            // Round, Bevel, Miter and None map by name. The default returns Round, the same as the
            // explicit Round case, so the result never shows whether the join was set to Round or
            // was unrecognised.
            switch (lineJoinType)
            {
                default:
                    return LineJoinKind.Round;
                case LineJoinType.Round:
                    return LineJoinKind.Round;
                case LineJoinType.Bevel:
                    return LineJoinKind.Bevel;
                case LineJoinType.Miter:
                    return LineJoinKind.Miter;
                case LineJoinType.None:
                    return LineJoinKind.None;
            }
        }

        /// <summary>
        /// Convert type MsoArrowheadStyle to ArrowheadStyleKind.
        /// </summary>
        /// <param name="arrowheadStyle">Specifies the various MsoArrowheadStyle.</param>
        /// <returns>Return types ArrowheadStyleKind.</returns>
        internal static ArrowheadStyleKind ToArrowheadStyleKind(MsoArrowheadStyle arrowheadStyle)
        {
            // Five arrowhead shapes map to shorter names in the target, dropping the Arrow prefix
            // where the source has it: ArrowStealth becomes Stealth, ArrowDiamond becomes Diamond,
            // ArrowOval becomes Oval and ArrowOpen becomes Open. Any other value becomes None.
            switch (arrowheadStyle)
            {
                default:
                    return ArrowheadStyleKind.None;
                case MsoArrowheadStyle.Arrow:
                    return ArrowheadStyleKind.Arrow;
                case MsoArrowheadStyle.ArrowStealth:
                    return ArrowheadStyleKind.Stealth;
                case MsoArrowheadStyle.ArrowDiamond:
                    return ArrowheadStyleKind.Diamond;
                case MsoArrowheadStyle.ArrowOval:
                    return ArrowheadStyleKind.Oval;
                case MsoArrowheadStyle.ArrowOpen:
                    return ArrowheadStyleKind.Open;
            }
        }

        /// <summary>
        /// Convert type MsoArrowheadLength to ArrowheadLengthKind.
        /// </summary>
        /// <param name="arrowheadLength">Specifies the various MsoArrowheadLength.</param>
        /// <returns>Return types ArrowheadLengthKind.</returns>
        internal static ArrowheadLengthKind ToArrowheadLengthKind(MsoArrowheadLength arrowheadLength)
        {
            // Short, Medium and Long map by name. The default repeats Short, so an unlisted length
            // gives the same result as an explicit Short.
            switch (arrowheadLength)
            {
                default:
                    return ArrowheadLengthKind.Short;
                case MsoArrowheadLength.Short:
                    return ArrowheadLengthKind.Short;
                case MsoArrowheadLength.Medium:
                    return ArrowheadLengthKind.Medium;
                case MsoArrowheadLength.Long:
                    return ArrowheadLengthKind.Long;
            }
        }

        /// <summary>
        /// Convert type MsoArrowheadWidth to ArrowheadWidthKind.
        /// </summary>
        /// <param name="arrowheadWidth">Specifies the various MsoArrowheadWidth.</param>
        /// <returns>Return types ArrowheadWidthKind.</returns>
        internal static ArrowheadWidthKind ToArrowheadWidthKind(MsoArrowheadWidth arrowheadWidth)
        {
            // Narrow, Medium and Wide map by name. The default repeats Narrow, so an unlisted
            // width gives the same result as an explicit Narrow.
            switch (arrowheadWidth)
            {
                default:
                    return ArrowheadWidthKind.Narrow;
                case MsoArrowheadWidth.Narrow:
                    return ArrowheadWidthKind.Narrow;
                case MsoArrowheadWidth.Medium:
                    return ArrowheadWidthKind.Medium;
                case MsoArrowheadWidth.Wide:
                    return ArrowheadWidthKind.Wide;
            }
        }

        /// <summary>
        /// Convert type Bar3DShapeType to BarShape.
        /// </summary>
        /// <param name="bar3DShapeType">Specifies the various Bar3DShapeType.</param>
        /// <returns>Return types BarShape.</returns>
        internal static BarShape ToBar3DShapeKind(Bar3DShapeType bar3DShapeType)
        {
            // Each of the five named bar shapes maps to a different BarShape member, and every
            // other value becomes Rectangle2. The target names differ from the source names, so
            // when changing a case, check the BarShape member that is returned and not the source
            // label.
            switch (bar3DShapeType)
            {
                default:
                    return BarShape.Rectangle2;
                case Bar3DShapeType.PyramidToPoint:
                    return BarShape.Stacked;
                case Bar3DShapeType.PyramidToMax:
                    return BarShape.StackedPercent;
                case Bar3DShapeType.Cylinder:
                    return BarShape.Pyramid2;
                case Bar3DShapeType.ConeToPoint:
                    return BarShape.Cone2;
                case Bar3DShapeType.ConeToMax:
                    return BarShape.ConePercent;
            }
        }

        /// <summary>
        /// Convert type GradientFillType to GradientFillKind.
        /// </summary>
        /// <param name="gradientFillType">Specifies the various GradientFillType.</param>
        /// <returns>Return types GradientFillKind.</returns>
        internal static GradientFillKind ToGradientFillKind(GradientFillType gradientFillType)
        {
            // Linear, Radial and Path map by name. Every other value becomes Rectangle, which has
            // no case of its own. The default is placed between Radial and Path, but Path still
            // matches its own label.
            switch (gradientFillType)
            {
                case GradientFillType.Linear:
                    return GradientFillKind.Linear;
                case GradientFillType.Radial:
                    return GradientFillKind.Radial;
                default:
                    return GradientFillKind.Rectangle;
                case GradientFillType.Path:
                    return GradientFillKind.Path;
            }
        }

        /// <summary>
        /// Convert type GradientDirectionType to GradientDirectionKind.
        /// </summary>
        /// <param name="gradientDirectionType">Specifies the various GradientDirectionType.</param>
        /// <returns>Return types GradientDirectionKind.</returns>
        internal static GradientDirectionKind ToGradientDirectionKind(GradientDirectionType gradientDirectionType)
        {
            // Five origin directions map by name: the four corners and FromCenter. Every other
            // value becomes Unknown, which no case returns, so a caller can detect a direction
            // this method does not cover by checking for Unknown.
            switch (gradientDirectionType)
            {
                default:
                    return GradientDirectionKind.Unknown;
                case GradientDirectionType.FromUpperLeftCorner:
                    return GradientDirectionKind.FromUpperLeftCorner;
                case GradientDirectionType.FromUpperRightCorner:
                    return GradientDirectionKind.FromUpperRightCorner;
                case GradientDirectionType.FromLowerLeftCorner:
                    return GradientDirectionKind.FromLowerLeftCorner;
                case GradientDirectionType.FromLowerRightCorner:
                    return GradientDirectionKind.FromLowerRightCorner;
                case GradientDirectionType.FromCenter:
                    return GradientDirectionKind.FromCenter;
            }
        }

        /// <summary>
        /// Convert type RectangleAlignmentType to RectangleAlignment.
        /// </summary>
        /// <param name="rectangleAlignmentType">Specifies the various RectangleAlignmentType.</param>
        /// <returns>Return types RectangleAlignment.</returns>
        internal static RectangleAlignment ToRectangleAlignment(RectangleAlignmentType rectangleAlignmentType)
        {
            // Bottom, BottomLeft and BottomRight all return RectangleAlignment.Bottom, so the
            // horizontal part of a bottom corner is not carried over;
            // ToRectangleAlignment(RectangleAlignmentType.BottomRight) gives Bottom. Center, Left,
            // Right, Top and TopRight map by name.
            switch (rectangleAlignmentType)
            {
                case RectangleAlignmentType.Bottom:
                    return RectangleAlignment.Bottom;
                case RectangleAlignmentType.BottomLeft:
                    return RectangleAlignment.Bottom;
                case RectangleAlignmentType.BottomRight:
                    return RectangleAlignment.Bottom;
                case RectangleAlignmentType.Center:
                    return RectangleAlignment.Center;
                case RectangleAlignmentType.Left:
                    return RectangleAlignment.Left;
                case RectangleAlignmentType.Right:
                    return RectangleAlignment.Right;
                case RectangleAlignmentType.Top:
                    return RectangleAlignment.Top;
                // TopLeft is reachable only through this default, so every unmatched value comes
                // out as TopLeft, not just a top-left one.
                default:
                    return RectangleAlignment.TopLeft;
                case RectangleAlignmentType.TopRight:
                    return RectangleAlignment.TopRight;
            }
        }

        /// <summary>
        /// Convert type MirrorType to MirrorKind.
        /// </summary>
        /// <param name="mirrorType">Specifies the various MirrorType.</param>
        /// <returns>Return types MirrorKind.</returns>
        internal static MirrorKind ToMirrorKind(MirrorType mirrorType)
        {
            // The horizontal, vertical and both-ways source members map to MirrorKind.Horizontal,
            // Vertical and Both. Every other value becomes None, which no case names, so None is
            // produced only through the default.
            switch (mirrorType)
            {
                default:
                    return MirrorKind.None;
                case MirrorType.Horizonal:
                    return MirrorKind.Horizontal;
                case MirrorType.Vertical:
                    return MirrorKind.Vertical;
                case MirrorType.Both:
                    return MirrorKind.Both;
            }
        }

        /// <summary>
        /// Convert type FillPictureType to FillPictureKind.
        /// </summary>
        /// <param name="fillPictureType">Specifies the various FillPictureType.</param>
        /// <returns>Return types FillPictureKind.</returns>
        internal static FillPictureKind ToFillPictureKind(FillPictureType fillPictureType)
        {
            // Only Stack and StackAndScale have cases. Every other FillPictureType becomes
            // Stretch, so Stretch is the result for all remaining members and for unrecognised
            // values alike.
            switch (fillPictureType)
            {
                default:
                    return FillPictureKind.Stretch;
                case FillPictureType.Stack:
                    return FillPictureKind.Stack;
                case FillPictureType.StackAndScale:
                    return FillPictureKind.StackAndScale;
            }
        }

        /// <summary>
        /// Convert type ChartSplitType to ChartSplitKind.
        /// </summary>
        /// <param name="chartSplitType">ChartSplitType</param>
        /// <returns>Return types ChartSplitKind.</returns>
        internal static ChartSplitKind ToChartSplitKind(ChartSplitType chartSplitType)
        {
            // Position, Value, PercentValue and Custom map by name. Any other ChartSplitType
            // becomes Auto, which no case returns, so Auto is produced only through the default.
            switch (chartSplitType)
            {
                default:
                    return ChartSplitKind.Auto;
                case ChartSplitType.Position:
                    return ChartSplitKind.Position;
                case ChartSplitType.Value:
                    return ChartSplitKind.Value;
                case ChartSplitType.PercentValue:
                    return ChartSplitKind.PercentValue;
                case ChartSplitType.Custom:
                    return ChartSplitKind.Custom;
            }
        }

        /// <summary>
        /// Convert type CellValueType to CellValueKind.
        /// </summary>
        /// <param name="cellValueType">CellValueType</param>
        /// <returns>Return types CellValueKind.</returns>
        internal static CellValueKind ToCellValueKind(Aspose.Cells.CellValueType cellValueType)
        {
            // The source type is named in full as Aspose.Cells.CellValueType. Six kinds map to
            // CellValueKind with the Is prefix dropped, so IsBool becomes Bool and IsDateTime
            // becomes DateTime. Any other value becomes Unknown.
            switch (cellValueType)
            {
                default:
                    return CellValueKind.Unknown;
                case Aspose.Cells.CellValueType.IsBool:
                    return CellValueKind.Bool;
                case Aspose.Cells.CellValueType.IsDateTime:
                    return CellValueKind.DateTime;
                case Aspose.Cells.CellValueType.IsError:
                    return CellValueKind.Error;
                // IsNull has its own case and yields Null, not Unknown, so a null value and an
                // unrecognised kind remain distinguishable in the result.
                case Aspose.Cells.CellValueType.IsNull:
                    return CellValueKind.Null;
                case Aspose.Cells.CellValueType.IsNumeric:
                    return CellValueKind.Numeric;
                case Aspose.Cells.CellValueType.IsString:
                    return CellValueKind.String;
            }
        }

        /// <summary>
        /// Convert type SourceKind to TargetKind.
        /// </summary>
        /// <param name="sourceKind">SourceKind</param>
        /// <returns>Return types TargetKind.</returns>
        internal static Common.TargetKind ToTargetKind(SourceKind sourceKind)
        {
            // First, Second and Third map by name to Common.TargetKind. Other has its own case and
            // is also the default, so an explicit Other and every unlisted SourceKind both give
            // TargetKind.Other.
            switch (sourceKind)
            {
                default:
                    return Common.TargetKind.Other;
                case SourceKind.First:
                    return Common.TargetKind.First;
                case SourceKind.Second:
                    return Common.TargetKind.Second;
                case SourceKind.Third:
                    return Common.TargetKind.Third;
                case SourceKind.Other:
                    return Common.TargetKind.Other;
            }
        }
    }
}
