/*
 * Draws the faces of one data point's solid on an IGraphicsContext, either as an eight-corner box
 * or as a band between two elliptical outlines. DrawBox3D uses a corner array whose points 0–3 and
 * 4–7 form two quads joined edge to edge (0–4, 1–5, 2–6, 3–7); chart.Rotation picks which two
 * joining quads are filled and chart.Elevation picks which end quad is filled. BuildEllipseSurface
 * samples half an ellipse at one-degree steps and mirrors it into a base table and a raised table
 * keyed 0 to 360. It stores keys 0 to 359 on the data point and hands both tables to
 * DrawArcSegments six times. DrawArcSegments fills the band between the tables in strips shaded by
 * angle, then draws one outline and passes the other table to smethod_66.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using App.DrawingSurfaces;
using ns44;

namespace ChartRendering2
{
internal partial struct BarChartLayout
{
/// <summary>
/// Expects at least eight corners whenever depth is non-zero, because indices 4 to 7 are read; with
/// depth 0 only corners 0 to 3 are used. Order inside the depth branch is side fills, then the end
/// cap. The pen is created here and disposed at the end, and every brush is disposed straight after
/// its fill.
/// </summary>
private static void DrawBox3D(IGraphicsContext graphics, ChartModel chart, DataPoint dataPoint, PointF[] corners, float depth)
{
BrushFactory brushFactory = dataPoint.method_3();
GraphicsPath graphicsPath = new GraphicsPath();
graphicsPath.AddPolygon(corners);
// The pen comes from method_12 on a path built from the first four corners, so its settings can
// depend on that quad's bounds; its alpha is tested later to choose between edge strokes and
// outlines.
Pen pen = dataPoint.method_4().method_12(graphicsPath);

// Corner pairs 0-1, 1-2, 2-3 and 0-3 are the four edges of the first quad; with depth 0 nothing
// else is passed to imethod_15.
graphics.imethod_15(pen, corners[0], corners[1]);
graphics.imethod_15(pen, corners[1], corners[2]);
graphics.imethod_15(pen, corners[2], corners[3]);
graphics.imethod_15(pen, corners[0], corners[3]);
// With depth the second quad's four edges and the four joining edges are added as well, giving
// twelve pairs in total.
if (depth != 0f)
{
graphics.imethod_15(pen, corners[4], corners[5]);
graphics.imethod_15(pen, corners[5], corners[6]);
graphics.imethod_15(pen, corners[6], corners[7]);
graphics.imethod_15(pen, corners[4], corners[7]);
graphics.imethod_15(pen, corners[0], corners[4]);
graphics.imethod_15(pen, corners[1], corners[5]);
graphics.imethod_15(pen, corners[2], corners[6]);
graphics.imethod_15(pen, corners[3], corners[7]);
}
if (depth != 0f)
{
GraphicsPath frontPath;
Brush frontBrush;
GraphicsPath sidePath;
Brush sideBrush;
// Rotation falls into 45-degree bands, and each band fills one joining quad through method_14 and
// another through method_15 with 0.5. For example, Rotation 100 falls in the third band, so quad
// 1-2-6-5 goes through method_14 and quad 2-3-7-6 through method_15. Any Rotation at or below 45,
// negatives included, or exactly 360 uses the first band. A value above 360 matches no band, so no
// joining quads are filled.
if (chart.Rotation <= 45 || chart.Rotation == 360)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[0], corners[1], corners[5], corners[4]});
frontBrush = brushFactory.method_14(frontPath);
// With a fully transparent pen the line along the shared corner edge is drawn with a pen built
// from the front brush. This is done before the front fill, and the outline step below is skipped.
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[1].X, corners[1].Y, corners[5].X, corners[5].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[1], corners[2], corners[6], corners[5]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
// A visible pen outlines both filled quads after both fills, so the outlines sit on top of them.
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 45 && chart.Rotation <= 90)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[1], corners[2], corners[6], corners[5]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[1].X, corners[1].Y, corners[5].X, corners[5].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[0], corners[1], corners[5], corners[4]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 90 && chart.Rotation <= 135)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[1], corners[2], corners[6], corners[5]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[2].X, corners[2].Y, corners[6].X, corners[6].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[2], corners[3], corners[7], corners[6]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 135 && chart.Rotation <= 180)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[2], corners[3], corners[7], corners[6]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[2].X, corners[2].Y, corners[6].X, corners[6].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[1], corners[2], corners[6], corners[5]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 180 && chart.Rotation <= 225)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[2], corners[3], corners[7], corners[6]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[3].X, corners[3].Y, corners[7].X, corners[7].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[3], corners[0], corners[4], corners[7]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 225 && chart.Rotation <= 270)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[3], corners[0], corners[4], corners[7]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[3].X, corners[3].Y, corners[7].X, corners[7].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[2], corners[3], corners[7], corners[6]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 270 && chart.Rotation <= 315)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[3], corners[0], corners[4], corners[7]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[0].X, corners[0].Y, corners[4].X, corners[4].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[0], corners[1], corners[5], corners[4]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}
else if (chart.Rotation > 315 && chart.Rotation < 360)
{
frontPath = new GraphicsPath();
frontPath.AddPolygon(new PointF[]{corners[0], corners[1], corners[5], corners[4]});
frontBrush = brushFactory.method_14(frontPath);
if (pen.Color.A == 0)
{
using (Pen edgePen = new Pen(frontBrush)) graphics.imethod_16(edgePen, corners[0].X, corners[0].Y, corners[4].X, corners[4].Y);
}
graphics.imethod_33(frontBrush, frontPath);
frontBrush.Dispose();
sidePath = new GraphicsPath();
sidePath.AddPolygon(new PointF[]{corners[3], corners[0], corners[4], corners[7]});
sideBrush = brushFactory.method_15(sidePath, 0.5f);
graphics.imethod_33(sideBrush, sidePath);
sideBrush.Dispose();
if (pen.Color.A != 0)
{
graphics.imethod_18(pen, frontPath);
graphics.imethod_18(pen, sidePath);
}
}

// The end cap lies inside the depth branch, so depth <= 0 here means depth < 0. With positive
// Elevation, negative depth uses corners 4–7 and positive depth uses corners 0–3, both at
// 0.6666667. Negative Elevation swaps the two quads and uses 0.33333334. Elevation 0 fills no cap.
if (chart.Elevation > 0)
{
if (depth <= 0f)
{
GraphicsPath capPath = new GraphicsPath();
capPath.AddPolygon(new PointF[]{corners[4], corners[5], corners[6], corners[7]});
brushFactory.method_11(capPath, 0.6666667f);
dataPoint.method_4().method_11(capPath);
}
else
{
GraphicsPath capPath = new GraphicsPath();
capPath.AddPolygon(new PointF[]{corners[0], corners[1], corners[2], corners[3]});
brushFactory.method_11(capPath, 0.6666667f);
dataPoint.method_4().method_11(capPath);
}
}
else if (chart.Elevation < 0)
{
if (depth <= 0f)
{
GraphicsPath capPath = new GraphicsPath();
capPath.AddPolygon(new PointF[]{corners[0], corners[1], corners[2], corners[3]});
brushFactory.method_11(capPath, 0.33333334f);
dataPoint.method_4().method_11(capPath);
}
else
{
GraphicsPath capPath = new GraphicsPath();
capPath.AddPolygon(new PointF[]{corners[4], corners[5], corners[6], corners[7]});
brushFactory.method_11(capPath, 0.33333334f);
dataPoint.method_4().method_11(capPath);
}
}
}
else
{
// A flat box has only the first quad. A positive Elevation uses factor 0.6666667; zero or negative
// Elevation uses 0.33333334.
GraphicsPath facePath = new GraphicsPath();
facePath.AddPolygon(new PointF[]{corners[0], corners[1], corners[2], corners[3]});
if (chart.Elevation > 0) brushFactory.method_11(facePath, 0.6666667f); else brushFactory.method_11(facePath, 0.33333334f);
dataPoint.method_4().method_11(facePath);
}
if (pen != null) pen.Dispose();
}

/// <summary>
/// raisedScale and baseScale scale the ellipse width and offset separately for the two outlines,
/// and depth shifts every raised point down by that many Y units. The point tables are filled
/// before any drawing, and DrawArcSegments reads keys 0 to 360 from both.
/// </summary>
private static void BuildEllipseSurface(IGraphicsContext graphics, DataPoint dataPoint, ChartModel chart, float left, float width, float height, float position, float depth, float raisedScale, float baseScale)
{
// X values are compared with this axis value to choose corner index 0/3 (left of it, or on it) or
// 1/2 (right of it). The distance passed on is twice the gap, e.g. axis 100 and x 90 give 20.
float axis = chart.method_13().method_3();

Hashtable basePoints = new Hashtable();
Hashtable raisedPoints = new Hashtable();
float center = left + width / 2f;

// Each angle from 0 to 180 yields one point for itself and a mirror point for 360 - angle, which
// share x and offset. With width 40, baseScale 1 and angle 60, x = center + 10 and offset = height
// × 0.866. Angle 0 fills keys 0 and 360, so each table ends with 361 entries.
for (int angle = 0; angle <= 180; angle++)
{
double radians = angle * Math.PI / 180.0;
float offset = (float) (height * Math.Sin(radians));
float x = (float) (center + width * baseScale / 2f * Math.Cos(radians));

if (x <= axis)
{
float distance = 2f * (axis - x);
// At angle 180 both keys equal 180, and Hashtable.Add would throw on the second insert; the
// ContainsKey checks keep the first point.
if (!basePoints.ContainsKey(360 - angle)) basePoints.Add(360 - angle, GetCornerPoint(chart, position, distance, offset * baseScale, 0));
if (!basePoints.ContainsKey(angle)) basePoints.Add(angle, GetCornerPoint(chart, position, distance, offset * baseScale, 3));
}
else
{
float distance = 2f * (x - axis);
if (!basePoints.ContainsKey(360 - angle)) basePoints.Add(360 - angle, GetCornerPoint(chart, position, distance, offset * baseScale, 1));
if (!basePoints.ContainsKey(angle)) basePoints.Add(angle, GetCornerPoint(chart, position, distance, offset * baseScale, 2));
}

// The raised outline is recomputed with raisedScale, so its width and offset can differ from the
// base outline. Only Y is shifted by depth afterwards.
x = (float) (center + width * raisedScale / 2f * Math.Cos(radians));

if (x <= axis)
{
float distance = 2f * (axis - x);
if (!raisedPoints.ContainsKey(360 - angle))
{
PointF point = GetCornerPoint(chart, position, distance, offset * raisedScale, 0);
point.Y += depth;
raisedPoints.Add(360 - angle, point);
}
if (!raisedPoints.ContainsKey(angle))
{
PointF point = GetCornerPoint(chart, position, distance, offset * raisedScale, 3);
point.Y += depth;
raisedPoints.Add(angle, point);
}
}
else
{
float distance = 2f * (x - axis);
if (!raisedPoints.ContainsKey(360 - angle))
{
PointF point = GetCornerPoint(chart, position, distance, offset * raisedScale, 1);
point.Y += depth;
raisedPoints.Add(360 - angle, point);
}
if (!raisedPoints.ContainsKey(angle))
{
PointF point = GetCornerPoint(chart, position, distance, offset * raisedScale, 2);
point.Y += depth;
raisedPoints.Add(angle, point);
}
}
}
// Key 360 repeats the angle-0 position, so only 0 to 359 are appended: base points to arrayList_1
// and raised points to arrayList_0.
for (int angle = 0; angle < 360; angle++)
{
dataPoint.arrayList_1.Add(basePoints[angle]);
dataPoint.arrayList_0.Add(raisedPoints[angle]);
}

// The six calls cover arcs 175–365 down to 180–360, each ending the same distance past 270 as it
// starts before it (190 to 180 degrees wide), drawn widest first.
DrawArcSegments(graphics, dataPoint, basePoints, raisedPoints, depth, 175, 365);
DrawArcSegments(graphics, dataPoint, basePoints, raisedPoints, depth, 176, 364);
DrawArcSegments(graphics, dataPoint, basePoints, raisedPoints, depth, 177, 363);
DrawArcSegments(graphics, dataPoint, basePoints, raisedPoints, depth, 178, 362);
DrawArcSegments(graphics, dataPoint, basePoints, raisedPoints, depth, 179, 361);
DrawArcSegments(graphics, dataPoint, basePoints, raisedPoints, depth, 180, 360);
}

/// <summary>
/// smethod_65 supplies each table's endpoints and index pair. Strips are drawn only when depth is
/// non-zero; the outline and side-line steps follow.
/// </summary>
private static void DrawArcSegments(IGraphicsContext graphics, DataPoint dataPoint, Hashtable basePoints, Hashtable raisedPoints, float depth, int startAngle, int endAngle)
{
dataPoint.method_1().method_0();
ChartModel chart = dataPoint.Chart;
BrushFactory brushFactory = dataPoint.method_3();
int rotation = chart.Rotation;

PointF baseEnd;
PointF baseStart;
int fromIndex;
int toIndex;

smethod_65(basePoints, out baseEnd, out baseStart, out fromIndex, out toIndex);

PointF raisedEnd;
PointF raisedStart;
int raisedFromIndex;
int raisedToIndex;

smethod_65(raisedPoints, out raisedEnd, out raisedStart, out raisedFromIndex, out raisedToIndex);

// Strips run from startAngle + rotation to endAngle + rotation, nominally 7.56 degrees each, and
// table keys are taken as the angle modulo 360, truncated.
if (depth != 0f)
{
float shade = 0.5f;
float step = 7.56f;

for (float angle = startAngle + rotation; angle <= endAngle + rotation; angle += step)
{
int index = (int) (angle % 360f);
PointF segmentBaseStart = (PointF) basePoints[index];
PointF segmentRaisedStart = (PointF) raisedPoints[index];

// The first strip starts at the endpoints from smethod_65 instead of the table entry for the
// starting angle.
if (angle == startAngle + rotation)
{
segmentBaseStart = baseStart;
segmentRaisedStart = raisedStart;
}

float segment = step;

// When the offset from startAngle equals one of these multiples of 45 (some only in certain
// rotation ranges), the strip spans two steps.
if (angle - startAngle == 45f && rotation <= 30 || angle - startAngle == 135f && rotation > 30 || angle - startAngle == 90f || angle - startAngle == 180f || angle - startAngle == 225f && rotation > 120 || angle - startAngle == 270f || angle - startAngle == 315f && rotation > 210 || angle - startAngle == 360f || angle - startAngle == 405f && rotation > 300 || angle - startAngle == 450f)
segment = 2f * step;

// The first strip is shortened so later strips are measured from the rotation. For rotation 20, 20
// % 7.56 = 4.88, so the first strip is 2.68 degrees wide.
if (angle == startAngle + rotation)
segment = step - rotation % step;

// A strip that would pass the arc's end is clamped to the end key. If it reaches or passes the
// end, the endpoints from smethod_65 replace the table points.
int nextIndex = angle + segment > endAngle + rotation ? (endAngle + rotation) % 360 : (int) ((angle + segment) % 360f);
PointF segmentBaseEnd = (PointF) basePoints[nextIndex];
PointF segmentRaisedEnd = (PointF) raisedPoints[nextIndex];

if (angle + segment >= endAngle + rotation)
{
segmentBaseEnd = baseEnd;
segmentRaisedEnd = raisedEnd;
}

// The strip quad runs base start → base end → raised end → raised start and closes back to base
// start.
GraphicsPath graphicsPath = new GraphicsPath();

graphicsPath.AddLine(segmentBaseStart, segmentBaseEnd);
graphicsPath.AddLine(segmentBaseEnd, segmentRaisedEnd);
graphicsPath.AddLine(segmentRaisedEnd, segmentRaisedStart);
graphicsPath.AddLine(segmentRaisedStart, segmentBaseStart);

// Shade rises and then falls with the offset, and each rotation band moves the peak. For rotation
// 0–30, offset 0 gives 0.75 and offset 45 gives 1.125 - 0.125 = 1.0, which the next step lowers to
// 0.98888889; offset 180 gives 0.625. For a rotation outside 0–360 no band matches, so shade keeps
// its earlier value, 0.5 at first.
if (rotation >= 0 && rotation <= 30)
{
if (angle - startAngle < 45f)
shade = 0.75f + 0.5f * ((angle - startAngle) / 90f);
else
shade = 1.125f - 0.5f * ((angle - startAngle) / 180f);
}
else if (rotation > 30 && rotation <= 120)
{
if (angle - startAngle < 135f)
shade = 0.625f + 0.5f * ((angle - startAngle) / 180f);
else
shade = 1.375f - 0.5f * ((angle - startAngle) / 180f);
}
else if (rotation > 120 && rotation <= 210)
{
if (angle - startAngle < 225f)
shade = 0.625f + 0.5f * ((angle - startAngle - 90f) / 180f);
else
shade = 1.375f - 0.5f * ((angle - startAngle - 90f) / 180f);
}
else if (rotation > 210 && rotation <= 300)
{
if (angle - startAngle < 315f)
shade = 0.625f + 0.5f * ((angle - startAngle - 180f) / 180f);
else
shade = 1.375f - 0.5f * ((angle - startAngle - 180f) / 180f);
}
else if (rotation > 300 && rotation <= 360)
{
if (angle - startAngle < 405f)
shade = 0.625f + 0.5f * ((angle - startAngle - 270f) / 180f);
else
shade = 1.375f - 0.5f * ((angle - startAngle - 270f) / 180f);
}
// An exact 1 is lowered by 1/90, so method_11 never gets 1 for a strip.
if (shade == 1f)
shade -= 0.011111111f;

brushFactory.method_11(graphicsPath, shade);

// This adds the extra width beyond the loop's fixed step, so the next strip starts where this one
// ended.
angle += segment - step;
}
}

GraphicsPath baseCurve = new GraphicsPath();
GraphicsPath raisedCurve = new GraphicsPath();

// Both arrays take their size from the base table's 361 entries, so the raised table must have the
// same keys 0 to 360.
PointF[] baseCurvePoints = new PointF[basePoints.Count];
PointF[] raisedCurvePoints = new PointF[basePoints.Count];

for (int k = 0; k <= 360; k++)
{
baseCurvePoints[k] = (PointF) basePoints[k];
raisedCurvePoints[k] = (PointF) raisedPoints[k];
}

// AddCurve fits a cardinal spline through all 361 points, so each closed outline is one smooth
// curve.
baseCurve.AddCurve(baseCurvePoints);
raisedCurve.AddCurve(raisedCurvePoints);

// With positive Elevation the fill uses 0.7, and with negative Elevation 0.33333334. The filled
// curve and the table passed to smethod_66 swap with the sign of depth. With depth 0 only the base
// curve is filled.
if (chart.Elevation > 0)
{
if (depth < 0f)
{
brushFactory.method_11(raisedCurve, 0.7f);
dataPoint.method_4().method_11(raisedCurve);

smethod_66(graphics, dataPoint, fromIndex, toIndex, basePoints);
}
else if (depth > 0f)
{
brushFactory.method_11(baseCurve, 0.7f);
dataPoint.method_4().method_11(baseCurve);

smethod_66(graphics, dataPoint, fromIndex, toIndex, raisedPoints);
}
else
{
brushFactory.method_11(baseCurve, 0.7f);
dataPoint.method_4().method_11(baseCurve);
}
}
else if (chart.Elevation < 0)
{
if (depth < 0f)
{
brushFactory.method_11(baseCurve, 0.33333334f);
dataPoint.method_4().method_11(baseCurve);

smethod_66(graphics, dataPoint, fromIndex, toIndex, raisedPoints);
}
else if (depth > 0f)
{
brushFactory.method_11(raisedCurve, 0.33333334f);
dataPoint.method_4().method_11(raisedCurve);

smethod_66(graphics, dataPoint, fromIndex, toIndex, basePoints);
}
else
{
brushFactory.method_11(baseCurve, 0.33333334f);
dataPoint.method_4().method_11(baseCurve);
}
}
else
{
// With zero Elevation no outline is filled; only the chords between the two arc endpoints of each
// table go to method_11.
GraphicsPath edgePath = new GraphicsPath();

edgePath.AddLine(baseStart.X, baseStart.Y, baseEnd.X, baseEnd.Y);
edgePath.AddLine(raisedStart.X, raisedStart.Y, raisedEnd.X, raisedEnd.Y);

dataPoint.method_4().method_11(edgePath);
}

// StartFigure before each line keeps the two side lines separate, so the path does not join one
// side line to the other.
if (depth != 0f)
{
GraphicsPath sidePath = new GraphicsPath();
sidePath.StartFigure();
sidePath.AddLine(baseStart.X, baseStart.Y, raisedStart.X, raisedStart.Y);
sidePath.StartFigure();
sidePath.AddLine(baseEnd.X, baseEnd.Y, raisedEnd.X, raisedEnd.Y);

dataPoint.method_4().method_11(sidePath);
}
}
}
}
