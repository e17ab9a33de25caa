/*
 * Turns chart series values into screen geometry and paints area charts, both flat and 3D. The
 * flat builders map each category to an X position and each value to a Y pixel inside the plot
 * rectangle. They hand off to a date-axis twin when the category axis is a time scale, register
 * error-bar anchors, and then call DrawAreaSeries or DrawStackedAreaSeries, which fill polygons
 * down to the baseline or to the series below and collect label placements into the returned list.
 * The 3D entry points build per-category pairs of near and far points through
 * StackedChartRenderer; Draw3DSeriesRibbon or Draw3DStackedAreas then fill the faces, and
 * StackedChartRenderer.PositionDataLabels places the labels. Flat point lists are kept sorted by X
 * with InsertSortedByX, and the drawing methods map list positions back to data indexes, counting
 * from the end when the category axis is reversed, while writing outline and baseline points onto
 * the data points they draw.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.Helpers;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	/// <summary>
	/// Holds only static members and no fields, so every piece of geometry travels through
	/// parameters, the returned label lists and the DataPoint2 objects it writes to.
	/// </summary>
	internal struct ChartSeriesGeometry
	{
		/// <summary>
		/// Builds and draws one plain area series and returns its label entries, each an object
		/// array of series index, point index, anchor point and category axis. Fewer than two
		/// points return an empty list without drawing.
		/// </summary>
		internal static ArrayList BuildSeriesPoints( IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseline, double baseValue, int pointCount )
		{
			// The early exits return this list empty; entries are only added inside
			// DrawAreaSeries.
			ArrayList labels = new ArrayList();
			if ( pointCount < 2 )
			{
				return labels;
			}
			// The series' axis group picks the primary or secondary axis pair, and every position
			// below is measured against those two axes.
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			if ( axisGroup == AxisGroup.Primary )
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
			}
			// The time-scale check comes before the logarithmic step, so the date path receives
			// the untransformed base value, cast to float.
			if ( categoryAxis.CategoryType == AxisCategoryType.TimeScale )
			{
				return ChartSeriesGeometry.BuildDateAxisSeriesPoints( graphics, chart, series, plotArea, baseline, (float)baseValue );
			}
			// On a logarithmic axis the min, max and base values all go through the same transform
			// so the offset formula below stays linear in that space. The data value is already
			// there: ChartSeriesHelper.ApplyLogarithmicScale replaced it with its logarithm.
			double maxValue = valueAxis.IsLogarithmic ? MathHelper.Log10( valueAxis.MaxValue ) : valueAxis.MaxValue;
			double minValue = valueAxis.IsLogarithmic ? MathHelper.Log10( valueAxis.MinValue ) : valueAxis.MinValue;
			baseValue = ( valueAxis.IsLogarithmic ? MathHelper.Log10( baseValue ) : baseValue );
			// Drop-line settings are read once here and passed through to DrawAreaSeries.
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			int intervalCount = 0;
			int categoryCount = pointCount;
			// When the axis takes its category count from its maximum, that value, truncated to an
			// int, replaces pointCount as the number of categories walked below, so the loop can
			// visit indexes past the series' own points.
			if ( categoryAxis.CategoryCountFromMaxValue )
			{
				categoryCount = (int)categoryAxis.MaxValue;
			}
			// Points sit on tick marks unless the axis crosses between categories or a data table
			// is shown. On ticks, n categories span n - 1 intervals, so 5 categories on a
			// 400-pixel plot give 100-pixel intervals and the last point lands on the right edge.
			// A single category still gets one interval, avoiding a division by zero.
			if ( !categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown )
			{
				intervalCount = categoryCount - 1;
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			else
			{
				// Between categories each category owns a full slot: 5 categories on 400 pixels
				// give 80-pixel slots, and the half-slot shift below centres category 2 at 80 * 2
				// + 40 = 200.
				intervalCount = categoryCount;
			}
			double categoryWidth = (double)plotArea.Width / intervalCount;
			// points gets one PointF per category in X order; missingIndexes gets the post-sort
			// positions of categories whose data point is null.
			ArrayList points = new ArrayList();
			ArrayList missingIndexes = new ArrayList();
			DataPointCollection dataPoints = series.GetPoints();
			// The sign trackers start in the not-seen state, -1 for positives and +1 for
			// negatives, and flip once a value of that sign turns up; after the loop they select
			// linePosition.
			int positiveSign = -1;
			int negativeSign = 1;
			// Each category yields exactly one entry in points, whether its data point is present,
			// blank or null, so list positions line up with category positions.
			for ( int i = 0; i < categoryCount; i++ )
			{
				DataPoint2 dataPoint = dataPoints.GetPoint( i );
				// The slot width is cast to float before multiplying, so X carries
				// single-precision rounding even though it is held in a double.
				double x = (float)categoryWidth * i;
				if ( categoryAxis.AxisBetweenCategories || chart.IsDataTableShown )
				{
					x += (float)( categoryWidth / 2.0 );
				}
				// A reversed category axis measures X from the right edge: with 100-pixel
				// intervals and plotArea.X = 20, category 1 lands at 20 + 400 - 100 = 320 instead
				// of 120.
				if ( categoryAxis.IsPlotOrderReversed )
				{
					x = plotArea.X + plotArea.Width - x;
				}
				else
				{
					x = plotArea.X + x;
				}
				// Present, non-blank points get a value position; null and blank points both go to
				// the baseline, but only null ones break the area.
				if ( dataPoint != null && !dataPoint.IsBlank() )
				{
					// Because of the else-if, one value flips at most one tracker, and zero flips
					// neither.
					if ( dataPoint.YValue > 0.0 && positiveSign != 1 )
					{
						positiveSign = 1;
					}
					else if ( dataPoint.YValue < 0.0 && negativeSign != -1 )
					{
						negativeSign = -1;
					}
					double y = baseline;
					double yValue = dataPoint.YValue;
					// The offset is the value's distance from the base value as a share of the
					// axis span, scaled to the plot height: base 0, axis 0..100, height 300 and a
					// value of 25 give 75 pixels. Screen Y grows downward, so a normal axis
					// subtracts the offset from the baseline and a reversed one adds it.
					double offset = ( yValue - baseValue ) / ( maxValue - minValue ) * plotArea.Height;
					if ( !valueAxis.IsPlotOrderReversed )
					{
						y -= offset;
					}
					else
					{
						y += offset;
					}
					PointF point = new PointF( (float)x, (float)y );
					// With the series outline hidden, a last point within one pixel of the plot's
					// right edge is pushed one pixel right; the clip in DrawAreaSeries is two
					// pixels wider than the plot, so the shifted point still falls inside it.
					if ( !series.GetLine().IsVisible && i == categoryCount - 1 && plotArea.Right - point.X <= 1f )
					{
						point.X += 1f;
					}
					// On a reversed axis each new point has the smallest X so far and goes to the
					// front, which leaves the list in reverse category order.
					ChartSeriesGeometry.InsertSortedByX( point, points );
					// Error bars are anchored only at present, non-blank points, and their lengths
					// are pixel distances from the point.
					ErrorBars errorBars = series.GetYErrorBars();
					double minusAmount = 0.0;
					double plusAmount = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					if ( errorBars != null )
					{
						switch ( errorBars.Type )
						{
							case ErrorBarType2.Custom:
								// Custom amounts are looked up by category index; when a custom
								// value list is shorter than the category count, that side gets a
								// zero-length bar.
								minusAmount = ( ( errorBars.MinusValue.Count > i ) ? errorBars.ToAmount( errorBars.MinusValue[i] ) : 0.0 );
								plusAmount = ( ( errorBars.PlusValue.Count > i ) ? errorBars.ToAmount( errorBars.PlusValue[i] ) : 0.0 );
								break;
							case ErrorBarType2.FixedValue:
								minusAmount = errorBars.Amount;
								plusAmount = minusAmount;
								break;
							case ErrorBarType2.Percentage:
								// Percentage error is taken of the value, the same amount on
								// both sides.
								minusAmount = errorBars.Amount * yValue / 100.0;
								plusAmount = minusAmount;
								break;
						}
						// Amounts convert to pixels with the same span-to-height scale as the
						// point: an amount of 10 on a 0..100 axis with a 300-pixel plot is 30
						// pixels. On a logarithmic axis the span used is the one computed above in
						// log space.
						minusLength = (float)minusAmount / (float)( maxValue - minValue ) * plotArea.Height;
						plusLength = (float)plusAmount / (float)( maxValue - minValue ) * plotArea.Height;
						errorBars.AddAnchor( point, minusLength, plusLength );
					}
				}
				else if ( dataPoint == null )
				{
					// A null point still gets a baseline entry so positions stay aligned, and its
					// index is recorded as the list position it will hold after sorting, counted
					// from the end on a reversed axis; DrawAreaSeries finds the gaps through these
					// positions.
					missingIndexes.Add( categoryAxis.IsPlotOrderReversed ? categoryCount - 1 - i : i );
					ChartSeriesGeometry.InsertSortedByX( new PointF( (float)x, baseline ), points );
				}
				else
				{
					// A blank point that exists sits on the baseline but is not recorded as
					// missing, so the fill runs down to the baseline there instead of breaking the
					// area.
					PointF blankPoint = new PointF( (float)x, baseline );
					ChartSeriesGeometry.InsertSortedByX( blankPoint, points );
				}
			}
			int linePosition;
			// linePosition records which signs appeared: 1 for positives only, 2 for negatives
			// only, 3 for both, and 0 when only zeros or no non-blank values were seen.
			if ( positiveSign > 0 && negativeSign > 0 )
			{
				linePosition = 1;
			}
			else if ( positiveSign < 0 && negativeSign < 0 )
			{
				linePosition = 2;
			}
			else if ( positiveSign > 0 && negativeSign < 0 )
			{
				linePosition = 3;
			}
			else
			{
				linePosition = 0;
			}
			// All drawing happens inside this call, and the label list it fills is what the caller
			// receives.
			ChartSeriesGeometry.DrawAreaSeries( graphics, series, points, missingIndexes, baseline, hasDropLines, dropLines, labels, categoryAxis, plotArea, linePosition );
			return labels;
		}

		/// <summary>
		/// Date-axis variant of BuildSeriesPoints: X comes from each category's date measured in
		/// base units from the axis minimum, so uneven dates leave uneven gaps. The value
		/// arithmetic runs in float on the raw axis minimum and maximum, with no logarithmic
		/// transform.
		/// </summary>
		private static ArrayList BuildDateAxisSeriesPoints( IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseline, float baseValue )
		{
			ArrayList labels = new ArrayList();
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			ArrayList categories;
			// Categories come from the list matching the axis group, so a secondary-axis series is
			// laid out on the secondary categories.
			if ( axisGroup == AxisGroup.Primary )
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetCategories(), chart.IsDate1904() );
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetSecondaryCategories(), chart.IsDate1904() );
			}
			double minValue = valueAxis.MinValue;
			double maxValue = valueAxis.MaxValue;
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			// The loop walks the category list, so the number of categories, not a point count,
			// sets how many points are produced.
			int count = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			// The axis minimum and maximum are truncated to whole date serials, and every offset
			// below is counted from firstDate.
			int firstDate = (int)categoryAxis.MinValue;
			int lastDate = (int)categoryAxis.MaxValue;
			int intervalCount = 0;
			// Interval counting follows the same on-tick versus between-categories rule as
			// BuildSeriesPoints, but in base units between the axis ends: if CountBaseUnits
			// reports 10, on-tick gives 10 intervals and between-categories gives 11.
			if ( !categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown )
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() );
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			else
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() ) + 1;
			}
			// For example, a 440-pixel plot with 11 intervals gives 40 pixels per base unit.
			double categoryWidth = (double)plotArea.Width / intervalCount;
			ArrayList points = new ArrayList();
			ArrayList missingIndexes = new ArrayList();
			for ( int i = 0; i < count; i++ )
			{
				DataPoint2 dataPoint = series.GetPoints().GetPoint( i );
				// Each category must render as an integer through ToString, or int.Parse throws;
				// the value is then snapped to the start of its base unit, so dates inside one
				// unit share an X.
				int date = int.Parse( categories[i].ToString() );
				date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
				// A category 4 base units after firstDate sits 4 * categoryWidth from the start
				// edge, plus half a slot when centred between categories.
				int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, firstDate, chart.IsDate1904() );
				float offsetX = (float)( categoryWidth * offsetUnits );
				if ( categoryAxis.AxisBetweenCategories || chart.IsDataTableShown )
				{
					offsetX += (float)( categoryWidth / 2.0 );
				}
				float x = 0f;
				if ( categoryAxis.IsPlotOrderReversed )
				{
					x = plotArea.X + plotArea.Width - offsetX;
				}
				else
				{
					x = plotArea.X + offsetX;
				}
				if ( dataPoint != null && !dataPoint.IsBlank() )
				{
					float y = baseline;
					float yValue = (float)dataPoint.YValue;
					// Same offset rule as the category version, in single precision: base 0, axis
					// 0..50, height 200 and a value of 10 give 40 pixels.
					float offset = ( yValue - baseValue ) / (float)( maxValue - minValue ) * plotArea.Height;
					if ( !valueAxis.IsPlotOrderReversed )
					{
						y -= offset;
					}
					else
					{
						y += offset;
					}
					PointF point = new PointF( x, y );
					ChartSeriesGeometry.InsertSortedByX( point, points );
					ErrorBars errorBars = series.GetYErrorBars();
					double minusAmount = 0.0;
					double plusAmount = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					if ( errorBars != null )
					{
						switch ( errorBars.Type )
						{
							case ErrorBarType2.Custom:
								minusAmount = ( ( errorBars.MinusValue.Count > i ) ? errorBars.ToAmount( errorBars.MinusValue[i] ) : 0.0 );
								plusAmount = ( ( errorBars.PlusValue.Count > i ) ? errorBars.ToAmount( errorBars.PlusValue[i] ) : 0.0 );
								break;
							case ErrorBarType2.FixedValue:
								minusAmount = errorBars.Amount;
								plusAmount = minusAmount;
								break;
							case ErrorBarType2.Percentage:
								minusAmount = errorBars.Amount * yValue / 100.0;
								plusAmount = minusAmount;
								break;
						}
						// Error-bar lengths here use the span read directly from the axis,
						// matching the point's own scale.
						minusLength = (float)minusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
						plusLength = (float)plusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
						errorBars.AddAnchor( point, minusLength, plusLength );
					}
				}
				else if ( dataPoint == null )
				{
					// As in BuildSeriesPoints, a null point is recorded by its post-sort position
					// and still placed on the baseline.
					missingIndexes.Add( categoryAxis.IsPlotOrderReversed ? count - 1 - i : i );
					ChartSeriesGeometry.InsertSortedByX( new PointF( x, baseline ), points );
				}
				else
				{
					PointF blankPoint = new PointF( x, baseline );
					ChartSeriesGeometry.InsertSortedByX( blankPoint, points );
				}
			}
			// linePosition is passed as a fixed 1 here; no sign scan is done on a date axis.
			ChartSeriesGeometry.DrawAreaSeries( graphics, series, points, missingIndexes, baseline, hasDropLines, dropLines, labels, categoryAxis, plotArea, 1 );
			return labels;
		}

		/// <summary>
		/// Builds and draws one series of a stacked area chart. Each series is drawn as the band
		/// between its own cumulative outline and the outline of the stacked series directly below
		/// it, so only this series and its predecessor are computed, the predecessor serving as the
		/// lower edge. Returns the label entries from DrawStackedAreaSeries, or an empty list when
		/// pointCount is below 2.
		/// </summary>
		internal static ArrayList BuildStackedAreaPoints( IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseline, int pointCount )
		{
			ArrayList labels = new ArrayList();
			if ( pointCount < 2 )
			{
				return labels;
			}
			AxisGroup axisGroup = series.GetAxisGroup();
			// Stacking membership is decided by this chart type: only series of this type on the
			// same axis group count as layers.
			Aspose.Cells.Render.ChartTypeChart chartType = Aspose.Cells.Render.ChartTypeChart.AreaStacked;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			if ( axisGroup == AxisGroup.Primary )
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
			}
			// The time-scale hand-off passes the axis group so the date path picks the same axes.
			if ( categoryAxis.CategoryType == AxisCategoryType.TimeScale )
			{
				return ChartSeriesGeometry.BuildDateAxisStackedAreaPoints( graphics, chart, series, plotArea, baseline, axisGroup );
			}
			// zeroLine is the pixel row of value 0, placed by the axis maximum's share of the
			// span: with an axis of -50..100 and a 300-pixel plot, 100 / 150 * 300 = 200, so zero
			// is 200 pixels below plotArea.Y; on a reversed axis it is measured up from the bottom
			// instead.
			float zeroLine = 0f;
			if ( !valueAxis.IsPlotOrderReversed )
			{
				zeroLine = plotArea.Y + (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			else
			{
				zeroLine = plotArea.Bottom - (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			SeriesCollection seriesCollection = chart.GetSeries();
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			int intervalCount = 0;
			int categoryCount = pointCount;
			// The category count follows the BuildSeriesPoints rules, but the point loop below
			// still walks pointCount, so categoryCount only affects spacing here; a larger axis
			// maximum packs the points toward the start edge.
			if ( categoryAxis.CategoryCountFromMaxValue )
			{
				categoryCount = (int)categoryAxis.MaxValue;
			}
			if ( !categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown )
			{
				intervalCount = categoryCount - 1;
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			else
			{
				intervalCount = categoryCount;
			}
			double categoryWidth = (double)plotArea.Width / intervalCount;
			ArrayList pointLists = new ArrayList();
			// stackedSeries lists every series of this type on the axis group in stacking order; a
			// series' position indexes into it, and every series before that position adds to its
			// value.
			IList stackedSeries = seriesCollection.GetSeriesOfTypes( axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ArrayList drawnSeries = new ArrayList();
			int seriesPosition = seriesCollection.IndexAmongTypes( series, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ChartSeries previousSeries = null;
			// The first series in the stack has no predecessor and is drawn down to the baseline;
			// any later one is paired with the series directly before it.
			if ( seriesPosition > 0 )
			{
				previousSeries = seriesCollection.GetAtPosition( seriesPosition - 1, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			}
			if ( previousSeries != null )
			{
				drawnSeries.Add( previousSeries );
			}
			// drawnSeries holds the lower series first, so pointLists[0] is the lower edge and the
			// last list is this series.
			drawnSeries.Add( series );
			// The outer loop runs once or twice: the predecessor first when there is one, then
			// this series.
			for ( int i = 0; i < drawnSeries.Count; i++ )
			{
				ChartSeries currentSeries = (ChartSeries)drawnSeries[i];
				// Position is looked up per drawn series, so the predecessor's outline is computed
				// with its own cumulative sum rather than this series' one.
				int position = seriesCollection.IndexAmongTypes( currentSeries, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
				int seriesIndex = currentSeries.Index;
				ArrayList seriesPoints = new ArrayList();
				// Points are read through the series' index in the collection.
				DataPointCollection dataPoints = seriesCollection.GetSeries( seriesIndex ).GetPoints();
				for ( int j = 0; j < pointCount; j++ )
				{
					DataPoint2 dataPoint = dataPoints.GetPoint( j );
					// X is computed exactly as in BuildSeriesPoints.
					double x = (float)categoryWidth * j;
					if ( categoryAxis.AxisBetweenCategories || chart.IsDataTableShown )
					{
						x += (float)( categoryWidth / 2.0 );
					}
					if ( categoryAxis.IsPlotOrderReversed )
					{
						x = plotArea.X + plotArea.Width - x;
					}
					else
					{
						x = plotArea.X + x;
					}
					if ( dataPoint != null && !dataPoint.IsBlank() )
					{
						double yValue = dataPoint.YValue;
						double stackedValue = yValue;
						// Cumulative value: own value plus the same category's value from every
						// series below. Values of 10 and 20 below a current 15 give 45; a null
						// point below adds nothing, while a blank one adds whatever YValue it
						// carries.
						for ( int k = 0; k < position; k++ )
						{
							DataPoint2 lowerPoint = ( (ChartSeries)stackedSeries[k] ).GetPoints().GetPoint( j );
							if ( lowerPoint != null )
							{
								stackedValue += lowerPoint.YValue;
							}
						}
						// The height is the absolute cumulative value scaled by span: 45 on a
						// 0..100 axis with a 300-pixel plot is 135 pixels. Positive sums rise from
						// zeroLine and zero or negative sums fall from it, both mirrored on a
						// reversed axis.
						float y = (float)Math.Abs( stackedValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
						if ( !valueAxis.IsPlotOrderReversed )
						{
							if ( stackedValue <= 0.0 )
							{
								y = zeroLine + y;
							}
							else
							{
								y = zeroLine - y;
							}
						}
						else if ( stackedValue <= 0.0 )
						{
							y = zeroLine - y;
						}
						else
						{
							y = zeroLine + y;
						}
						PointF point = new PointF( (float)x, y );
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
						// Error bars are anchored only for the series being drawn, at its
						// cumulative point, while the percentage case still uses the series' own
						// value.
						if ( currentSeries.Equals( series ) )
						{
							ErrorBars errorBars = series.GetYErrorBars();
							double minusAmount = 0.0;
							double plusAmount = 0.0;
							float minusLength = 0f;
							float plusLength = 0f;
							if ( errorBars != null )
							{
								switch ( errorBars.Type )
								{
									case ErrorBarType2.Custom:
										minusAmount = ( ( errorBars.MinusValue.Count > j ) ? errorBars.ToAmount( errorBars.MinusValue[j] ) : 0.0 );
										plusAmount = ( ( errorBars.PlusValue.Count > j ) ? errorBars.ToAmount( errorBars.PlusValue[j] ) : 0.0 );
										break;
									case ErrorBarType2.FixedValue:
										minusAmount = errorBars.Amount;
										plusAmount = minusAmount;
										break;
									case ErrorBarType2.Percentage:
										minusAmount = errorBars.Amount * yValue / 100.0;
										plusAmount = minusAmount;
										break;
								}
								minusLength = (float)minusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								plusLength = (float)plusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								errorBars.AddAnchor( point, minusLength, plusLength );
							}
						}
					}
					else
					{
						// A null or blank point in the upper series sits on the lower series'
						// outline at the same list position, so the band closes to zero thickness
						// there. The lower list is already complete and sorted, which is why the
						// post-sort index, counted from the end on a reversed axis, is used.
						PointF point = new PointF( (float)x, baseline );
						for ( int k = i; k > 0; k-- )
						{
							object lowerPoint = ( (ArrayList)pointLists[k - 1] )[categoryAxis.IsPlotOrderReversed ? pointCount - 1 - j : j];
							if ( lowerPoint != null )
							{
								point = (PointF)lowerPoint;
								break;
							}
						}
						// The lowest drawn series (i == 0) has no list below it, so its gaps fall
						// to the baseline; the borrowing loop above does not run in that case.
						if ( i == 0 )
						{
							point = new PointF( (float)x, baseline );
						}
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
					}
				}
				// Lists are appended in drawnSeries order, which DrawStackedAreaSeries relies on
				// to pair each series with its lower edge.
				pointLists.Add( seriesPoints );
			}
			ChartSeriesGeometry.DrawStackedAreaSeries( graphics, drawnSeries, pointLists, baseline, hasDropLines, dropLines, labels, categoryAxis, plotArea );
			return labels;
		}

		/// <summary>
		/// Date-axis variant of BuildStackedAreaPoints. It returns an empty list when no series of
		/// the stacked type exists on the axis group, takes drop-line settings from the first such
		/// series rather than the one being drawn, and places X by base-unit offsets from the axis
		/// minimum; stacking, gap handling and error bars follow the category version.
		/// </summary>
		private static ArrayList BuildDateAxisStackedAreaPoints( IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseline, AxisGroup axisGroup )
		{
			ArrayList labels = new ArrayList();
			Aspose.Cells.Render.ChartTypeChart chartType = Aspose.Cells.Render.ChartTypeChart.AreaStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			// firstSeries is used only for this empty check and for the drop-line format.
			ChartSeries firstSeries = chart.GetSeries().GetFirstOfType( axisGroup, Aspose.Cells.Render.ChartTypeChart.AreaStacked );
			if ( firstSeries == null )
			{
				return labels;
			}
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			ArrayList categories;
			if ( axisGroup == AxisGroup.Primary )
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetCategories(), chart.IsDate1904() );
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetSecondaryCategories(), chart.IsDate1904() );
			}
			// zeroLine uses the same maximum-share rule as the category version; a -50..100 axis
			// on 300 pixels again puts zero 200 pixels below the top.
			float zeroLine = 0f;
			if ( !valueAxis.IsPlotOrderReversed )
			{
				zeroLine = plotArea.Y + (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			else
			{
				zeroLine = plotArea.Bottom - (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			bool hasDropLines = firstSeries.HasDropLines;
			ChartLineFormat dropLines = firstSeries.GetDropLines();
			// Both spacing and the point loop use the category list's length here.
			int count = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int firstDate = (int)categoryAxis.MinValue;
			int lastDate = (int)categoryAxis.MaxValue;
			int intervalCount = 0;
			if ( !categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown )
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() );
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			else
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() ) + 1;
			}
			double categoryWidth = (double)plotArea.Width / intervalCount;
			ArrayList pointLists = new ArrayList();
			IList stackedSeries = seriesCollection.GetSeriesOfTypes( axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ArrayList drawnSeries = new ArrayList();
			int seriesPosition = seriesCollection.IndexAmongTypes( series, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ChartSeries previousSeries = null;
			if ( seriesPosition > 0 )
			{
				previousSeries = seriesCollection.GetAtPosition( seriesPosition - 1, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			}
			if ( previousSeries != null )
			{
				drawnSeries.Add( previousSeries );
			}
			drawnSeries.Add( series );
			// The predecessor, when present, is built first so its list is ready to be borrowed
			// from.
			for ( int i = 0; i < drawnSeries.Count; i++ )
			{
				ChartSeries currentSeries = (ChartSeries)drawnSeries[i];
				int position = seriesCollection.IndexAmongTypes( currentSeries, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
				int seriesIndex = currentSeries.Index;
				ArrayList seriesPoints = new ArrayList();
				for ( int j = 0; j < count; j++ )
				{
					// The point is fetched by category index j, so categories and points are
					// paired by position.
					DataPoint2 dataPoint = seriesCollection.GetSeries( seriesIndex ).GetPoints().GetPoint( j );
					int date = int.Parse( categories[j].ToString() );
					date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
					// A category snapped to a unit 3 units after firstDate lands 3 slots from the
					// start edge.
					int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, firstDate, chart.IsDate1904() );
					float offsetX = (float)( categoryWidth * offsetUnits );
					if ( categoryAxis.AxisBetweenCategories || chart.IsDataTableShown )
					{
						offsetX += (float)( categoryWidth / 2.0 );
					}
					float x = 0f;
					if ( categoryAxis.IsPlotOrderReversed )
					{
						x = plotArea.X + plotArea.Width - offsetX;
					}
					else
					{
						x = plotArea.X + offsetX;
					}
					if ( dataPoint != null && !dataPoint.IsBlank() )
					{
						double yValue = dataPoint.YValue;
						double stackedValue = yValue;
						// Lower series contribute their value at the same category index, as in
						// the category version.
						for ( int k = 0; k < position; k++ )
						{
							DataPoint2 lowerPoint = ( (ChartSeries)stackedSeries[k] ).GetPoints().GetPoint( j );
							if ( lowerPoint != null )
							{
								stackedValue += lowerPoint.YValue;
							}
						}
						// Pixel height and direction from zeroLine follow the category version.
						float y = (float)Math.Abs( stackedValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
						if ( !valueAxis.IsPlotOrderReversed )
						{
							if ( stackedValue <= 0.0 )
							{
								y = zeroLine + y;
							}
							else
							{
								y = zeroLine - y;
							}
						}
						else if ( stackedValue <= 0.0 )
						{
							y = zeroLine - y;
						}
						else
						{
							y = zeroLine + y;
						}
						PointF point = new PointF( x, y );
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
						if ( currentSeries.Equals( series ) )
						{
							ErrorBars errorBars = series.GetYErrorBars();
							double minusAmount = 0.0;
							double plusAmount = 0.0;
							float minusLength = 0f;
							float plusLength = 0f;
							if ( errorBars != null )
							{
								switch ( errorBars.Type )
								{
									case ErrorBarType2.Custom:
										minusAmount = ( ( errorBars.MinusValue.Count > j ) ? errorBars.ToAmount( errorBars.MinusValue[j] ) : 0.0 );
										plusAmount = ( ( errorBars.PlusValue.Count > j ) ? errorBars.ToAmount( errorBars.PlusValue[j] ) : 0.0 );
										break;
									case ErrorBarType2.FixedValue:
										minusAmount = errorBars.Amount;
										plusAmount = minusAmount;
										break;
									case ErrorBarType2.Percentage:
										minusAmount = errorBars.Amount * yValue / 100.0;
										plusAmount = minusAmount;
										break;
								}
								minusLength = (float)minusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								plusLength = (float)plusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								errorBars.AddAnchor( point, minusLength, plusLength );
							}
						}
					}
					else
					{
						PointF point = new PointF( x, baseline );
						// Gaps borrow the point at the post-sort index from the list built in the
						// previous outer pass, reversing against the category count.
						for ( int k = i; k > 0; k-- )
						{
							object lowerPoint = ( (ArrayList)pointLists[k - 1] )[categoryAxis.IsPlotOrderReversed ? count - 1 - j : j];
							if ( lowerPoint != null )
							{
								point = (PointF)lowerPoint;
								break;
							}
						}
						if ( i == 0 )
						{
							point = new PointF( x, baseline );
						}
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
					}
				}
				pointLists.Add( seriesPoints );
			}
			ChartSeriesGeometry.DrawStackedAreaSeries( graphics, drawnSeries, pointLists, baseline, hasDropLines, dropLines, labels, categoryAxis, plotArea );
			return labels;
		}

		/// <summary>
		/// Builds and draws one series of a 100% stacked area chart. It mirrors
		/// BuildStackedAreaPoints, but converts each cumulative value into a percentage of the
		/// category's total absolute value before scaling by the value axis span, and rescales
		/// error-bar amounts into the same percentage units.
		/// </summary>
		internal static ArrayList BuildPercentStackedAreaPoints( IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseline, int pointCount )
		{
			ArrayList labels = new ArrayList();
			if ( pointCount < 2 )
			{
				return labels;
			}
			AxisGroup axisGroup = series.GetAxisGroup();
			// Only series of the 100% stacked type on the same axis group take part in the stack
			// and in the total.
			Aspose.Cells.Render.ChartTypeChart chartType = Aspose.Cells.Render.ChartTypeChart.Area100PercentStacked;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			if ( axisGroup == AxisGroup.Primary )
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
			}
			if ( categoryAxis.CategoryType == AxisCategoryType.TimeScale )
			{
				return ChartSeriesGeometry.BuildDateAxisPercentStackedAreaPoints( graphics, chart, series, plotArea, baseline, axisGroup );
			}
			// zeroLine follows the same rule as in the plain stacked builder.
			float zeroLine = 0f;
			if ( !valueAxis.IsPlotOrderReversed )
			{
				zeroLine = plotArea.Y + (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			else
			{
				zeroLine = plotArea.Bottom - (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			SeriesCollection seriesCollection = chart.GetSeries();
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			int intervalCount = 0;
			int categoryCount = pointCount;
			if ( categoryAxis.CategoryCountFromMaxValue )
			{
				categoryCount = (int)categoryAxis.MaxValue;
			}
			if ( !categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown )
			{
				intervalCount = categoryCount - 1;
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			else
			{
				intervalCount = categoryCount;
			}
			double categoryWidth = (double)plotArea.Width / intervalCount;
			ArrayList pointLists = new ArrayList();
			// stackedSeries is also the set summed for totalValue.
			IList stackedSeries = seriesCollection.GetSeriesOfTypes( axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ArrayList drawnSeries = new ArrayList();
			int seriesPosition = seriesCollection.IndexAmongTypes( series, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ChartSeries previousSeries = null;
			if ( seriesPosition > 0 )
			{
				previousSeries = seriesCollection.GetAtPosition( seriesPosition - 1, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			}
			if ( previousSeries != null )
			{
				drawnSeries.Add( previousSeries );
			}
			drawnSeries.Add( series );
			for ( int i = 0; i < drawnSeries.Count; i++ )
			{
				ChartSeries currentSeries = (ChartSeries)drawnSeries[i];
				int position = seriesCollection.IndexAmongTypes( currentSeries, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
				int seriesIndex = currentSeries.Index;
				ArrayList seriesPoints = new ArrayList();
				DataPointCollection dataPoints = seriesCollection.GetSeries( seriesIndex ).GetPoints();
				for ( int j = 0; j < pointCount; j++ )
				{
					DataPoint2 dataPoint = dataPoints.GetPoint( j );
					double x = (float)categoryWidth * j;
					if ( categoryAxis.AxisBetweenCategories || chart.IsDataTableShown )
					{
						x += (float)( categoryWidth / 2.0 );
					}
					if ( categoryAxis.IsPlotOrderReversed )
					{
						x = plotArea.X + plotArea.Width - x;
					}
					else
					{
						x = plotArea.X + x;
					}
					if ( dataPoint != null && !dataPoint.IsBlank() )
					{
						double yValue = dataPoint.YValue;
						double stackedValue = yValue;
						// totalValue sums the absolute value of every series of this type at this
						// category, blank or not, skipping only null points.
						double totalValue = 0.0;
						for ( int k = 0; k < position; k++ )
						{
							DataPoint2 lowerPoint = ( (ChartSeries)stackedSeries[k] ).GetPoints().GetPoint( j );
							if ( lowerPoint != null )
							{
								stackedValue += lowerPoint.YValue;
							}
						}
						// Absolute values keep negative series from shrinking the total: 10 and
						// -30 total 40.
						for ( int l = 0; l < stackedSeries.Count; l++ )
						{
							DataPoint2 otherPoint = ( (ChartSeries)stackedSeries[l] ).GetPoints().GetPoint( j );
							if ( otherPoint != null )
							{
								totalValue += Math.Abs( otherPoint.YValue );
							}
						}
						float y = 0f;
						if ( totalValue != 0.0 )
						{
							// Percentage height: a cumulative 30 out of a total of 60 is 50, which
							// on an axis of 0..100 with a 300-pixel plot is 150 pixels. A zero
							// total leaves the height at 0, so the point sits on zeroLine.
							y = (float)Math.Abs( stackedValue ) * 100f / (float)totalValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
						}
						if ( !valueAxis.IsPlotOrderReversed )
						{
							if ( stackedValue <= 0.0 )
							{
								y = zeroLine + y;
							}
							else
							{
								y = zeroLine - y;
							}
						}
						else if ( stackedValue <= 0.0 )
						{
							y = zeroLine - y;
						}
						else
						{
							y = zeroLine + y;
						}
						PointF point = new PointF( (float)x, y );
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
						// As in the plain stacked builder, only the series being drawn gets
						// error-bar anchors.
						if ( currentSeries.Equals( series ) )
						{
							ErrorBars errorBars = series.GetYErrorBars();
							double minusAmount = 0.0;
							double plusAmount = 0.0;
							float minusLength = 0f;
							float plusLength = 0f;
							if ( errorBars != null )
							{
								switch ( errorBars.Type )
								{
									case ErrorBarType2.Custom:
										minusAmount = ( ( errorBars.MinusValue.Count > j ) ? errorBars.ToAmount( errorBars.MinusValue[j] ) : 0.0 );
										plusAmount = ( ( errorBars.PlusValue.Count > j ) ? errorBars.ToAmount( errorBars.PlusValue[j] ) : 0.0 );
										break;
									case ErrorBarType2.FixedValue:
										minusAmount = errorBars.Amount;
										plusAmount = minusAmount;
										break;
									case ErrorBarType2.Percentage:
										minusAmount = errorBars.Amount * yValue / 100.0;
										plusAmount = minusAmount;
										break;
								}
								// Amounts become percentage points of the same total before pixel
								// conversion: a fixed amount of 6 with a total of 60 becomes 10.
								plusAmount = plusAmount * 100.0 / totalValue;
								minusAmount = minusAmount * 100.0 / totalValue;
								minusLength = (float)minusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								plusLength = (float)plusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								errorBars.AddAnchor( point, minusLength, plusLength );
							}
						}
					}
					else
					{
						// Gap handling matches the plain stacked builder: the lower series' point
						// is borrowed, or the baseline for the lowest series.
						PointF point = new PointF( (float)x, baseline );
						for ( int k = i; k > 0; k-- )
						{
							object lowerPoint = ( (ArrayList)pointLists[k - 1] )[categoryAxis.IsPlotOrderReversed ? pointCount - 1 - j : j];
							if ( lowerPoint != null )
							{
								point = (PointF)lowerPoint;
								break;
							}
						}
						if ( i == 0 )
						{
							point = new PointF( (float)x, baseline );
						}
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
					}
				}
				pointLists.Add( seriesPoints );
			}
			ChartSeriesGeometry.DrawStackedAreaSeries( graphics, drawnSeries, pointLists, baseline, hasDropLines, dropLines, labels, categoryAxis, plotArea );
			return labels;
		}

		/// <summary>
		/// Date-axis variant of BuildPercentStackedAreaPoints: X comes from base-unit offsets of
		/// each category date, the category count sets the loop length, and drop lines come from
		/// the first series of the type. An empty list is returned when the axis group holds no
		/// 100% stacked series.
		/// </summary>
		private static ArrayList BuildDateAxisPercentStackedAreaPoints( IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseline, AxisGroup axisGroup )
		{
			ArrayList labels = new ArrayList();
			Aspose.Cells.Render.ChartTypeChart chartType = Aspose.Cells.Render.ChartTypeChart.Area100PercentStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartSeries firstSeries = chart.GetSeries().GetFirstOfType( axisGroup, Aspose.Cells.Render.ChartTypeChart.Area100PercentStacked );
			if ( firstSeries == null )
			{
				return labels;
			}
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			ArrayList categories;
			if ( axisGroup == AxisGroup.Primary )
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetCategories(), chart.IsDate1904() );
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetSecondaryCategories(), chart.IsDate1904() );
			}
			float zeroLine = 0f;
			if ( !valueAxis.IsPlotOrderReversed )
			{
				zeroLine = plotArea.Y + (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			else
			{
				zeroLine = plotArea.Bottom - (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
			}
			bool hasDropLines = firstSeries.HasDropLines;
			ChartLineFormat dropLines = firstSeries.GetDropLines();
			// count comes from the category list of the series' axis group, primary or secondary.
			int count = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int firstDate = (int)categoryAxis.MinValue;
			int lastDate = (int)categoryAxis.MaxValue;
			int intervalCount = 0;
			if ( !categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown )
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() );
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			else
			{
				// Between-categories placement adds one slot so the last date gets a full slot of
				// its own.
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() ) + 1;
			}
			double categoryWidth = (double)plotArea.Width / intervalCount;
			ArrayList pointLists = new ArrayList();
			IList stackedSeries = seriesCollection.GetSeriesOfTypes( axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ArrayList drawnSeries = new ArrayList();
			int seriesPosition = seriesCollection.IndexAmongTypes( series, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			ChartSeries previousSeries = null;
			if ( seriesPosition > 0 )
			{
				previousSeries = seriesCollection.GetAtPosition( seriesPosition - 1, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
			}
			if ( previousSeries != null )
			{
				drawnSeries.Add( previousSeries );
			}
			drawnSeries.Add( series );
			for ( int i = 0; i < drawnSeries.Count; i++ )
			{
				ChartSeries currentSeries = (ChartSeries)drawnSeries[i];
				int position = seriesCollection.IndexAmongTypes( currentSeries, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType } );
				int seriesIndex = currentSeries.Index;
				ArrayList seriesPoints = new ArrayList();
				for ( int j = 0; j < count; j++ )
				{
					DataPoint2 dataPoint = seriesCollection.GetSeries( seriesIndex ).GetPoints().GetPoint( j );
					// Categories must parse as integers, as in the other date paths.
					int date = int.Parse( categories[j].ToString() );
					date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
					int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, firstDate, chart.IsDate1904() );
					float offsetX = (float)( categoryWidth * offsetUnits );
					if ( categoryAxis.AxisBetweenCategories || chart.IsDataTableShown )
					{
						offsetX += (float)( categoryWidth / 2.0 );
					}
					float x = 0f;
					if ( categoryAxis.IsPlotOrderReversed )
					{
						x = plotArea.X + plotArea.Width - offsetX;
					}
					else
					{
						x = plotArea.X + offsetX;
					}
					if ( dataPoint != null && !dataPoint.IsBlank() )
					{
						double yValue = dataPoint.YValue;
						double stackedValue = yValue;
						double totalValue = 0.0;
						// Cumulative and total sums match the category version: this series plus
						// those below it, and the absolute sum of all series at category j.
						for ( int k = 0; k < position; k++ )
						{
							DataPoint2 lowerPoint = ( (ChartSeries)stackedSeries[k] ).GetPoints().GetPoint( j );
							if ( lowerPoint != null )
							{
								stackedValue += lowerPoint.YValue;
							}
						}
						for ( int l = 0; l < stackedSeries.Count; l++ )
						{
							DataPoint2 otherPoint = ( (ChartSeries)stackedSeries[l] ).GetPoints().GetPoint( j );
							if ( otherPoint != null )
							{
								totalValue += Math.Abs( otherPoint.YValue );
							}
						}
						float y = 0f;
						if ( totalValue != 0.0 )
						{
							// As in the category version, a zero total leaves the point on
							// zeroLine.
							y = (float)Math.Abs( stackedValue ) * 100f / (float)totalValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
						}
						if ( !valueAxis.IsPlotOrderReversed )
						{
							if ( stackedValue <= 0.0 )
							{
								y = zeroLine + y;
							}
							else
							{
								y = zeroLine - y;
							}
						}
						else if ( stackedValue <= 0.0 )
						{
							y = zeroLine - y;
						}
						else
						{
							y = zeroLine + y;
						}
						PointF point = new PointF( x, y );
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
						if ( currentSeries.Equals( series ) )
						{
							ErrorBars errorBars = series.GetYErrorBars();
							double minusAmount = 0.0;
							double plusAmount = 0.0;
							float minusLength = 0f;
							float plusLength = 0f;
							if ( errorBars != null )
							{
								switch ( errorBars.Type )
								{
									case ErrorBarType2.Custom:
										minusAmount = ( ( errorBars.MinusValue.Count > j ) ? errorBars.ToAmount( errorBars.MinusValue[j] ) : 0.0 );
										plusAmount = ( ( errorBars.PlusValue.Count > j ) ? errorBars.ToAmount( errorBars.PlusValue[j] ) : 0.0 );
										break;
									case ErrorBarType2.FixedValue:
										minusAmount = errorBars.Amount;
										plusAmount = minusAmount;
										break;
									case ErrorBarType2.Percentage:
										minusAmount = errorBars.Amount * yValue / 100.0;
										plusAmount = minusAmount;
										break;
								}
								// Amounts are rescaled by 100 / total before pixel conversion,
								// matching the percentage height of the point.
								plusAmount = plusAmount * 100.0 / totalValue;
								minusAmount = minusAmount * 100.0 / totalValue;
								minusLength = (float)minusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								plusLength = (float)plusAmount / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * plotArea.Height;
								errorBars.AddAnchor( point, minusLength, plusLength );
							}
						}
					}
					else
					{
						PointF point = new PointF( x, baseline );
						for ( int k = i; k > 0; k-- )
						{
							object lowerPoint = ( (ArrayList)pointLists[k - 1] )[categoryAxis.IsPlotOrderReversed ? count - 1 - j : j];
							if ( lowerPoint != null )
							{
								point = (PointF)lowerPoint;
								break;
							}
						}
						if ( i == 0 )
						{
							point = new PointF( x, baseline );
						}
						ChartSeriesGeometry.InsertSortedByX( point, seriesPoints );
					}
				}
				pointLists.Add( seriesPoints );
			}
			ChartSeriesGeometry.DrawStackedAreaSeries( graphics, drawnSeries, pointLists, baseline, hasDropLines, dropLines, labels, categoryAxis, plotArea );
			return labels;
		}

		/// <summary>
		/// Inserts point before the first non-null entry with a greater X, or appends it when there
		/// is none; equal X values keep arrival order, since an equal X does not stop the scan.
		/// Inserting 300, 200 and 100 in that order yields 100, 200, 300, which is how a reversed
		/// axis ends up with its list reversed.
		/// </summary>
		private static void InsertSortedByX( PointF point, IList points )
		{
			if ( points.Count == 0 )
			{
				points.Add( point );
				return;
			}
			int index = 0;
			for ( ; index < points.Count; index++ )
			{
				if ( points[index] != null )
				{
					PointF current = (PointF)points[index];
					// The negated comparison also inserts when either X is NaN, because every
					// comparison with NaN is false.
					if ( !( point.X >= current.X ) )
					{
						points.Insert( index, point );
						break;
					}
				}
			}
			// After an insert, Count has grown by one and index stays below it, so this append
			// runs only when no larger X was found.
			if ( index == points.Count )
			{
				points.Add( point );
			}
		}

		/// <summary>
		/// Returns the smallest axis-aligned rectangle holding all points, used to size brushes to
		/// the polygon they fill. Points (10, 5), (30, 20) and (15, 40) give X 10, Y 5, width 20
		/// and height 35; an empty array gives an empty rectangle at the origin.
		/// </summary>
		internal static RectangleF GetPointsBounds( PointF[] points )
		{
			float left = 0f;
			float right = 0f;
			float top = 0f;
			float bottom = 0f;
			if ( points.Length > 0 )
			{
				left = points[0].X;
				right = points[0].X;
				top = points[0].Y;
				bottom = points[0].Y;
			}
			for ( int i = 1; i < points.Length; i++ )
			{
				PointF point = points[i];
				if ( point.X < left )
				{
					left = point.X;
				}
				if ( point.X > right )
				{
					right = point.X;
				}
				if ( point.Y < top )
				{
					top = point.Y;
				}
				if ( point.Y > bottom )
				{
					bottom = point.Y;
				}
			}
			return new RectangleF( left, top, right - left, bottom - top );
		}

		/// <summary>
		/// Draws one plain area series from its X-sorted points and collects its label entries.
		/// missingIndexes holds list positions of null data points, and each run of non-missing
		/// points between them becomes its own polygon closed down to the baseline. Data points get
		/// bounds, outline and baseline points before anything is drawn, even when fewer than two
		/// points leave nothing to paint.
		/// </summary>
		private static void DrawAreaSeries( IGraphicsContext graphics, ChartSeries series, IList points, ArrayList missingIndexes, float baseline, bool hasDropLines, ChartLineFormat dropLines, ArrayList labels, ChartAxis categoryAxis, Rectangle plotArea, int linePosition )
		{
			// This pass covers every list position; blank points get bounds on the baseline, while
			// null ones are skipped.
			for ( int i = 0; i < points.Count; i++ )
			{
				PointF point = (PointF)points[i];
				// Points are matched to data points by list position. With a reversed category
				// axis the X values descend, so sorting reverses the list and the position is
				// counted from the end.
				DataPoint2 dataPoint = series.GetPoints().GetPoint( categoryAxis.IsPlotOrderReversed ? points.Count - 1 - i : i );
				if ( dataPoint != null )
				{
					// Bounds are a zero-size rectangle at the point itself.
					dataPoint.SetBounds( new RectangleF( point.X, point.Y, 0f, 0f ) );
					dataPoint.OutlinePoints.Add( new PointF( point.X, point.Y ) );
					dataPoint.BaselinePoints.Add( new PointF( point.X, baseline ) );
				}
			}
			// Fewer than two points cannot form an area, so the method returns before touching the
			// clip.
			if ( points.Count < 2 )
			{
				return;
			}
			// The clip is shifted one pixel down and widened two pixels past the plot, which keeps
			// a last point nudged one pixel right by BuildSeriesPoints inside it.
			Rectangle clipArea = new Rectangle( plotArea.X, plotArea.Y + 1, plotArea.Width + 2, plotArea.Height );
			GraphicsState state = graphics.Save();
			graphics.GetClipBounds();
			graphics.SetClipInt( clipArea );
			if ( !series.ShowsSeriesNameOnly() )
			{
				for ( int j = 0; j < points.Count; j++ )
				{
					PointF point = (PointF)points[j];
					// pointIndex maps the list position back to the data index, as the first loop
					// does.
					int pointIndex = categoryAxis.IsPlotOrderReversed ? points.Count - 1 - j : j;
					// Labels skip missing positions, and the anchor is halfway between the point
					// and the baseline: a point at Y 100 over a baseline at 300 gets its label at
					// Y 200.
					if ( !ChartSeriesGeometry.ContainsIndex( j, missingIndexes ) && series.Points[pointIndex] != null )
					{
						labels.Add( new object[]
						{
							series.Index,
							pointIndex,
							new PointF( point.X, ( point.Y + baseline ) / 2f ),
							categoryAxis
						} );
					}
				}
			}
			else
			{
				PointF labelPoint = PointF.Empty;
				// With only the series name shown, one label goes at the middle of the outline: 4
				// points average positions 1 and 2 and their midpoints to the baseline, 5 points
				// use position 2. It is filed under point 0 and added only when point 0 exists.
				if ( points.Count % 2 == 0 )
				{
					PointF rightPoint = (PointF)points[points.Count / 2];
					PointF leftPoint = (PointF)points[points.Count / 2 - 1];
					labelPoint.X = ( rightPoint.X + leftPoint.X ) / 2f;
					labelPoint.Y = ( ( rightPoint.Y + baseline ) / 2f + ( leftPoint.Y + baseline ) / 2f ) / 2f;
				}
				else
				{
					PointF middlePoint = (PointF)points[points.Count / 2];
					labelPoint = new PointF( middlePoint.X, ( middlePoint.Y + baseline ) / 2f );
				}
				if ( series.Points[0] != null )
				{
					labels.Add( new object[]
					{
						series.Index,
						0,
						labelPoint,
						categoryAxis
					} );
				}
			}
			// Points are gathered into runs; reaching a missing position, or the end of the list,
			// closes the current run, and a missing last point ends the run before it without
			// joining it.
			ArrayList segment = new ArrayList();
			for ( int k = 0; k < points.Count; k++ )
			{
				PointF point = (PointF)points[k];
				// Non-missing points other than the last just extend the run; a non-missing last
				// point joins the run before it is flushed.
				if ( !ChartSeriesGeometry.ContainsIndex( k, missingIndexes ) && k != points.Count - 1 )
				{
					segment.Add( point );
					continue;
				}
				if ( !ChartSeriesGeometry.ContainsIndex( k, missingIndexes ) && k == points.Count - 1 )
				{
					segment.Add( point );
				}
				// A run of one point has no area and is dropped.
				if ( segment.Count > 1 )
				{
					// The polygon walks the run left to right and returns along the baseline: a
					// run of p0, p1, p2 becomes p0, p1, p2, (x2, baseline), (x1, baseline), (x0,
					// baseline).
					PointF[] polygon = new PointF[2 * segment.Count];
					for ( int l = 0; l < segment.Count; l++ )
					{
						PointF segmentPoint = (PointF)segment[l];
						polygon[l] = segmentPoint;
						polygon[polygon.Length - 1 - l] = new PointF( segmentPoint.X, baseline );
					}
					RectangleF bounds = ChartSeriesGeometry.GetPointsBounds( polygon );
					// The fill brush is sized to the run's bounding box and disposed once the
					// polygon is filled and outlined.
					using ( Brush brush = BrushFactory.CreateBrush( series.GetFill(), bounds ) )
					{
						graphics.FillPolygon( brush, polygon );
						graphics.DrawPolygon( PenFactory.CreatePen( series.GetLine() ), polygon );
					}
					PointF start = polygon[0];
					// The run's left edge gets an extra vertical line from its first point down to
					// the baseline in the series line format.
					PenFactory.DrawLine( graphics, start.X, start.Y, start.X, baseline, series.GetLine() );
				}
				// A fresh list starts the next run; the missing point itself belongs to no run.
				segment = new ArrayList();
			}
			// Drop lines run from each interior non-missing point down to the baseline; the first
			// and last positions never get one.
			if ( hasDropLines )
			{
				for ( int k = 1; k < points.Count - 1; k++ )
				{
					PointF point = (PointF)points[k];
					if ( !ChartSeriesGeometry.ContainsIndex( k, missingIndexes ) )
					{
						PenFactory.DrawLine( graphics, point.X, point.Y, point.X, baseline, dropLines );
					}
				}
			}
			// Restoring the saved state removes the clip set above.
			graphics.Restore( state );
		}

		/// <summary>
		/// Linear search of a list of boxed ints; an entry of another type makes the unboxing cast
		/// throw, and each lookup costs one pass over the missing positions.
		/// </summary>
		private static bool ContainsIndex( int index, ArrayList indexes )
		{
			for ( int i = 0; i < indexes.Count; i++ )
			{
				if ( (int)indexes[i] == index )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Draws the last entry of pointLists as a band whose lower edge is the list before it, or
		/// the baseline when there is only one list, and collects label entries for that series.
		/// seriesList and pointLists must be in the same order, and the lower list needs at least
		/// as many points as the upper one, since the band is built position by position.
		/// </summary>
		private static void DrawStackedAreaSeries( IGraphicsContext graphics, IList seriesList, IList pointLists, float baseline, bool hasDropLines, ChartLineFormat dropLines, ArrayList labels, ChartAxis categoryAxis, Rectangle plotArea )
		{
			// The loop starts at the last list, so only the series being drawn gets bounds,
			// outline and baseline points; the lower series supplies geometry only.
			for ( int i = pointLists.Count - 1; i < pointLists.Count; i++ )
			{
				ArrayList seriesPoints = (ArrayList)pointLists[i];
				ChartSeries currentSeries = (ChartSeries)seriesList[i];
				for ( int j = 0; j < seriesPoints.Count; j++ )
				{
					PointF point = (PointF)seriesPoints[j];
					// List position maps to data index from the end on a reversed axis, matching
					// how the list was sorted.
					DataPoint2 dataPoint = currentSeries.GetPoints().GetPoint( categoryAxis.IsPlotOrderReversed ? seriesPoints.Count - 1 - j : j );
					if ( dataPoint != null )
					{
						dataPoint.SetBounds( new RectangleF( point.X, point.Y, 0f, 0f ) );
						dataPoint.OutlinePoints.Add( new PointF( point.X, point.Y ) );
						dataPoint.BaselinePoints.Add( new PointF( point.X, baseline ) );
					}
				}
			}
			// This clip is one pixel taller than the plot and not widened, unlike the plain-area
			// clip.
			Rectangle clipArea = new Rectangle( plotArea.X, plotArea.Y + 1, plotArea.Width, plotArea.Height + 1 );
			GraphicsState state = graphics.Save();
			graphics.GetClipBounds();
			graphics.SetClipInt( clipArea );
			for ( int k = pointLists.Count - 1; k < pointLists.Count; k++ )
			{
				ArrayList seriesPoints = (ArrayList)pointLists[k];
				ChartSeries currentSeries = (ChartSeries)seriesList[k];
				ArrayList lowerPoints = null;
				if ( k > 0 )
				{
					lowerPoints = (ArrayList)pointLists[k - 1];
				}
				// A list of fewer than two points draws nothing and adds no labels.
				if ( seriesPoints.Count >= 2 )
				{
					PointF start = (PointF)seriesPoints[0];
					// The vertical line from the first point reaches the baseline even when the
					// band rests on a lower series.
					PenFactory.DrawLine( graphics, start.X, start.Y, start.X, baseline, currentSeries.GetLine() );
					PointF[] polygon = new PointF[2 * seriesPoints.Count];
					for ( int l = 0; l < seriesPoints.Count; l++ )
					{
						PointF point = (PointF)seriesPoints[l];
						polygon[l] = point;
						if ( lowerPoints == null )
						{
							// The return path runs backward along the lower edge: for three points
							// the polygon is u0, u1, u2, l2, l1, l0, where l is the baseline or
							// the lower series' points at the same positions.
							polygon[polygon.Length - 1 - l] = new PointF( point.X, baseline );
						}
						else
						{
							polygon[polygon.Length - 1 - l] = (PointF)lowerPoints[l];
						}
					}
					if ( !currentSeries.ShowsSeriesNameOnly() )
					{
						for ( int j = 0; j < seriesPoints.Count; j++ )
						{
							int pointIndex = categoryAxis.IsPlotOrderReversed ? seriesPoints.Count - 1 - j : j;
							if ( currentSeries.Points[pointIndex] != null )
							{
								PointF point = (PointF)seriesPoints[j];
								// Each label sits halfway between the series' point and the lower
								// edge at that position, which the polygon holds at polygon.Length
								// - 1 - j: a top at Y 80 over a lower edge at Y 140 gets Y 110.
								labels.Add( new object[]
								{
									currentSeries.Index,
									pointIndex,
									new PointF( point.X, ( point.Y + polygon[polygon.Length - 1 - j].Y ) / 2f ),
									categoryAxis
								} );
							}
						}
					}
					else
					{
						PointF labelPoint = PointF.Empty;
						// The series-name-only label uses the middle of the band, averaging the
						// two middle positions for even counts and using the middle one for odd
						// counts, measured against the lower series when there is one.
						if ( seriesPoints.Count % 2 == 0 )
						{
							PointF rightPoint = (PointF)seriesPoints[seriesPoints.Count / 2];
							PointF leftPoint = (PointF)seriesPoints[seriesPoints.Count / 2 - 1];
							if ( lowerPoints == null )
							{
								labelPoint.X = ( rightPoint.X + leftPoint.X ) / 2f;
								labelPoint.Y = ( ( rightPoint.Y + baseline ) / 2f + ( leftPoint.Y + baseline ) / 2f ) / 2f;
							}
							else
							{
								PointF lowerRight = (PointF)lowerPoints[seriesPoints.Count / 2];
								PointF lowerLeft = (PointF)lowerPoints[seriesPoints.Count / 2 - 1];
								labelPoint.X = ( rightPoint.X + leftPoint.X ) / 2f;
								labelPoint.Y = ( ( rightPoint.Y + lowerRight.Y ) / 2f + ( leftPoint.Y + lowerLeft.Y ) / 2f ) / 2f;
							}
						}
						else
						{
							PointF middlePoint = (PointF)seriesPoints[seriesPoints.Count / 2];
							if ( lowerPoints == null )
							{
								labelPoint = new PointF( middlePoint.X, ( middlePoint.Y + baseline ) / 2f );
							}
							else
							{
								PointF lowerMiddle = (PointF)lowerPoints[seriesPoints.Count / 2];
								labelPoint = new PointF( middlePoint.X, ( middlePoint.Y + lowerMiddle.Y ) / 2f );
							}
						}
						// The name-only label is filed under point 0 and only added when that
						// point exists.
						if ( currentSeries.Points[0] != null )
						{
							labels.Add( new object[]
							{
								currentSeries.Index,
								0,
								labelPoint,
								categoryAxis
							} );
						}
					}
					RectangleF bounds = ChartSeriesGeometry.GetPointsBounds( polygon );
					using ( Brush brush = BrushFactory.CreateBrush( currentSeries.GetFill(), bounds ) )
					{
						graphics.FillPolygon( brush, polygon );
					}
					// The outline is drawn after the fill, so it stays visible over it.
					graphics.DrawPolygon( PenFactory.CreatePen( currentSeries.GetLine() ), polygon );
				}
			}
			// Drop lines are drawn for every list, so the lower series' interior points get them
			// too, all reaching the baseline.
			if ( hasDropLines )
			{
				for ( int k = 0; k < pointLists.Count; k++ )
				{
					ArrayList seriesPoints = (ArrayList)pointLists[k];
					for ( int l = 1; l < seriesPoints.Count - 1; l++ )
					{
						PointF point = (PointF)seriesPoints[l];
						PenFactory.DrawLine( graphics, point.X, point.Y, point.X, baseline, dropLines );
					}
				}
			}
			graphics.Restore( state );
		}

		/// <summary>
		/// Draws every series of the chart as a 3D ribbon on the primary axes, one series at a
		/// time. For each category it gets a baseline pair and a value pair of near and far points
		/// from StackedChartRenderer.GetBarEndpoints and appends them to faces as bottom then top;
		/// Draw3DSeriesRibbon turns those into the ribbon, and that series' labels are placed right
		/// after. Fewer than two points return at once, a time-scale axis goes to
		/// Draw3DColumnsDateAxis, and a rotation outside 0..359 draws nothing.
		/// </summary>
		internal static void Draw3DColumns( IGraphicsContext graphics, Chart2 chart, float baseline, double baseValue, int pointCount )
		{
			if ( pointCount < 2 )
			{
				return;
			}
			// Only the primary category and value axes are read, yet every series in the
			// collection is drawn, whatever its axis group.
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			if ( categoryAxis.CategoryType == AxisCategoryType.TimeScale )
			{
				ChartSeriesGeometry.Draw3DColumnsDateAxis( graphics, chart, baseline, baseValue );
				return;
			}
			// Depth is a share of the category width: DepthPercent and GapDepth are percentages,
			// so a 50-pixel category with a depth of 100 and a gap depth of 150 gives 50 * 1 / 2.5
			// = 20 pixels.
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			ArrayList labels = new ArrayList();
			int intervalCount = 0;
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if ( betweenCategories )
			{
				intervalCount = pointCount;
			}
			else
			{
				intervalCount = pointCount - 1;
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			// Spacing follows the on-tick versus between-categories rule of the flat builders,
			// measured on the chart's plot box.
			float categoryWidth = chart.GetPlotBox().Width / intervalCount;
			float depth = categoryWidth * depthRatio / ( 1f + gapDepthRatio );
			// faces is shared by all series and cleared after each one.
			ArrayList faces = new ArrayList();
			IList seriesList = seriesCollection.GetList();
			int rotation = chart.Rotation;
			// Drawing order depends on the rotation quadrant, since series painted later cover
			// earlier ones: from 0 to 89 series go from last to first, from 180 to 269 the extra
			// flip turns that into first to last, and a reversed series axis flips the order once
			// more.
			if ( ( rotation >= 0 && rotation < 90 ) || ( rotation >= 180 && rotation < 270 ) )
			{
				for ( int i = 0; i < seriesList.Count; i++ )
				{
					int seriesPosition = seriesList.Count - 1 - i;
					if ( rotation >= 180 && rotation < 270 )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if ( chart.GetSeriesAxis().IsPlotOrderReversed )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries currentSeries = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = currentSeries.Index;
					DataPointCollection dataPoints = currentSeries.GetPoints();
					DataPoint2 lastPoint = null;
					ArrayList seriesDataPoints = new ArrayList();
					for ( int j = 0; j < pointCount; j++ )
					{
						int category = j;
						// In the 180 to 269 quadrant categories are also walked right to left.
						if ( rotation >= 180 && rotation < 270 )
						{
							category = pointCount - 1 - category;
						}
						float x = categoryWidth * category;
						x = chart.GetPlotBox().X + x;
						if ( betweenCategories )
						{
							x += categoryWidth / 2f;
						}
						// pointIndex is the data index shown at this slot: on a reversed category
						// axis slot 0 shows the last point.
						int pointIndex = category;
						if ( categoryAxis.IsPlotOrderReversed )
						{
							pointIndex = pointCount - 1 - category;
						}
						DataPoint2 dataPoint = dataPoints.GetPoint( pointIndex );
						// seriesDataPoints records the data point at each slot, nulls included, in
						// the same order as faces.
						seriesDataPoints.Add( dataPoint );
						// Null and blank points still produce two faces with a value of 0, keeping
						// faces at two entries per category; only non-blank points update
						// lastPoint, whose fill and line later style the whole ribbon.
						double yValue = 0.0;
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							yValue = dataPoint.YValue;
							lastPoint = dataPoint;
						}
						// Height is (baseValue - value) over the axis span times plot height,
						// negated on a reversed axis: base 0, axis 0..100, plot height 300 and
						// value 40 give -120.
						float height = (float)( baseValue - yValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
						if ( valueAxis.IsPlotOrderReversed )
						{
							height = -height;
						}
						PointF[] bottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( bottom );
						PointF[] top = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, height, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( top );
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							if ( !currentSeries.ShowsSeriesNameOnly() )
							{
								PointF labelPoint = PointF.Empty;
								// From 90 to 269 degrees the label uses the second point of each
								// pair, otherwise the first, and sits halfway between bottom and
								// top.
								if ( rotation >= 90 && rotation < 270 )
								{
									labelPoint.X = ( bottom[1].X + top[1].X ) / 2f;
									labelPoint.Y = ( bottom[1].Y + top[1].Y ) / 2f;
								}
								else
								{
									labelPoint.X = ( bottom[0].X + top[0].X ) / 2f;
									labelPoint.Y = ( bottom[0].Y + top[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								} );
							}
							else if ( pointIndex == 0 )
							{
								// With only the series name shown, one label is made when the slot
								// reaches data index 0, placed at the plot box's horizontal centre
								// at the height of the middle value: the mean of the two middle
								// points for an even count, the middle point for an odd one.
								float centerX = chart.GetPlotBox().Width / 2f;
								centerX = chart.GetPlotBox().X + centerX;
								double centerValue = 0.0;
								if ( pointCount % 2 == 0 )
								{
									DataPoint2 rightPoint = dataPoints.GetPoint( pointCount / 2 );
									DataPoint2 leftPoint = dataPoints.GetPoint( pointCount / 2 - 1 );
									centerValue = ( rightPoint.YValue + leftPoint.YValue ) / 2.0;
								}
								else
								{
									DataPoint2 middlePoint = dataPoints.GetPoint( pointCount / 2 );
									centerValue = middlePoint.YValue;
								}
								float centerHeight = (float)( baseValue - centerValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
								if ( valueAxis.IsPlotOrderReversed )
								{
									centerHeight = -centerHeight;
								}
								PointF[] centerBottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF[] centerTop = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, centerHeight, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF centerLabel = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									centerLabel.X = ( centerBottom[1].X + centerTop[1].X ) / 2f;
									centerLabel.Y = ( centerBottom[1].Y + centerTop[1].Y ) / 2f;
								}
								else
								{
									centerLabel.X = ( centerBottom[0].X + centerTop[0].X ) / 2f;
									centerLabel.Y = ( centerBottom[0].Y + centerTop[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								} );
							}
						}
					}
					// The ribbon is drawn, its labels are placed, and the shared lists are cleared
					// before the next series, so faces and labels only ever hold one series.
					ChartSeriesGeometry.Draw3DSeriesRibbon( graphics, chart, currentSeries, lastPoint, faces, seriesDataPoints );
					seriesDataPoints.Clear();
					faces.Clear();
					StackedChartRenderer.PositionDataLabels( graphics, chart, labels );
					labels.Clear();
				}
				return;
			}
			// From 90 to 179 series go first to last and from 270 to 359 last to first, again
			// flipped by a reversed series axis; in the 270 to 359 quadrant categories are also
			// walked right to left.
			if ( ( rotation >= 90 && rotation < 180 ) || ( rotation >= 270 && rotation < 360 ) )
			{
				for ( int k = 0; k < seriesList.Count; k++ )
				{
					int seriesPosition = k;
					if ( rotation >= 270 && rotation < 360 )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if ( chart.GetSeriesAxis().IsPlotOrderReversed )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries currentSeries = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = currentSeries.Index;
					DataPointCollection dataPoints = currentSeries.GetPoints();
					DataPoint2 lastPoint = null;
					ArrayList seriesDataPoints = new ArrayList();
					for ( int l = 0; l < pointCount; l++ )
					{
						int category = l;
						if ( rotation >= 270 && rotation < 360 )
						{
							category = pointCount - 1 - category;
						}
						float x = categoryWidth * category;
						x = chart.GetPlotBox().X + x;
						if ( betweenCategories )
						{
							x += categoryWidth / 2f;
						}
						int pointIndex = category;
						if ( categoryAxis.IsPlotOrderReversed )
						{
							pointIndex = pointCount - 1 - category;
						}
						DataPoint2 dataPoint = dataPoints.GetPoint( pointIndex );
						seriesDataPoints.Add( dataPoint );
						double yValue = 0.0;
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							yValue = dataPoint.YValue;
							lastPoint = dataPoint;
						}
						float height = (float)( baseValue - yValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
						if ( valueAxis.IsPlotOrderReversed )
						{
							height = -height;
						}
						// As in the first branch, each category adds a baseline pair, then a value
						// pair.
						PointF[] bottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( bottom );
						PointF[] top = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, height, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( top );
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							if ( !currentSeries.ShowsSeriesNameOnly() )
							{
								PointF labelPoint = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									labelPoint.X = ( bottom[1].X + top[1].X ) / 2f;
									labelPoint.Y = ( bottom[1].Y + top[1].Y ) / 2f;
								}
								else
								{
									labelPoint.X = ( bottom[0].X + top[0].X ) / 2f;
									labelPoint.Y = ( bottom[0].Y + top[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								} );
							}
							else if ( pointIndex == 0 )
							{
								float centerX = chart.GetPlotBox().Width / 2f;
								centerX = chart.GetPlotBox().X + centerX;
								double centerValue = 0.0;
								if ( pointCount % 2 == 0 )
								{
									DataPoint2 rightPoint = dataPoints.GetPoint( pointCount / 2 );
									DataPoint2 leftPoint = dataPoints.GetPoint( pointCount / 2 - 1 );
									centerValue = ( rightPoint.YValue + leftPoint.YValue ) / 2.0;
								}
								else
								{
									DataPoint2 middlePoint = dataPoints.GetPoint( pointCount / 2 );
									centerValue = middlePoint.YValue;
								}
								float centerHeight = (float)( baseValue - centerValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
								if ( valueAxis.IsPlotOrderReversed )
								{
									centerHeight = -centerHeight;
								}
								PointF[] centerBottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF[] centerTop = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, centerHeight, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF centerLabel = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									centerLabel.X = ( centerBottom[1].X + centerTop[1].X ) / 2f;
									centerLabel.Y = ( centerBottom[1].Y + centerTop[1].Y ) / 2f;
								}
								else
								{
									centerLabel.X = ( centerBottom[0].X + centerTop[0].X ) / 2f;
									centerLabel.Y = ( centerBottom[0].Y + centerTop[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								} );
							}
						}
					}
					// Each series is finished, labelled and cleared before the next, as in the
					// first branch.
					ChartSeriesGeometry.Draw3DSeriesRibbon( graphics, chart, currentSeries, lastPoint, faces, seriesDataPoints );
					seriesDataPoints.Clear();
					faces.Clear();
					StackedChartRenderer.PositionDataLabels( graphics, chart, labels );
					labels.Clear();
				}
			}
		}

		/// <summary>
		/// Time-scale variant of Draw3DColumns: slots are base units between the axis minimum and
		/// maximum, and each category's X is its date snapped to a unit start and counted from the
		/// axis minimum. The primary category list's length, not pointCount, sets how many faces
		/// each series gets.
		/// </summary>
		private static void Draw3DColumnsDateAxis( IGraphicsContext graphics, Chart2 chart, float baseline, double baseValue )
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			ArrayList labels = new ArrayList();
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int firstDate = (int)categoryAxis.MinValue;
			int lastDate = (int)categoryAxis.MaxValue;
			int intervalCount = 0;
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if ( betweenCategories )
			{
				// Between categories adds one slot so the last unit has room: if CountBaseUnits
				// reports 6, there are 7 slots.
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() ) + 1;
			}
			else
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() );
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			float categoryWidth = chart.GetPlotBox().Width / intervalCount;
			float depth = categoryWidth * depthRatio / ( 1f + gapDepthRatio );
			ArrayList faces = new ArrayList();
			IList seriesList = seriesCollection.GetList();
			// Categories are read from the primary list, matching the primary axes used here.
			ArrayList categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetCategories(), chart.IsDate1904() );
			int count = categories.Count;
			int rotation = chart.Rotation;
			if ( ( rotation >= 0 && rotation < 90 ) || ( rotation >= 180 && rotation < 270 ) )
			{
				for ( int i = 0; i < seriesList.Count; i++ )
				{
					int seriesPosition = seriesList.Count - 1 - i;
					if ( rotation >= 180 && rotation < 270 )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if ( chart.GetSeriesAxis().IsPlotOrderReversed )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries currentSeries = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = currentSeries.Index;
					DataPointCollection dataPoints = currentSeries.GetPoints();
					DataPoint2 lastPoint = null;
					ArrayList seriesDataPoints = new ArrayList();
					for ( int j = 0; j < count; j++ )
					{
						int category = j;
						if ( rotation >= 180 && rotation < 270 )
						{
							category = count - 1 - category;
						}
						// The date is read at the possibly reversed category index, so in the 180
						// to 269 quadrant X and data index move right to left together.
						int date = int.Parse( categories[category].ToString() );
						date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
						// Categories inside one base unit snap to the same start and so share an
						// X.
						int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, (int)categoryAxis.MinValue, chart.IsDate1904() );
						float offsetX = (float)( categoryWidth * offsetUnits );
						float x = chart.GetPlotBox().X + offsetX;
						if ( betweenCategories )
						{
							x += categoryWidth / 2f;
						}
						int pointIndex = category;
						if ( categoryAxis.IsPlotOrderReversed )
						{
							pointIndex = count - 1 - category;
						}
						DataPoint2 dataPoint = dataPoints.GetPoint( pointIndex );
						// seriesDataPoints stays in step with faces, two faces per entry.
						seriesDataPoints.Add( dataPoint );
						double yValue = 0.0;
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							yValue = dataPoint.YValue;
							lastPoint = dataPoint;
						}
						float height = (float)( baseValue - yValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
						if ( valueAxis.IsPlotOrderReversed )
						{
							height = -height;
						}
						PointF[] bottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( bottom );
						PointF[] top = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, height, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( top );
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							if ( !currentSeries.ShowsSeriesNameOnly() )
							{
								PointF labelPoint = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									labelPoint.X = ( bottom[1].X + top[1].X ) / 2f;
									labelPoint.Y = ( bottom[1].Y + top[1].Y ) / 2f;
								}
								else
								{
									labelPoint.X = ( bottom[0].X + top[0].X ) / 2f;
									labelPoint.Y = ( bottom[0].Y + top[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								} );
							}
							else if ( pointIndex == 0 )
							{
								float centerX = chart.GetPlotBox().Width / 2f;
								centerX = chart.GetPlotBox().X + centerX;
								double centerValue = 0.0;
								// The name-only label's middle value is found through the category
								// count.
								if ( count % 2 == 0 )
								{
									DataPoint2 rightPoint = dataPoints.GetPoint( count / 2 );
									DataPoint2 leftPoint = dataPoints.GetPoint( count / 2 - 1 );
									centerValue = ( rightPoint.YValue + leftPoint.YValue ) / 2.0;
								}
								else
								{
									DataPoint2 middlePoint = dataPoints.GetPoint( count / 2 );
									centerValue = middlePoint.YValue;
								}
								float centerHeight = (float)( baseValue - centerValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
								if ( valueAxis.IsPlotOrderReversed )
								{
									centerHeight = -centerHeight;
								}
								PointF[] centerBottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF[] centerTop = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, centerHeight, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF centerLabel = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									centerLabel.X = ( centerBottom[1].X + centerTop[1].X ) / 2f;
									centerLabel.Y = ( centerBottom[1].Y + centerTop[1].Y ) / 2f;
								}
								else
								{
									centerLabel.X = ( centerBottom[0].X + centerTop[0].X ) / 2f;
									centerLabel.Y = ( centerBottom[0].Y + centerTop[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								} );
							}
						}
					}
					ChartSeriesGeometry.Draw3DSeriesRibbon( graphics, chart, currentSeries, lastPoint, faces, seriesDataPoints );
					seriesDataPoints.Clear();
					faces.Clear();
					StackedChartRenderer.PositionDataLabels( graphics, chart, labels );
					labels.Clear();
				}
				return;
			}
			// The remaining quadrants mirror the second branch of Draw3DColumns, with X taken from
			// dates.
			if ( ( rotation >= 90 && rotation < 180 ) || ( rotation >= 270 && rotation < 360 ) )
			{
				for ( int k = 0; k < seriesList.Count; k++ )
				{
					int seriesPosition = k;
					if ( rotation >= 270 && rotation < 360 )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if ( chart.GetSeriesAxis().IsPlotOrderReversed )
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries currentSeries = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = currentSeries.Index;
					DataPointCollection dataPoints = currentSeries.GetPoints();
					DataPoint2 lastPoint = null;
					ArrayList seriesDataPoints = new ArrayList();
					for ( int l = 0; l < count; l++ )
					{
						int category = l;
						if ( rotation >= 270 && rotation < 360 )
						{
							category = count - 1 - category;
						}
						int date = int.Parse( categories[category].ToString() );
						date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
						int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, (int)categoryAxis.MinValue, chart.IsDate1904() );
						float offsetX = (float)( categoryWidth * offsetUnits );
						float x = chart.GetPlotBox().X + offsetX;
						if ( betweenCategories )
						{
							x += categoryWidth / 2f;
						}
						int pointIndex = category;
						if ( categoryAxis.IsPlotOrderReversed )
						{
							pointIndex = count - 1 - category;
						}
						DataPoint2 dataPoint = dataPoints.GetPoint( pointIndex );
						seriesDataPoints.Add( dataPoint );
						double yValue = 0.0;
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							yValue = dataPoint.YValue;
							lastPoint = dataPoint;
						}
						// Heights use the same base-value formula as Draw3DColumns.
						float height = (float)( baseValue - yValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
						if ( valueAxis.IsPlotOrderReversed )
						{
							height = -height;
						}
						PointF[] bottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( bottom );
						PointF[] top = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, height, x, depth, seriesIndex + 1, seriesList.Count );
						faces.Add( top );
						if ( dataPoint != null && !dataPoint.IsBlank() )
						{
							if ( !currentSeries.ShowsSeriesNameOnly() )
							{
								PointF labelPoint = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									labelPoint.X = ( bottom[1].X + top[1].X ) / 2f;
									labelPoint.Y = ( bottom[1].Y + top[1].Y ) / 2f;
								}
								else
								{
									labelPoint.X = ( bottom[0].X + top[0].X ) / 2f;
									labelPoint.Y = ( bottom[0].Y + top[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								} );
							}
							else if ( pointIndex == 0 )
							{
								float centerX = chart.GetPlotBox().Width / 2f;
								centerX = chart.GetPlotBox().X + centerX;
								double centerValue = 0.0;
								if ( count % 2 == 0 )
								{
									DataPoint2 rightPoint = dataPoints.GetPoint( count / 2 );
									DataPoint2 leftPoint = dataPoints.GetPoint( count / 2 - 1 );
									centerValue = ( rightPoint.YValue + leftPoint.YValue ) / 2.0;
								}
								else
								{
									DataPoint2 middlePoint = dataPoints.GetPoint( count / 2 );
									centerValue = middlePoint.YValue;
								}
								float centerHeight = (float)( baseValue - centerValue ) / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
								if ( valueAxis.IsPlotOrderReversed )
								{
									centerHeight = -centerHeight;
								}
								PointF[] centerBottom = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, 0f, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF[] centerTop = StackedChartRenderer.GetBarEndpoints( graphics, chart, baseline, centerHeight, centerX, depth, seriesIndex + 1, seriesList.Count );
								PointF centerLabel = PointF.Empty;
								if ( rotation >= 90 && rotation < 270 )
								{
									centerLabel.X = ( centerBottom[1].X + centerTop[1].X ) / 2f;
									centerLabel.Y = ( centerBottom[1].Y + centerTop[1].Y ) / 2f;
								}
								else
								{
									centerLabel.X = ( centerBottom[0].X + centerTop[0].X ) / 2f;
									centerLabel.Y = ( centerBottom[0].Y + centerTop[0].Y ) / 2f;
								}
								labels.Add( new object[]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								} );
							}
						}
					}
					ChartSeriesGeometry.Draw3DSeriesRibbon( graphics, chart, currentSeries, lastPoint, faces, seriesDataPoints );
					seriesDataPoints.Clear();
					faces.Clear();
					StackedChartRenderer.PositionDataLabels( graphics, chart, labels );
					labels.Clear();
				}
			}
		}

		/// <summary>
		/// Draws all series of the chart as 3D stacked areas on the primary axes, as absolute sums
		/// or, with percent set, as shares of each category's total. Layer 0 holds near and far
		/// points on the baseline for each category, and layer j + 1 holds the cumulative top of
		/// series j. Draw3DStackedAreas then paints the faces between layers and
		/// StackedChartRenderer.PositionDataLabels places the labels collected along the way. Fewer
		/// than two points return at once; a time-scale axis goes to Draw3DStackedColumnsDateAxis.
		/// </summary>
		internal static void Draw3DStackedColumns( IGraphicsContext graphics, Chart2 chart, float baseline, double baseValue, int pointCount, bool percent )
		{
			if ( pointCount < 2 )
			{
				return;
			}
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			if ( categoryAxis.CategoryType == AxisCategoryType.TimeScale )
			{
				ChartSeriesGeometry.Draw3DStackedColumnsDateAxis( graphics, chart, baseline, baseValue, percent );
				return;
			}
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			// zeroLine is built from the plot box top, its height and the axis maximum's share of
			// the span; every layer point above the base is placed at zeroLine - height.
			float zeroLine = 0f;
			if ( !valueAxis.IsPlotOrderReversed )
			{
				zeroLine = (float)( chart.GetPlotBox().Y - chart.GetPlotBox().Height ) + (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
			}
			else
			{
				zeroLine = (float)chart.GetPlotBox().Y - (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
			}
			ArrayList labels = new ArrayList();
			int intervalCount = 0;
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if ( betweenCategories )
			{
				intervalCount = pointCount;
			}
			else
			{
				intervalCount = pointCount - 1;
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			// Slot width and depth are computed as in Draw3DColumns.
			float categoryWidth = chart.GetPlotBox().Width / intervalCount;
			float depth = categoryWidth * depthRatio / ( 1f + gapDepthRatio );
			ArrayList layers = new ArrayList();
			ArrayList baseLayer = new ArrayList();
			// The base layer has one pair per category on the baseline; Draw3DStackedAreas uses it
			// as the floor and as the lower edge of the first series.
			for ( int i = 0; i < pointCount; i++ )
			{
				// Base-layer X follows the slot rules without reversal; a reversed category axis
				// only changes which data index each slot reads.
				float x = chart.GetPlotBox().X + categoryWidth * i;
				if ( betweenCategories )
				{
					x += categoryWidth / 2f;
				}
				PointF[] depthPoints = ChartSeriesGeometry.GetDepthPoints( chart, x, depth, baseline, graphics );
				baseLayer.Add( depthPoints );
			}
			layers.Add( baseLayer );
			IList seriesList = seriesCollection.GetList();
			// lastPoints[j] keeps the last non-null point of series j, whose format styles that
			// series' faces; seriesDataPoints[j] keeps the data point shown at each slot.
			DataPoint2[] lastPoints = new DataPoint2[seriesList.Count];
			ArrayList[] seriesDataPoints = new ArrayList[seriesList.Count];
			ArrayList previousLayer = null;
			int rotation = chart.Rotation;
			for ( int j = 0; j < seriesList.Count; j++ )
			{
				ChartSeries currentSeries = (ChartSeries)seriesList[j];
				int seriesIndex = currentSeries.Index;
				DataPointCollection dataPoints = currentSeries.GetPoints();
				ArrayList layer = new ArrayList();
				// The first series stacks on the base layer, later ones on the layer built just
				// before them.
				if ( j == 0 )
				{
					previousLayer = baseLayer;
				}
				ArrayList layerDataPoints = new ArrayList();
				// Slots are walked left to right whatever the rotation; here the rotation only
				// chooses near or far points for labels.
				for ( int k = 0; k < pointCount; k++ )
				{
					float x = categoryWidth * k;
					x = chart.GetPlotBox().X + x;
					if ( betweenCategories )
					{
						x += categoryWidth / 2f;
					}
					int pointIndex = k;
					if ( categoryAxis.IsPlotOrderReversed )
					{
						pointIndex = pointCount - 1 - k;
					}
					DataPoint2 dataPoint = dataPoints.GetPoint( pointIndex );
					layerDataPoints.Add( dataPoint );
					double value = 0.0;
					double stackedValue = 0.0;
					double totalValue = 0.0;
					// A null point leaves stackedValue at 0, so its layer point sits at zeroLine
					// rather than on the layer below.
					if ( dataPoint != null )
					{
						lastPoints[j] = dataPoint;
						// Stacking sums absolute values of this series and every earlier series in
						// the chart's list, whatever their type: 10, -20 and 5 stack to 35 at the
						// third series.
						value = Math.Abs( dataPoint.YValue );
						stackedValue = value;
						for ( int l = 0; l < j; l++ )
						{
							DataPoint2 lowerPoint = ( (ChartSeries)seriesList[l] ).GetPoints().GetPoint( pointIndex );
							if ( lowerPoint != null )
							{
								stackedValue += Math.Abs( lowerPoint.YValue );
							}
						}
					}
					// totalValue sums absolute values of all series at this data index, blank or
					// not.
					for ( int m = 0; m < seriesList.Count; m++ )
					{
						DataPoint2 otherPoint = ( (ChartSeries)seriesList[m] ).GetPoints().GetPoint( pointIndex );
						if ( otherPoint != null )
						{
							totalValue += Math.Abs( otherPoint.YValue );
						}
					}
					float height;
					if ( !percent )
					{
						// Absolute mode: a stack of 35 on a 0..100 axis with a 300-pixel plot box
						// is 105 pixels.
						height = (float)stackedValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
					}
					else
					{
						// A zero total leaves no share to draw, so the previous layer's pair is
						// reused and the series adds no thickness or label at this category.
						if ( totalValue == 0.0 )
						{
							layer.Add( previousLayer[k] );
							continue;
						}
						// Percent mode: 35 out of a total of 70 is 50, which on a 0..100 axis and
						// a 300-pixel plot box is 150 pixels.
						height = (float)stackedValue * 100f / (float)totalValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
					}
					// A reversed value axis negates the height before it is subtracted from
					// zeroLine.
					if ( valueAxis.IsPlotOrderReversed )
					{
						height = -height;
					}
					PointF[] topPoints = ChartSeriesGeometry.GetDepthPoints( chart, x, depth, zeroLine - height, graphics );
					layer.Add( topPoints );
					if ( dataPoint != null && !dataPoint.IsBlank() )
					{
						// Labels need a lower pair at the same slot; each sits at the top point's
						// X, halfway in Y between the lower and upper pair, using the far point
						// from 90 to 269 degrees and the near point otherwise.
						if ( !currentSeries.ShowsSeriesNameOnly() && previousLayer.Count > k )
						{
							PointF labelPoint = PointF.Empty;
							PointF[] lowerPoints = (PointF[])previousLayer[k];
							if ( rotation >= 90 && rotation < 270 )
							{
								labelPoint.X = topPoints[1].X;
								labelPoint.Y = ( lowerPoints[1].Y + topPoints[1].Y ) / 2f;
							}
							else
							{
								labelPoint.X = topPoints[0].X;
								labelPoint.Y = ( lowerPoints[0].Y + topPoints[0].Y ) / 2f;
							}
							labels.Add( new object[]
							{
								seriesIndex,
								pointIndex,
								labelPoint
							} );
						}
						// At the last slot a series-wide label is filed under point 0, at the mean
						// of four corners around the middle: 4 categories use slots 1 and 2, 5
						// categories slots 1 and 3, the neighbours of middle slot 2. It is added
						// whenever the last slot's point is present and non-blank, whether or not
						// only the series name is shown.
						if ( k == pointCount - 1 )
						{
							PointF[] leftUpper = (PointF[])layer[pointCount / 2 - 1];
							PointF[] rightUpper = (PointF[])layer[pointCount / 2];
							PointF[] leftLower = (PointF[])previousLayer[pointCount / 2 - 1];
							PointF[] rightLower = (PointF[])previousLayer[pointCount / 2];
							if ( pointCount % 2 != 0 )
							{
								rightUpper = (PointF[])layer[pointCount / 2 + 1];
								rightLower = (PointF[])previousLayer[pointCount / 2 + 1];
							}
							PointF centerLabel = PointF.Empty;
							if ( rotation >= 90 && rotation < 270 )
							{
								centerLabel.X = ( leftUpper[1].X + leftLower[1].X + rightUpper[1].X + rightLower[1].X ) / 4f;
								centerLabel.Y = ( leftUpper[1].Y + leftLower[1].Y + rightUpper[1].Y + rightLower[1].Y ) / 4f;
							}
							else
							{
								centerLabel.X = ( leftUpper[0].X + leftLower[0].X + rightUpper[0].X + rightLower[0].X ) / 4f;
								centerLabel.Y = ( leftUpper[0].Y + leftLower[0].Y + rightUpper[0].Y + rightLower[0].Y ) / 4f;
							}
							labels.Add( new object[]
							{
								seriesIndex,
								0,
								centerLabel
							} );
						}
					}
				}
				// Each finished layer becomes the lower edge of the next series.
				layers.Add( layer );
				seriesDataPoints[j] = layerDataPoints;
				// previousLayer advances to this layer, so a zero-total reuse in the next series
				// copies from here.
				previousLayer = layer;
			}
			// All faces are painted in one pass once every layer exists, and labels are placed
			// after that.
			ChartSeriesGeometry.Draw3DStackedAreas( graphics, chart, seriesList, lastPoints, layers, seriesDataPoints );
			StackedChartRenderer.PositionDataLabels( graphics, chart, labels );
		}

		/// <summary>
		/// Time-scale variant of Draw3DStackedColumns: each category's X is its date snapped to a
		/// base-unit start and counted from the axis minimum, and the primary category list's
		/// length sets the number of slots per layer.
		/// </summary>
		private static void Draw3DStackedColumnsDateAxis( IGraphicsContext graphics, Chart2 chart, float baseline, double baseValue, bool percent )
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			float zeroLine = 0f;
			if ( !valueAxis.IsPlotOrderReversed )
			{
				zeroLine = (float)( chart.GetPlotBox().Y - chart.GetPlotBox().Height ) + (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
			}
			else
			{
				zeroLine = (float)chart.GetPlotBox().Y - (float)valueAxis.MaxValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
			}
			ArrayList labels = new ArrayList();
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int firstDate = (int)categoryAxis.MinValue;
			int lastDate = (int)categoryAxis.MaxValue;
			int intervalCount = 0;
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if ( betweenCategories )
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() ) + 1;
			}
			else
			{
				intervalCount = AxisScaleHelper.CountBaseUnits( baseUnit, lastDate, firstDate, chart.IsDate1904() );
				if ( intervalCount == 0 )
				{
					intervalCount = 1;
				}
			}
			// Slots are base units between the truncated axis ends, with one extra when centred
			// between categories.
			float categoryWidth = chart.GetPlotBox().Width / intervalCount;
			float depth = categoryWidth * depthRatio / ( 1f + gapDepthRatio );
			ArrayList categories = SeriesHelper.GetCategoryDates( chart.GetSeries().GetCategories(), chart.IsDate1904() );
			int count = categories.Count;
			ArrayList layers = new ArrayList();
			ArrayList baseLayer = new ArrayList();
			// The base layer places a pair at each category's date position on the baseline.
			for ( int i = 0; i < count; i++ )
			{
				int date = int.Parse( categories[i].ToString() );
				date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
				int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, (int)categoryAxis.MinValue, chart.IsDate1904() );
				float offsetX = (float)( categoryWidth * offsetUnits );
				float x = chart.GetPlotBox().X + offsetX;
				if ( betweenCategories )
				{
					x += categoryWidth / 2f;
				}
				PointF[] depthPoints = ChartSeriesGeometry.GetDepthPoints( chart, x, depth, baseline, graphics );
				baseLayer.Add( depthPoints );
			}
			layers.Add( baseLayer );
			IList seriesList = seriesCollection.GetList();
			// As in the category version, lastPoints and seriesDataPoints hold one entry per
			// series in list order.
			DataPoint2[] lastPoints = new DataPoint2[seriesList.Count];
			ArrayList[] seriesDataPoints = new ArrayList[seriesList.Count];
			ArrayList previousLayer = null;
			int rotation = chart.Rotation;
			for ( int j = 0; j < seriesList.Count; j++ )
			{
				ChartSeries currentSeries = (ChartSeries)seriesList[j];
				int seriesIndex = currentSeries.Index;
				DataPointCollection dataPoints = currentSeries.GetPoints();
				ArrayList layer = new ArrayList();
				if ( j == 0 )
				{
					previousLayer = baseLayer;
				}
				ArrayList layerDataPoints = new ArrayList();
				// Each series repeats the date-to-X conversion for its slots, so its layer stays
				// aligned with the base layer slot by slot.
				for ( int k = 0; k < count; k++ )
				{
					int date = int.Parse( categories[k].ToString() );
					date = AxisScaleHelper.StartOfBaseUnit( baseUnit, date, chart.IsDate1904() );
					int offsetUnits = AxisScaleHelper.CountBaseUnits( baseUnit, date, (int)categoryAxis.MinValue, chart.IsDate1904() );
					float offsetX = (float)( categoryWidth * offsetUnits );
					float x = chart.GetPlotBox().X + offsetX;
					if ( betweenCategories )
					{
						x += categoryWidth / 2f;
					}
					int pointIndex = k;
					// On a reversed axis pointIndex counts back from the category count, while X
					// stays at slot k's date.
					if ( categoryAxis.IsPlotOrderReversed )
					{
						pointIndex = count - 1 - k;
					}
					DataPoint2 dataPoint = dataPoints.GetPoint( pointIndex );
					layerDataPoints.Add( dataPoint );
					double value = 0.0;
					double stackedValue = 0.0;
					double totalValue = 0.0;
					if ( dataPoint != null )
					{
						lastPoints[j] = dataPoint;
						value = Math.Abs( dataPoint.YValue );
						stackedValue = value;
						// Earlier series add their absolute values at the same data index, as in
						// the category version.
						for ( int l = 0; l < j; l++ )
						{
							DataPoint2 lowerPoint = ( (ChartSeries)seriesList[l] ).GetPoints().GetPoint( pointIndex );
							if ( lowerPoint != null )
							{
								stackedValue += Math.Abs( lowerPoint.YValue );
							}
						}
					}
					for ( int m = 0; m < seriesList.Count; m++ )
					{
						DataPoint2 otherPoint = ( (ChartSeries)seriesList[m] ).GetPoints().GetPoint( pointIndex );
						// The flag is checked on the current series' point, not on each added
						// point; a missing current point counts as unflagged.
						if ( otherPoint != null && ( dataPoint == null || !dataPoint.IsBlank() ) )
						{
							totalValue += Math.Abs( otherPoint.YValue );
						}
					}
					float height;
					if ( !percent )
					{
						height = (float)stackedValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
					}
					else
					{
						// A zero total, which also arises whenever the current point is blank,
						// reuses the previous layer's pair.
						if ( totalValue == 0.0 )
						{
							layer.Add( previousLayer[k] );
							continue;
						}
						height = (float)stackedValue * 100f / (float)totalValue / (float)( valueAxis.MaxValue - valueAxis.MinValue ) * chart.GetPlotBox().Height;
					}
					if ( valueAxis.IsPlotOrderReversed )
					{
						height = -height;
					}
					PointF[] topPoints = ChartSeriesGeometry.GetDepthPoints( chart, x, depth, zeroLine - height, graphics );
					layer.Add( topPoints );
					if ( dataPoint != null && !dataPoint.IsBlank() )
					{
						if ( !currentSeries.ShowsSeriesNameOnly() && previousLayer.Count > k )
						{
							PointF labelPoint = PointF.Empty;
							PointF[] lowerPoints = (PointF[])previousLayer[k];
							if ( rotation >= 90 && rotation < 270 )
							{
								labelPoint.X = topPoints[1].X;
								labelPoint.Y = ( lowerPoints[1].Y + topPoints[1].Y ) / 2f;
							}
							else
							{
								labelPoint.X = topPoints[0].X;
								labelPoint.Y = ( lowerPoints[0].Y + topPoints[0].Y ) / 2f;
							}
							labels.Add( new object[]
							{
								seriesIndex,
								pointIndex,
								labelPoint
							} );
						}
						// The series-wide label at the last slot averages the four corners around
						// the middle of the category list, as in Draw3DStackedColumns.
						if ( k == count - 1 )
						{
							PointF[] leftUpper = (PointF[])layer[count / 2 - 1];
							PointF[] rightUpper = (PointF[])layer[count / 2];
							PointF[] leftLower = (PointF[])previousLayer[count / 2 - 1];
							PointF[] rightLower = (PointF[])previousLayer[count / 2];
							if ( count % 2 != 0 )
							{
								rightUpper = (PointF[])layer[count / 2 + 1];
								rightLower = (PointF[])previousLayer[count / 2 + 1];
							}
							PointF centerLabel = PointF.Empty;
							if ( rotation >= 90 && rotation < 270 )
							{
								centerLabel.X = ( leftUpper[1].X + leftLower[1].X + rightUpper[1].X + rightLower[1].X ) / 4f;
								centerLabel.Y = ( leftUpper[1].Y + leftLower[1].Y + rightUpper[1].Y + rightLower[1].Y ) / 4f;
							}
							else
							{
								centerLabel.X = ( leftUpper[0].X + leftLower[0].X + rightUpper[0].X + rightLower[0].X ) / 4f;
								centerLabel.Y = ( leftUpper[0].Y + leftLower[0].Y + rightUpper[0].Y + rightLower[0].Y ) / 4f;
							}
							labels.Add( new object[]
							{
								seriesIndex,
								0,
								centerLabel
							} );
						}
					}
				}
				previousLayer = layer;
				seriesDataPoints[j] = layerDataPoints;
				layers.Add( layer );
			}
			ChartSeriesGeometry.Draw3DStackedAreas( graphics, chart, seriesList, lastPoints, layers, seriesDataPoints );
			StackedChartRenderer.PositionDataLabels( graphics, chart, labels );
		}

		/// <summary>
		/// Paints one series' ribbon from faces, which holds for each category a bottom pair then a
		/// top pair, each a near and a far point. Every non-null data point first gets its pairs as
		/// outline and baseline points; then, given at least two categories and a non-null
		/// lastPoint, each adjacent pair of categories becomes one or two segments, and the near or
		/// far surface is drawn after them.
		/// </summary>
		private static void Draw3DSeriesRibbon( IGraphicsContext graphics, Chart2 chart, ChartSeries series, DataPoint2 lastPoint, IList faces, ArrayList dataPoints )
		{
			for ( int i = 0; i < dataPoints.Count; i++ )
			{
				DataPoint2 dataPoint = (DataPoint2)dataPoints[i];
				if ( dataPoint != null )
				{
					// Index 2i is the bottom pair and 2i + 1 the top pair for the category at
					// position i in dataPoints, the order the 3D builders append them in.
					PointF[] top = (PointF[])faces[i * 2 + 1];
					PointF[] bottom = (PointF[])faces[i * 2];
					for ( int j = 0; j < top.Length; j++ )
					{
						// Top pairs become outline points and bottom pairs baseline points, two of
						// each per category.
						dataPoint.OutlinePoints.Add( top[j] );
						dataPoint.BaselinePoints.Add( bottom[j] );
					}
				}
			}
			// Four faces make two categories, the minimum for one segment, and lastPoint supplies
			// the format every segment is drawn with.
			if ( faces.Count < 4 || lastPoint == null )
			{
				return;
			}
			int count = faces.Count / 2;
			PointF[] baseNear = new PointF[count];
			PointF[] baseFar = new PointF[count];
			PointF[] valueNear = new PointF[count];
			PointF[] valueFar = new PointF[count];
			// The pairs are split into four edges: base near, base far, value near and value far.
			for ( int k = 0; k < faces.Count; k += 2 )
			{
				PointF[] bottom = (PointF[])faces[k];
				PointF[] top = (PointF[])faces[k + 1];
				baseNear[k / 2] = bottom[0];
				baseFar[k / 2] = bottom[1];
				valueNear[k / 2] = top[0];
				valueFar[k / 2] = top[1];
			}
			for ( int l = 1; l < count; l++ )
			{
				PointF[] corners = new PointF[8];
				PointF nearCross;
				// When the value edge crosses the base edge between two categories on both the
				// near and the far side, the interval is cut at the crossings and each half is
				// drawn on its own, so DrawRibbonSegment decides the layering per half.
				if ( ChartSeriesGeometry.TryGetCrossPoint( baseNear[l - 1], baseNear[l], valueNear[l - 1], valueNear[l], out nearCross ) )
				{
					PointF farCross;
					if ( ChartSeriesGeometry.TryGetCrossPoint( baseFar[l - 1], baseFar[l], valueFar[l - 1], valueFar[l], out farCross ) )
					{
						// Corner layout for DrawRibbonSegment: 0 to 3 are base near start, base
						// near end, base far end, base far start, and 4 to 7 the same for the
						// value edges; in this first half the crossings are the end.
						corners[0] = baseNear[l - 1];
						corners[1] = nearCross;
						corners[2] = farCross;
						corners[3] = baseFar[l - 1];
						corners[4] = valueNear[l - 1];
						corners[5] = nearCross;
						corners[6] = farCross;
						corners[7] = valueFar[l - 1];
						// Both halves use lastPoint's fill and line, as every segment does.
						ChartSeriesGeometry.DrawRibbonSegment( graphics, chart, lastPoint, corners );
						// The second half starts at the crossings and ends at category l.
						corners[0] = nearCross;
						corners[1] = baseNear[l];
						corners[2] = baseFar[l];
						corners[3] = farCross;
						corners[4] = nearCross;
						corners[5] = valueNear[l];
						corners[6] = valueFar[l];
						corners[7] = farCross;
						ChartSeriesGeometry.DrawRibbonSegment( graphics, chart, lastPoint, corners );
					}
				}
				else
				{
					// Without a crossing the whole interval is one segment in the same corner
					// layout.
					corners[0] = baseNear[l - 1];
					corners[1] = baseNear[l];
					corners[2] = baseFar[l];
					corners[3] = baseFar[l - 1];
					corners[4] = valueNear[l - 1];
					corners[5] = valueNear[l];
					corners[6] = valueFar[l];
					corners[7] = valueFar[l - 1];
					ChartSeriesGeometry.DrawRibbonSegment( graphics, chart, lastPoint, corners );
				}
			}
			ChartSeriesGeometry.DrawRibbonSurface( graphics, chart, lastPoint, baseNear, baseFar, valueNear, valueFar );
		}

		/// <summary>
		/// Intersects the line through point1 and point2 with the line through point3 and point4,
		/// returning true only when the crossing's X lies strictly inside both segments' X ranges
		/// with both segments running the same way along X. Vertical or parallel lines give false.
		/// Segments (0, 0)-(10, 10) and (0, 10)-(10, 0) have slopes 1 and -1 and intercepts 0 and
		/// 10, so X = 10 / 2 = 5, Y = 5, and the result is true.
		/// </summary>
		private static bool TryGetCrossPoint( PointF point1, PointF point2, PointF point3, PointF point4, out PointF crossPoint )
		{
			crossPoint = new PointF( 0f, 0f );
			if ( point1.X != point2.X && point3.X != point4.X )
			{
				// Each line is put in the form y = slope * x + intercept.
				float slope1 = ( point1.Y - point2.Y ) / ( point1.X - point2.X );
				float intercept1 = point1.Y - slope1 * point1.X;
				float slope2 = ( point3.Y - point4.Y ) / ( point3.X - point4.X );
				float intercept2 = point3.Y - slope2 * point3.X;
				if ( slope1 == slope2 )
				{
					return false;
				}
				crossPoint.X = ( intercept2 - intercept1 ) / ( slope1 - slope2 );
				crossPoint.Y = slope1 * crossPoint.X + intercept1;
				// Strict comparisons reject a crossing exactly at an endpoint, so values touching
				// the base at a category do not split the segment; on false, crossPoint holds (0,
				// 0) or the out-of-range intersection.
				if ( ( point1.X < crossPoint.X && point2.X > crossPoint.X && point3.X < crossPoint.X && point4.X > crossPoint.X ) || ( point1.X > crossPoint.X && point2.X < crossPoint.X && point3.X > crossPoint.X && point4.X < crossPoint.X ) )
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Fills and outlines the base quad (corners 0 to 3) and the value quad (4 to 7) of one
		/// ribbon segment, then the face joining corners 1, 2, 6 and 5, all styled by the given
		/// data point. The quad painted second covers the first, and which one goes second depends
		/// on the chart's elevation and on which quad is lower on screen.
		/// </summary>
		private static void DrawRibbonSegment( IGraphicsContext graphics, Chart2 chart, DataPoint2 dataPoint, PointF[] corners )
		{
			// The pen is disposed when its using block ends; each brush is disposed right after
			// its fill.
			ChartFillFormat fill = dataPoint.GetFill();
			using ( Pen pen = PenFactory.CreatePen( dataPoint.GetLine() ) )
			{
				// Screen Y grows downward, so a larger sum of corner Y values means the base quad
				// sits lower: base Ys summing to 1200 against value Ys summing to 800 set
				// baseBelow.
				bool baseBelow = corners[0].Y + corners[1].Y + corners[2].Y + corners[3].Y > corners[4].Y + corners[5].Y + corners[6].Y + corners[7].Y;
				// Above zero elevation a lower base quad is painted first and the value quad over
				// it, otherwise the reverse; at zero elevation or below, the choice flips.
				if ( chart.Elevation > 0 )
				{
					if ( baseBelow )
					{
						GraphicsPath basePath = new GraphicsPath();
						basePath.AddPolygon( new PointF[] { corners[0], corners[1], corners[2], corners[3] } );
						using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( basePath ), 0.6666667f ) )
						{
							graphics.FillPath( brush, basePath );
						}
						graphics.DrawPath( pen, basePath );
						GraphicsPath valuePath = new GraphicsPath();
						valuePath.AddPolygon( new PointF[] { corners[4], corners[5], corners[6], corners[7] } );
						using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( valuePath ), 0.6666667f ) )
						{
							graphics.FillPath( brush, valuePath );
						}
						graphics.DrawPath( pen, valuePath );
					}
					else
					{
						GraphicsPath valuePath = new GraphicsPath();
						valuePath.AddPolygon( new PointF[] { corners[4], corners[5], corners[6], corners[7] } );
						using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( valuePath ), 0.6666667f ) )
						{
							graphics.FillPath( brush, valuePath );
						}
						graphics.DrawPath( pen, valuePath );
						GraphicsPath basePath = new GraphicsPath();
						basePath.AddPolygon( new PointF[] { corners[0], corners[1], corners[2], corners[3] } );
						using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( basePath ), 0.6666667f ) )
						{
							graphics.FillPath( brush, basePath );
						}
						graphics.DrawPath( pen, basePath );
					}
				}
				else if ( !baseBelow )
				{
					GraphicsPath basePath = new GraphicsPath();
					basePath.AddPolygon( new PointF[] { corners[0], corners[1], corners[2], corners[3] } );
					using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( basePath ), 0.6666667f ) )
					{
						graphics.FillPath( brush, basePath );
					}
					graphics.DrawPath( pen, basePath );
					GraphicsPath valuePath = new GraphicsPath();
					valuePath.AddPolygon( new PointF[] { corners[4], corners[5], corners[6], corners[7] } );
					using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( valuePath ), 0.6666667f ) )
					{
						graphics.FillPath( brush, valuePath );
					}
					graphics.DrawPath( pen, valuePath );
				}
				else
				{
					GraphicsPath valuePath = new GraphicsPath();
					valuePath.AddPolygon( new PointF[] { corners[4], corners[5], corners[6], corners[7] } );
					using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( valuePath ), 0.6666667f ) )
					{
						graphics.FillPath( brush, valuePath );
					}
					graphics.DrawPath( pen, valuePath );
					GraphicsPath basePath = new GraphicsPath();
					basePath.AddPolygon( new PointF[] { corners[0], corners[1], corners[2], corners[3] } );
					using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( basePath ), 0.6666667f ) )
					{
						graphics.FillPath( brush, basePath );
					}
					graphics.DrawPath( pen, basePath );
				}
				int rotation = chart.Rotation;
				if ( rotation <= 90 || rotation == 360 || ( rotation > 90 && rotation < 360 ) )
				{
					// The face at the segment's end joins the base and value edges at corners 1,
					// 2, 6 and 5 and is shaded with a factor of 0.5 instead of the 0.6666667 used
					// for the quads.
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon( new PointF[] { corners[1], corners[2], corners[6], corners[5] } );
					using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( sidePath ), 0.5f ) )
					{
						graphics.FillPath( brush, sidePath );
					}
					graphics.DrawPath( pen, sidePath );
				}
			}
		}

		/// <summary>
		/// Draws the ribbon's flat face as one polygon: near points for rotations up to 90, at 360,
		/// or between 270 and 360, and far points above 90 up to 270. The polygon runs along the
		/// base edge and back along the value edge, so three categories give b0, b1, b2, v2, v1,
		/// v0.
		/// </summary>
		private static void DrawRibbonSurface( IGraphicsContext graphics, Chart2 chart, DataPoint2 dataPoint, PointF[] baseNear, PointF[] baseFar, PointF[] valueNear, PointF[] valueFar )
		{
			ChartFillFormat fill = dataPoint.GetFill();
			using ( Pen pen = PenFactory.CreatePen( dataPoint.GetLine() ) )
			{
				int rotation = chart.Rotation;
				if ( rotation <= 90 || rotation == 360 || ( rotation > 270 && rotation < 360 ) )
				{
					PointF[] surface = new PointF[baseNear.Length * 2];
					for ( int i = 0; i < baseNear.Length; i++ )
					{
						surface[i] = baseNear[i];
						surface[surface.Length - 1 - i] = valueNear[i];
					}
					GraphicsPath surfacePath = new GraphicsPath();
					surfacePath.AddPolygon( surface );
					using ( Brush brush = BrushFactory.CreateBrush( fill, GraphicsPathHelper.GetBounds( surfacePath ) ) )
					{
						graphics.FillPath( brush, surfacePath );
					}
					graphics.DrawPath( pen, surfacePath );
				}
				else if ( rotation > 90 && rotation <= 270 )
				{
					PointF[] surface = new PointF[baseFar.Length * 2];
					for ( int j = 0; j < baseFar.Length; j++ )
					{
						surface[j] = baseFar[j];
						surface[surface.Length - 1 - j] = valueFar[j];
					}
					GraphicsPath surfacePath = new GraphicsPath();
					surfacePath.AddPolygon( surface );
					using ( Brush brush = BrushFactory.CreateBrush( fill, GraphicsPathHelper.GetBounds( surfacePath ) ) )
					{
						graphics.FillPath( brush, surfacePath );
					}
					graphics.DrawPath( pen, surfacePath );
				}
			}
		}

		/// <summary>
		/// Returns a near and a far point for a category at X and height y through
		/// StackedChartRenderer.GetRotatedPoint. The distance passed is twice the X distance from
		/// the plot box centre, with the last argument 0 and 3 for points at or left of the centre
		/// and 1 and 2 to the right: X 150 with a centre at 200 gives distance 100 and arguments 0
		/// and 3.
		/// </summary>
		private static PointF[] GetDepthPoints( Chart2 chart, float x, float depth, float y, IGraphicsContext graphics )
		{
			PointF[] points = new PointF[2];
			float center = chart.GetPlotBox().GetCenterX();
			if ( x <= center )
			{
				float distance = 2f * ( center - x );
				points[0] = StackedChartRenderer.GetRotatedPoint( chart, y, distance, depth, 0 );
				points[1] = StackedChartRenderer.GetRotatedPoint( chart, y, distance, depth, 3 );
			}
			else
			{
				float distance = 2f * ( x - center );
				points[0] = StackedChartRenderer.GetRotatedPoint( chart, y, distance, depth, 1 );
				points[1] = StackedChartRenderer.GetRotatedPoint( chart, y, distance, depth, 2 );
			}
			return points;
		}

		/// <summary>
		/// Paints the stacked 3D layers built by Draw3DStackedColumns: first the outline and
		/// baseline points for each non-null data point, then the top series' upper face, the end
		/// face of each series and each series' surface between its layer and the one below. layers
		/// must hold the base layer followed by one layer per series, in the order of lastPoints
		/// and seriesDataPoints.
		/// </summary>
		private static void Draw3DStackedAreas( IGraphicsContext graphics, Chart2 chart, IList seriesList, DataPoint2[] lastPoints, IList layers, ArrayList[] seriesDataPoints )
		{
			for ( int i = 0; i < seriesDataPoints.Length; i++ )
			{
				ArrayList layerDataPoints = seriesDataPoints[i];
				IList seriesLayer = (IList)layers[i + 1];
				IList floorLayer = (IList)layers[0];
				for ( int j = 0; j < layerDataPoints.Count; j++ )
				{
					DataPoint2 dataPoint = (DataPoint2)layerDataPoints[j];
					if ( dataPoint == null )
					{
						continue;
					}
					PointF[] top = (PointF[])seriesLayer[j];
					// Baseline points come from the floor layer for every series, not from the
					// layer just below it.
					PointF[] bottom = (PointF[])floorLayer[j];
					for ( int k = 0; k < top.Length; k++ )
					{
						dataPoint.OutlinePoints.Add( top[k] );
						dataPoint.BaselinePoints.Add( bottom[k] );
					}
				}
			}
			// With only the base layer there is nothing to paint.
			if ( layers.Count < 2 )
			{
				return;
			}
			IList baseLayer = (IList)layers[0];
			if ( layers.Count >= 2 )
			{
				IList topLayer = (IList)layers[layers.Count - 1];
				// For each interval between adjacent categories, and only at elevation 0 or above,
				// the top series' upper face may be drawn, styled by that series' last point.
				for ( int l = 1; l < baseLayer.Count; l++ )
				{
					if ( chart.Elevation >= 0 )
					{
						int lastLayerIndex = layers.Count - 1;
						// Layer m belongs to series m - 1, so lastLayerIndex - 1 is the top
						// series' index in lastPoints.
						DataPoint2 topPoint = lastPoints[lastLayerIndex - 1];
						ChartFillFormat fill = topPoint.GetFill();
						using ( Pen pen = PenFactory.CreatePen( topPoint.GetLine() ) )
						{
							PointF[] crossPoints;
							// Crossings are computed for every interval but used only on a
							// reversed value axis.
							bool crosses = ChartSeriesGeometry.TryGetCrossPoints( topLayer, baseLayer, l, out crossPoints );
							if ( !chart.GetValueAxis().IsPlotOrderReversed )
							{
								// On a normal value axis the face joins the top layer's pairs at
								// slots l - 1 and l when its near points are above the base
								// layer's at both slots (smaller Y); IsBelow also answers true
								// when the top layer is short, but the Count check then skips
								// drawing.
								if ( ChartSeriesGeometry.IsBelow( topLayer, baseLayer, l ) )
								{
									IList lastLayer = (IList)layers[lastLayerIndex];
									if ( lastLayer.Count > l )
									{
										PointF[] face = new PointF[4];
										PointF[] upperPoints = (PointF[])lastLayer[l - 1];
										face[0] = upperPoints[0];
										face[1] = upperPoints[1];
										upperPoints = (PointF[])lastLayer[l];
										face[2] = upperPoints[1];
										face[3] = upperPoints[0];
										GraphicsPath facePath = new GraphicsPath();
										facePath.AddPolygon( face );
										using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( facePath ), 0.6666667f ) )
										{
											graphics.FillPath( brush, facePath );
										}
										graphics.DrawPath( pen, facePath );
									}
								}
							}
							else if ( crosses )
							{
								// On a reversed value axis the face is drawn only where the top
								// layer crosses the base layer inside the interval: each half runs
								// from the crossing to slot l - 1 or l, using the base pair when
								// the near crossing is at or below the top layer there (equal or
								// larger Y) and the top pair otherwise.
								IList lastLayer = (IList)layers[lastLayerIndex];
								PointF[] face = new PointF[4];
								PointF[] upperPoints = (PointF[])lastLayer[l - 1];
								if ( crossPoints[0].Y >= upperPoints[0].Y )
								{
									PointF[] basePoints = (PointF[])baseLayer[l - 1];
									face[0] = basePoints[0];
									face[1] = basePoints[1];
									face[2] = crossPoints[1];
									face[3] = crossPoints[0];
									GraphicsPath facePath = new GraphicsPath();
									facePath.AddPolygon( face );
									using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( facePath ), 0.6666667f ) )
									{
										graphics.FillPath( brush, facePath );
									}
									graphics.DrawPath( pen, facePath );
								}
								else
								{
									face[0] = upperPoints[0];
									face[1] = upperPoints[1];
									face[2] = crossPoints[1];
									face[3] = crossPoints[0];
									GraphicsPath facePath = new GraphicsPath();
									facePath.AddPolygon( face );
									using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( facePath ), 0.6666667f ) )
									{
										graphics.FillPath( brush, facePath );
									}
									graphics.DrawPath( pen, facePath );
								}
								// The second half repeats the test against the pairs at slot l
								// with the same crossings.
								upperPoints = (PointF[])lastLayer[l];
								if ( crossPoints[0].Y >= upperPoints[0].Y )
								{
									PointF[] basePoints = (PointF[])baseLayer[l];
									face[0] = basePoints[0];
									face[1] = basePoints[1];
									face[2] = crossPoints[1];
									face[3] = crossPoints[0];
									GraphicsPath facePath = new GraphicsPath();
									facePath.AddPolygon( face );
									using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( facePath ), 0.6666667f ) )
									{
										graphics.FillPath( brush, facePath );
									}
									graphics.DrawPath( pen, facePath );
								}
								else
								{
									face[0] = upperPoints[0];
									face[1] = upperPoints[1];
									face[2] = crossPoints[1];
									face[3] = crossPoints[0];
									GraphicsPath facePath = new GraphicsPath();
									facePath.AddPolygon( face );
									using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( facePath ), 0.6666667f ) )
									{
										graphics.FillPath( brush, facePath );
									}
									graphics.DrawPath( pen, facePath );
								}
							}
						}
					}
				}
				// End faces: every series gets one joining the lower and upper layers' pairs at
				// one end of the band, styled by that series' last point.
				for ( int m = 1; m < layers.Count; m++ )
				{
					DataPoint2 seriesPoint = lastPoints[m - 1];
					ChartFillFormat fill = seriesPoint.GetFill();
					using ( Pen pen = PenFactory.CreatePen( seriesPoint.GetLine() ) )
					{
						IList lowerLayer = (IList)layers[m - 1];
						IList upperLayer = (IList)layers[m];
						PointF[] lowerEnd;
						PointF[] upperEnd;
						// Rotations of 180 or less close the band at the last slot, others at the
						// first.
						if ( chart.Rotation <= 180 )
						{
							lowerEnd = (PointF[])lowerLayer[lowerLayer.Count - 1];
							upperEnd = (PointF[])upperLayer[upperLayer.Count - 1];
						}
						else
						{
							lowerEnd = (PointF[])lowerLayer[0];
							upperEnd = (PointF[])upperLayer[0];
						}
						GraphicsPath sidePath = new GraphicsPath();
						sidePath.AddPolygon( new PointF[] { lowerEnd[0], lowerEnd[1], upperEnd[1], upperEnd[0] } );
						using ( Brush brush = BrushFactory.CreateShadedBrush( fill, GraphicsPathHelper.GetBounds( sidePath ), 0.5f ) )
						{
							graphics.FillPath( brush, sidePath );
						}
						graphics.DrawPath( pen, sidePath );
					}
				}
				// Surfaces: each series' band between its lower and upper layer, using far points
				// for rotations above 90 up to 270 and near points otherwise, painted in series
				// order so higher series cover lower ones where they overlap.
				for ( int n = 1; n < layers.Count; n++ )
				{
					DataPoint2 seriesPoint = lastPoints[n - 1];
					ChartFillFormat fill = seriesPoint.GetFill();
					using ( Pen pen = PenFactory.CreatePen( seriesPoint.GetLine() ) )
					{
						IList lowerLayer = (IList)layers[n - 1];
						IList upperLayer = (IList)layers[n];
						// The polygon holds two entries per upper-layer pair, lower points forward
						// and upper points backward, so three slots give l0, l1, l2, u2, u1, u0.
						int capacity = upperLayer.Count * 2;
						PointF[] surface = new PointF[capacity];
						int rotation = chart.Rotation;
						for ( int k = 0; k < lowerLayer.Count; k++ )
						{
							if ( upperLayer.Count > k )
							{
								PointF[] lowerPoints = (PointF[])lowerLayer[k];
								PointF[] upperPoints = (PointF[])upperLayer[k];
								if ( rotation > 90 && rotation != 360 && ( rotation <= 270 || rotation >= 360 ) )
								{
									surface[k] = lowerPoints[1];
									surface[capacity - k - 1] = upperPoints[1];
								}
								else
								{
									surface[k] = lowerPoints[0];
									surface[capacity - k - 1] = upperPoints[0];
								}
							}
						}
						GraphicsPath surfacePath = new GraphicsPath();
						surfacePath.AddPolygon( surface );
						using ( Brush brush = BrushFactory.CreateBrush( fill, GraphicsPathHelper.GetBounds( surfacePath ) ) )
						{
							graphics.FillPath( brush, surfacePath );
						}
						graphics.DrawPath( pen, surfacePath );
					}
				}
			}
		}

		/// <summary>
		/// Answers true when the upper layer has no pair at index; otherwise it compares the near
		/// points (index 0) of both layers at index - 1 and index and answers true only when the
		/// upper layer has the smaller Y at both, sitting higher on screen. Upper Ys 50 and 60
		/// against lower Ys 100 and 100 give true.
		/// </summary>
		private static bool IsBelow( IList upperLayer, IList lowerLayer, int index )
		{
			if ( upperLayer.Count <= index )
			{
				return true;
			}
			PointF upperStart = ( (PointF[])upperLayer[index - 1] )[0];
			PointF upperEnd = ( (PointF[])upperLayer[index] )[0];
			PointF lowerStart = ( (PointF[])lowerLayer[index - 1] )[0];
			PointF lowerEnd = ( (PointF[])lowerLayer[index] )[0];
			return upperStart.Y < lowerStart.Y && upperEnd.Y < lowerEnd.Y;
		}

		/// <summary>
		/// Intersects the near edges (point 0 of each pair) and the far edges (point 1) of two
		/// layers between slots j - 1 and j, storing the near crossing in crossPoints[0] and the
		/// far one in crossPoints[1]. The result reflects the near crossing only, and the far entry
		/// holds whatever TryGetCrossPoint left there. A first layer without slot j yields false
		/// with both entries at the origin.
		/// </summary>
		private static bool TryGetCrossPoints( IList seriesLinePoint1, IList seriesLinePoint0, int j, out PointF[] crossPoints )
		{
			crossPoints = new PointF[2];
			if ( seriesLinePoint1.Count <= j )
			{
				return false;
			}
			// The first layer's near points at j - 1 and j form one segment and the second layer's
			// the other.
			PointF pointF = ( (PointF[])seriesLinePoint1[j - 1] )[0];
			PointF pointF2 = ( (PointF[])seriesLinePoint1[j] )[0];
			PointF pointF3 = ( (PointF[])seriesLinePoint0[j - 1] )[0];
			PointF pointF4 = ( (PointF[])seriesLinePoint0[j] )[0];
			PointF point;
			bool result = ChartSeriesGeometry.TryGetCrossPoint( pointF, pointF2, pointF3, pointF4, out point );
			pointF = ( (PointF[])seriesLinePoint1[j - 1] )[1];
			pointF2 = ( (PointF[])seriesLinePoint1[j] )[1];
			pointF3 = ( (PointF[])seriesLinePoint0[j - 1] )[1];
			pointF4 = ( (PointF[])seriesLinePoint0[j] )[1];
			PointF point2;
			ChartSeriesGeometry.TryGetCrossPoint( pointF, pointF2, pointF3, pointF4, out point2 );
			crossPoints[0] = point;
			crossPoints[1] = point2;
			return result;
		}
	}
}
