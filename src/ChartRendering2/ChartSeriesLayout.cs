/*
 * Turns chart series values into screen geometry for area charts and draws it with each series' or
 * point's format objects. The 2D entry points (plain, stacked and 100 percent stacked) choose an
 * axis pair, spread categories across the plot width and convert values to pixel heights.
 * DrawAreaSeries or DrawStackedAreaSeries then records geometry on data points, draws polygons and
 * returns label anchors. The 3D entry points build paired depth-edge points per category, and
 * DrawAreaRibbon or DrawStacked3DAreas assemble the faces. When the category axis type is const_2,
 * each entry point hands over to a variant that places categories by integer unit offsets from the
 * axis minimum.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ns44;

namespace ChartRendering2
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state beyond the objects passed
    /// in; the 2D calculators return label-anchor lists, while the 3D layouts send their labels
    /// straight to BarChartLayout.PositionDataLabels.
    /// </summary>
    internal struct ChartSeriesLayout
    {
		/// <summary>
		/// Lays out one unstacked 2D area series and returns its label anchors, each an object[4]
		/// of series index, point index, anchor point and category axis. X comes from the point
		/// index times the category width; Y is baseLine minus the value's offset from baseValue,
		/// scaled by the value range. Missing or flagged points are placed on baseLine and listed
		/// as skipped, so DrawAreaSeries breaks the filled area there.
		/// </summary>
		internal static System.Collections.ArrayList CalculateLinePoints(
			IGraphicsContext graphics, 
			ChartModel chart, 
			ChartSeries serie, 
			Rectangle plotArea, 
			float baseLine, 
			double baseValue, 
			int pointCount)
		{
			// An empty list is returned when there are fewer than two points, because one point
			// cannot form an area.
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			
			if (pointCount < 2)
				return labelPoints;

			// The series' axis group picks the axes: const_0 uses chart.method_1 and method_9, any
			// other group uses method_2 and method_10.
			AxisGroup CategryData = serie.method_20();
			ChartAxis Category;
			ChartAxis Data;
			if (CategryData == AxisGroup.const_0)
			{
				Category = chart.method_1();
				Data = chart.method_9();
			}
			else
			{
				Category = chart.method_2();
				Data = chart.method_10();
			}

			// Category axes of type const_2 are laid out by parsed unit values instead of by
			// index, so the work passes to CalculateDateLinePoints, which narrows baseValue to
			// float.
			if (Category.CategoryType == AxisCategoryType.const_2)
				return CalculateDateLinePoints(graphics, chart, serie, plotArea, baseLine, (float)baseValue);

			// On a logarithmic value axis the maximum, minimum and baseValue all go through
			// Data.method_9, so the height formula below works in the same transformed space as
			// the range.
			double YMaxValue = Data.IsLogarithmic ? Data.method_9(Data.MaxValue) : Data.MaxValue;
			double YMinValue = Data.IsLogarithmic ? Data.method_9(Data.MinValue) : Data.MinValue;
			baseValue = Data.IsLogarithmic ? Data.method_9(baseValue) : baseValue;

			bool hasDropLines = serie.HasDropLines;
			BorderFormat dropLines = serie.method_12();
			float divisions = 0f;
			int categoryCount = pointCount;
			// When Category.bool_12 is set, the axis maximum replaces pointCount as the category
			// count, which widens or narrows every category while the loop still visits only
			// pointCount points.
			if (Category.bool_12)
				categoryCount = (int)Category.MaxValue;
			// With points on the tick marks, n categories span n - 1 gaps: 5 categories on a 400
			// px plot give 4 divisions of 100 px, with the first point at the left edge and the
			// last at the right edge. A single category gets one division instead of dividing by
			// zero, and bool_17 adds half a division of slack.
			if (!Category.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				divisions = (float)(categoryCount - 1);
				if (divisions == 0f)
				{
					divisions = 1f;
				}
				if (Category.bool_17)
				{
					divisions += 0.5f;
				}
			}
			else
			{
				// With points between tick marks each category owns a full slot: 5 categories on
				// 400 px give 80 px, and the half-slot shift below centres point 2 at 2 * 80 + 40
				// = 200 px.
				divisions = (float)categoryCount;
			}
			double categoryWidth = (double)plotArea.Width / (double)divisions;
			System.Collections.ArrayList linePoints = new System.Collections.ArrayList();
			// Holds the indexes of missing or flagged points; DrawAreaSeries uses it to split the
			// area into separate runs and to leave out their labels and drop lines.
			System.Collections.ArrayList skippedIndexes = new System.Collections.ArrayList();
			
            DataPointCollection points = serie.method_9();
			DataPoint point;
			PointF pointF;

            for (int i = 0; i < pointCount; i++)
			{
				point = points.method_1(i);
				// The product is computed in float before being widened, so it carries float
				// precision.
				double x = (float)categoryWidth * (float)i;
				if (Category.AxisBetweenCategories || chart.IsDataTableShown)
				{
					x += (float)(categoryWidth / 2.0);
				}
				
				// A reversed category axis mirrors the offset from the right edge of the plot, so
				// index 0 lands at the right.
				if (Category.IsPlotOrderReversed)
					x = (double)plotArea.X + (double)plotArea.Width - x;
				else
					x = (double)plotArea.X + x;

				// A point counts only when it exists and imethod_0 returns false; anything else
				// becomes a baseline placeholder in the else branch.
				if (point != null && point.imethod_0() == false)
				{
					double y = baseLine;
					double currentData = point.YValue;
					// Height is the value's offset from baseValue as a share of the axis span
					// times the plot height: value 30, base 0, span 0..60 and 300 px give 150 px.
					// Values below baseValue give a negative height and land on the other side of
					// baseLine.
					double height = (currentData - baseValue) / (YMaxValue - YMinValue) * (double)plotArea.Height;
					if (!Data.IsPlotOrderReversed)
					{
						y -= height;
					}
					else
					{
						y += height;
					}
					pointF = new PointF((float)x, (float)y);
					linePoints.Add(pointF);

                    // The error bar from serie.method_3 receives the pixel point and two pixel
                    // extents; series without one skip this block.
                    ErrorBar chartDropBar = serie.method_3();
					double minusValue = 0.0;
                    double plusValue = 0.0;
                    float uplimit = 0f;
                    float downlimit = 0f;
					if (chartDropBar != null)
					{
						// Error bar extents by type: per-point custom values with missing entries
						// taken as 0; a fixed amount both ways; or a percent of the value both
						// ways.
						switch (chartDropBar.Type)
						{
							case ErrorBarType2.const_0:
								minusValue = ((chartDropBar.MinusValue.Count <= i) ? 0.0 : chartDropBar.method_2(chartDropBar.MinusValue[i]));
								plusValue = ((chartDropBar.PlusValue.Count <= i) ? 0.0 : chartDropBar.method_2(chartDropBar.PlusValue[i]));
								break;
							case ErrorBarType2.const_1:
								minusValue = chartDropBar.Amount;
								plusValue = minusValue;
								break;
							case ErrorBarType2.const_2:
								// Percent bars scale with the point's own value: Amount 10 on a
								// value of 40 gives 4 in both directions.
								minusValue = chartDropBar.Amount * currentData / 100.0;
								plusValue = minusValue;
								break;
						}
                        // Extents are turned into pixels with the same span-to-height ratio as the
                        // points: 5 units on a span of 50 and 200 px give 20 px. The minus extent
                        // is passed as the second argument and the plus extent as the third.
                        uplimit = (float)minusValue / (float)(YMaxValue - YMinValue) * (float)plotArea.Height;
                        downlimit = (float)plusValue / (float)(YMaxValue - YMinValue) * (float)plotArea.Height;
						chartDropBar.method_0(pointF, uplimit, downlimit);
					}
				}
				else
				{
					// The placeholder keeps one list entry per index, so list positions keep
					// matching data-point indexes in DrawAreaSeries.
					linePoints.Add(new PointF((float)x, baseLine));
					skippedIndexes.Add(i);
				}
			}
			// Drawing fills labelPoints as a side effect, so the same list that is returned here
			// is passed in to be filled.
			DrawAreaSeries(graphics, serie, linePoints, skippedIndexes, baseLine, hasDropLines, dropLines, labelPoints, Category, plotArea);
			return labelPoints;
		}

		/// <summary>
		/// Date-axis counterpart of CalculateLinePoints. Categories come from
		/// SeriesValueHelper.smethod_79 for the chosen axis group, each is parsed as an integer
		/// unit, converted by smethod_33, and placed at its unit offset from the axis minimum. The
		/// value range is used untransformed, with no logarithmic handling, and the height
		/// arithmetic is done in float.
		/// </summary>
		private static System.Collections.ArrayList CalculateDateLinePoints(
			IGraphicsContext graphics, 
			ChartModel chartGroup, 
			ChartSeries serie, 
			Rectangle plotArea, 
			float baseLine, 
			float baseValue)
		{
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			AxisGroup CategryData = serie.method_20();
			ChartAxis value;
			ChartAxis Data;
			System.Collections.ArrayList dataSource;
			if (CategryData == AxisGroup.const_0)
			{
				value = chartGroup.method_1();
				Data = chartGroup.method_9();
				// The category source is method_0 of the series collection for group const_0 and
				// method_2 otherwise, paired with the same axis choice as in CalculateLinePoints.
				dataSource = SeriesValueHelper.smethod_79(chartGroup.method_7().method_0(), chartGroup.vmethod_0());
			}
			else
			{
				value = chartGroup.method_2();
				Data = chartGroup.method_10();
				dataSource = SeriesValueHelper.smethod_79(chartGroup.method_7().method_2(), chartGroup.vmethod_0());
			}

			double minValue = Data.MinValue;
			double maxValue = Data.MaxValue;
			bool hasDropLines = serie.HasDropLines;
			BorderFormat dropLines = serie.method_12();
			// The number of parsed categories, not a caller-supplied count, drives the loop;
			// int.Parse throws if an entry's text is not an integer.
			int categoryCount = dataSource.Count;
			ScaleUnit baseUnit = value.BaseUnitScale;
			int minUnit = (int)value.MinValue;
			int maxUnit = (int)value.MaxValue;
			float divisions = 0f;
			if (!value.AxisBetweenCategories && !chartGroup.IsDataTableShown)
			{
				// The gap count is the unit distance from the axis minimum to the maximum as
				// measured by smethod_30; 0 becomes 1, bool_17 adds half a unit, and the
				// between-categories case adds one whole unit so the last category has its own
				// slot.
				divisions = (float)AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chartGroup.vmethod_0());
				if (divisions == 0f)
				{
					divisions = 1f;
				}
				if (value.bool_17)
				{
					divisions += 0.5f;
				}
			}
			else
			{
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chartGroup.vmethod_0()) + 1;
			}
			double unitWidth = (double)plotArea.Width / (double)divisions;
            System.Collections.ArrayList linePoints = new System.Collections.ArrayList();
			System.Collections.ArrayList skippedIndexes = new System.Collections.ArrayList();

			for (int i = 0; i < categoryCount; i++)
			{
				DataPoint point = serie.method_9().method_1(i);
				// Each category is first normalised by smethod_33 for the base unit, then measured
				// from minUnit, so categories with gaps between their dates land at proportional
				// distances rather than one slot apart.
				int unit = int.Parse(dataSource[i].ToString());
				unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chartGroup.vmethod_0());
				int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, minUnit, chartGroup.vmethod_0());
				float offsetX = (float)(unitWidth * (double)offset);
				
                if (value.AxisBetweenCategories || chartGroup.IsDataTableShown)
				{
					offsetX += (float)(unitWidth / 2.0);
				}

                float x = 0f;
                if (value.IsPlotOrderReversed)
                    x = (float)plotArea.X + (float)plotArea.Width - offsetX;
                else
                    x = (float)plotArea.X + offsetX;

                if (point != null && point.imethod_0() == false)
				{
					float y = baseLine;
					float currentData = (float)point.YValue;
					// The same height rule as CalculateLinePoints in float arithmetic, using the
					// raw Data minimum and maximum.
					float height = ((float)currentData - baseValue) / (float)(maxValue - minValue) * (float)plotArea.Height;
					if (!Data.IsPlotOrderReversed)
					{
						y -= height;
					}
					else
					{
						y += height;
					}
					PointF pointF = new PointF(x, y);
					// Valid points are kept ordered by X: each is inserted before the first stored
					// point with a larger X, or appended when none is larger. Placeholders for
					// missing points are appended at the end without this search.
					if (linePoints.Count == 0)
					{
						linePoints.Add(pointF);
					}
					else
					{
						int insertIndex = 0;
						for (; insertIndex < linePoints.Count; insertIndex++)
						{
							if (linePoints[insertIndex] != null && pointF.X < ((PointF)linePoints[insertIndex]).X)
							{
								break;
							}
						}
						if (insertIndex < linePoints.Count)
						{
							linePoints.Insert(insertIndex, pointF);
						}
						else
						{
							linePoints.Add(pointF);
						}
					}
					ErrorBar chartDropBar = serie.method_3();
					double minusValue = 0.0;
                    double plusValue = 0.0;

                    float uplimit = 0f;
                    float downlimit = 0f;
					if (chartDropBar != null)
					{
						switch (chartDropBar.Type)
						{
							case ErrorBarType2.const_0:
								minusValue = ((chartDropBar.MinusValue.Count <= i) ? 0.0 : chartDropBar.method_2(chartDropBar.MinusValue[i]));
								plusValue = ((chartDropBar.PlusValue.Count <= i) ? 0.0 : chartDropBar.method_2(chartDropBar.PlusValue[i]));
								break;
							case ErrorBarType2.const_1:
								minusValue = chartDropBar.Amount;
								plusValue = minusValue;
								break;
							case ErrorBarType2.const_2:
								minusValue = chartDropBar.Amount * currentData / 100.0;
								plusValue = minusValue;
								break;
						}
						// The error-bar extents use the raw axis span, matching the heights
						// computed above.
						uplimit = (float)minusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
						downlimit = (float)plusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
						chartDropBar.method_0(pointF, uplimit, downlimit);
					}
				}
				else
				{
					// A missing or flagged point becomes a baseline placeholder and its data index
					// goes into skippedIndexes.
					linePoints.Add(new PointF(x, baseLine));
					skippedIndexes.Add(i);
				}
			}
			DrawAreaSeries(graphics, serie, linePoints, skippedIndexes, baseLine, hasDropLines, dropLines, labelPoints, value, plotArea);
			return labelPoints;
		}

		/// <summary>
		/// Lays out one series of a stacked area chart together with the stacked series just below
		/// it, then draws through DrawStackedAreaSeries and returns label anchors. Each point's
		/// height is its own value plus the values of every lower series at the same category,
		/// measured from a zero line derived from the value axis range. Missing points sit on
		/// baseLine and are not stacked.
		/// </summary>
		internal static System.Collections.ArrayList CalculateStackedAreaPoints(
			IGraphicsContext graphics, 
			ChartModel chart, 
			ChartSeries serie, 
			Rectangle plotArea, 
			float baseLine, 
			int pointCount)
		{
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
            
            if (pointCount < 2)
                return labelPoints;
            
            AxisGroup CategoryData = serie.method_20();
			// The stack is resolved among series of the AreaStacked type on the same axis group,
			// so other chart types in the collection play no part.
			ChartTypeChart chartType = ChartTypeChart.AreaStacked;

			ChartAxis Category;
			ChartAxis Data;
			if (CategoryData == AxisGroup.const_0)
			{
				Category = chart.method_1();
				Data = chart.method_9();
			}
			else
			{
				Category = chart.method_2();
				Data = chart.method_10();
			}

			if (Category.CategoryType == AxisCategoryType.const_2)
				return CalculateDateStackedAreaPoints(graphics, chart, serie, plotArea, baseLine, CategoryData);
            
			// zeroLine is the pixel row of value 0: with plotArea.Y 10, height 200 and a range of
			// -100..100 it is 10 + 100 / 200 * 200 = 110. A reversed value axis measures the same
			// distance up from the bottom edge.
			float zeroLine = 0f;
			if (!Data.IsPlotOrderReversed)
			{
				zeroLine = (float)plotArea.Y + (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroLine = (float)plotArea.Bottom - (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			
			SeriesCollection chartSerieCollection = chart.method_7();
			bool hasDropLines = serie.HasDropLines;
			BorderFormat dropLines = serie.method_12();
			float divisions = 0f;
			int categoryCount = pointCount;
			if (Category.bool_12)
				categoryCount = (int)Category.MaxValue;
			if (!Category.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				divisions = (float)(categoryCount - 1);
				if (divisions == 0f)
				{
					divisions = 1f;
				}
				if (Category.bool_17)
				{
					divisions += 0.5f;
				}
			}
			else
			{
				divisions = (float)categoryCount;
			}
			double categoryWidth = (double)plotArea.Width / (double)divisions;
			System.Collections.ArrayList stackedPoints = new System.Collections.ArrayList();
			// stackedSeries is the ordered stack, and seriesPosition is this series' place in it;
			// every series below that position adds to its heights.
			System.Collections.IList stackedSeries = chartSerieCollection.method_19(CategoryData, chartType);
			System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
			int seriesPosition = chartSerieCollection.method_21(serie, CategoryData, chartType);
			ChartSeries previousSeries;
			if (seriesPosition > 0)
			{
				previousSeries = chartSerieCollection.method_20(seriesPosition - 1, CategoryData, chartType);
			}
			else
			{
				previousSeries = null;
			}
			// At most two series are laid out: the one directly below (when the series is not at
			// the bottom of the stack) and the series itself. The lower one supplies the bottom
			// edge of this series' band.
			if (previousSeries != null)
			{
				drawnSeries.Add(previousSeries);
			}
			drawnSeries.Add(serie);
			for (int i = 0; i < drawnSeries.Count; i++)
			{
				ChartSeries chartSerie2 = (ChartSeries)drawnSeries[i];
				// Each series' own stack position is looked up, so the lower series is stacked
				// only on the series below it and forms a true boundary.
				int stackPosition = chartSerieCollection.method_21(chartSerie2, CategoryData, chartType);
				int index = chartSerie2.Index;
				System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
				DataPointCollection points = chartSerieCollection.method_9(index).method_9();
				for (int j = 0; j < pointCount; j++)
				{
					DataPoint point = points.method_1(j);
					double x = (float)categoryWidth * (float)j;
					if (Category.AxisBetweenCategories || chart.IsDataTableShown)
					{
						x += (float)(categoryWidth / 2.0);
					}
					
					if (Category.IsPlotOrderReversed)
						x = (double)plotArea.X + (double)plotArea.Width - x;
					else
						x = (double)plotArea.X + x;
					// A missing point is placed at baseLine and never stacked, which pulls that
					// category's edge down to baseLine.
					if (point == null)
					{
						seriesPoints.Add(new PointF((float)x, baseLine));
						continue;
					}

					double currentData = point.YValue;
					double stackedValue = currentData;
					
					// Only series strictly below in the stack are added, and missing points among
					// them count as zero: values 20 and 30 below a value of 10 give a stacked
					// total of 60.
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint point2 = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
						if (point2 != null)
						{
							double yValue = point2.YValue;
							stackedValue += yValue;
						}
					}
					// The magnitude is scaled by the value span, then placed above zeroLine for
					// positive totals and below it for zero or negative ones; a reversed axis
					// flips both directions.
					float y = (float)Math.Abs(stackedValue) / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
                    if (!Data.IsPlotOrderReversed)
                    {
                        if (stackedValue <= 0.0)
                            y = zeroLine + y;
                        else
                            y = zeroLine - y;
                    }
                    else
                    {
                        if (stackedValue <= 0.0)
                            y = zeroLine - y;
                        else
                            y = zeroLine + y;
                    }
                    PointF pointF = new PointF((float)x, y);
					seriesPoints.Add(pointF);
                    // Error bars are produced only for the series being laid out, never for the
                    // lower series drawn as its floor.
                    if (chartSerie2.Equals(serie))
					{
						ErrorBar chartDropBar = serie.method_3();
						double minusValue = 0.0;
                        double plusValue = 0.0;

						float uplimit = 0f;
                        float downlimit = 0f;

						if (chartDropBar != null)
						{
							switch (chartDropBar.Type)
							{
								case ErrorBarType2.const_0:
									minusValue = ((chartDropBar.MinusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.MinusValue[j]));
									plusValue = ((chartDropBar.PlusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.PlusValue[j]));
									break;
								case ErrorBarType2.const_1:
									minusValue = chartDropBar.Amount;
									plusValue = minusValue;
									break;
								case ErrorBarType2.const_2:
									minusValue = chartDropBar.Amount * currentData / 100.0;
									plusValue = minusValue;
									break;
							}
							// The extents are scaled against the pixel point of the stacked total,
							// but for percent bars their size comes from the point's own value.
							uplimit = (float)minusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
							downlimit = (float)plusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
							chartDropBar.method_0(pointF, uplimit, downlimit);
						}
					}
				}
				// stackedPoints holds one list per drawn series in drawnSeries order, so index 0
				// is the lower series when there is one.
				stackedPoints.Add(seriesPoints);
			}
			// DrawStackedAreaSeries matches drawnSeries and stackedPoints by position, so both
			// lists must stay in the same order.
			DrawStackedAreaSeries(graphics, drawnSeries, stackedPoints, baseLine, hasDropLines, dropLines, labelPoints, Category, plotArea);
			return labelPoints;
		}

		/// <summary>
		/// Date-axis counterpart of CalculateStackedAreaPoints. Category positions come from parsed
		/// unit offsets, and valid points are inserted in X order. Drop-line settings come from the
		/// first AreaStacked series on the axis group, not from the series being drawn, and nothing
		/// is drawn when that lookup returns null.
		/// </summary>
		private static System.Collections.ArrayList CalculateDateStackedAreaPoints(
			IGraphicsContext graphics, 
			ChartModel chartGroup, 
			ChartSeries serie, 
			Rectangle plotArea, 
			float baseLine, 
			AxisGroup axisGroup)
		{
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			ChartTypeChart SeriesType = ChartTypeChart.AreaStacked;

			SeriesCollection chartSerieCollection = chartGroup.method_7();
            
            // method_13 picks an AreaStacked series on the axis group; when it is null there is
            // nothing of this type to stack, so an empty label list is returned.
            ChartSeries serie2 = chartGroup.method_7().method_13(axisGroup, ChartTypeChart.AreaStacked);
			if (serie2 == null)
				return labelPoints;
            
			ChartAxis Category;
			ChartAxis Data;
			System.Collections.ArrayList dataSource;
			if (axisGroup == AxisGroup.const_0)
			{
				Category = chartGroup.method_1();
				Data = chartGroup.method_9();
				dataSource = SeriesValueHelper.smethod_79(chartGroup.method_7().method_0(), chartGroup.vmethod_0());
			}
			else
			{
				Category = chartGroup.method_2();
				Data = chartGroup.method_10();
				dataSource = SeriesValueHelper.smethod_79(chartGroup.method_7().method_2(), chartGroup.vmethod_0());
			}

			float zeroLine = 0f;
			if (!Data.IsPlotOrderReversed)
			{
				zeroLine = (float)plotArea.Y + (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroLine = (float)plotArea.Bottom - (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			
			// Drop-line flag and format come from serie2, so every series in the stack shares that
			// series' drop-line settings.
			bool hasDropLines = serie2.HasDropLines;
			BorderFormat dropLines = serie2.method_12();
			// Every drawn series is walked over the same parsed categories, so lists for the lower
			// and current series line up index by index.
			int categoryCount = dataSource.Count;
			ScaleUnit baseUnit = Category.BaseUnitScale;
			int minUnit = (int)Category.MinValue;
			int maxUnit = (int)Category.MaxValue;
			float divisions = 0f;
			if (!Category.AxisBetweenCategories && !chartGroup.IsDataTableShown)
			{
				divisions = (float)AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chartGroup.vmethod_0());
				if (divisions == 0f)
				{
					divisions = 1f;
				}
				if (Category.bool_17)
				{
					divisions += 0.5f;
				}
			}
			else
			{
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chartGroup.vmethod_0()) + 1;
			}
			double unitWidth = (double)plotArea.Width / (double)divisions;
			System.Collections.ArrayList stackedPoints = new System.Collections.ArrayList();
			System.Collections.IList stackedSeries = chartSerieCollection.method_19(axisGroup, SeriesType);
			System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
			int seriesPosition = chartSerieCollection.method_21(serie, axisGroup, SeriesType);
			ChartSeries previousSeries;
			if (seriesPosition > 0)
			{
				previousSeries = chartSerieCollection.method_20(seriesPosition - 1, axisGroup, SeriesType);
			}
			else
			{
				previousSeries = null;
			}
            if (previousSeries != null)
				drawnSeries.Add(previousSeries);
			
            drawnSeries.Add(serie);
			for (int i = 0; i < drawnSeries.Count; i++)
			{
				ChartSeries chartSerie2 = (ChartSeries)drawnSeries[i];
				int stackPosition = chartSerieCollection.method_21(chartSerie2, axisGroup, SeriesType);
				int index = chartSerie2.Index;
				System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
				for (int j = 0; j < categoryCount; j++)
				{
					DataPointCollection points = chartSerieCollection.method_9(index).method_9();
					DataPoint point = points.method_1(j);
					int unit = int.Parse(dataSource[j].ToString());
					unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chartGroup.vmethod_0());
					int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, minUnit, chartGroup.vmethod_0());
					float offsetX = (float)(unitWidth * (double)offset);
					
					if (Category.AxisBetweenCategories || chartGroup.IsDataTableShown)
					{
						offsetX += (float)(unitWidth / 2.0);
					}

                    float x = 0f;
                    if (Category.IsPlotOrderReversed)
                        x = (float)plotArea.X + (float)plotArea.Width - offsetX;
                    else
                        x = (float)plotArea.X + offsetX;

                    // Only a null point is skipped here; points flagged by imethod_0 are still
                    // stacked and drawn at their value.
                    if (point != null)
					{
						double yValue = point.YValue;
						double stackedValue = yValue;
						for (int k = 0; k < stackPosition; k++)
						{
							DataPoint point2 = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								stackedValue += yValue2;
							}
						}

						float y = (float)Math.Abs(stackedValue) / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
                        if (!Data.IsPlotOrderReversed)
                        {
                            if (stackedValue <= 0.0)
                                y = zeroLine + y;
                            else
                                y = zeroLine - y;
                        }
                        else
                        {
                            if (stackedValue <= 0.0)
                                y = zeroLine - y;
                            else
                                y = zeroLine + y;
                        }
                        PointF pointF = new PointF(x, y);
						// Sorted insertion keeps the polygon edges ordered left to right even when
						// the category source is not in date order; missing points are appended at
						// the end instead.
						if (seriesPoints.Count == 0)
						{
							seriesPoints.Add(pointF);
						}
						else
						{
							int insertIndex = 0;
							for (; insertIndex < seriesPoints.Count; insertIndex++)
							{
								if (seriesPoints[insertIndex] != null && pointF.X < ((PointF)seriesPoints[insertIndex]).X)
								{
									break;
								}
							}
							if (insertIndex < seriesPoints.Count)
							{
								seriesPoints.Insert(insertIndex, pointF);
							}
							else
							{
								seriesPoints.Add(pointF);
							}
						}
						if (chartSerie2.Equals(serie))
						{
							ErrorBar chartDropBar = serie.method_3();
							double minusValue = 0.0;
                            double plusValue = 0.0;

							float uplimit = 0f;
                            float downlimit = 0f;

							if (chartDropBar != null)
							{
								switch (chartDropBar.Type)
								{
									case ErrorBarType2.const_0:
										minusValue = ((chartDropBar.MinusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.MinusValue[j]));
										plusValue = ((chartDropBar.PlusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.PlusValue[j]));
										break;
									case ErrorBarType2.const_1:
										minusValue = chartDropBar.Amount;
										plusValue = minusValue;
										break;
									case ErrorBarType2.const_2:
										minusValue = chartDropBar.Amount * yValue / 100.0;
										plusValue = minusValue;
										break;
								}
								uplimit = (float)minusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
								downlimit = (float)plusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
								chartDropBar.method_0(pointF, uplimit, downlimit);
							}
						}
					}
					else
					{
						// A missing point is appended at baseLine at its category's X, after the
						// sorted valid points.
						seriesPoints.Add(new PointF(x, baseLine));
					}
				}
				stackedPoints.Add(seriesPoints);
			}
			DrawStackedAreaSeries(graphics, drawnSeries, stackedPoints, baseLine, hasDropLines, dropLines, labelPoints, Category, plotArea);
			return labelPoints;
		}

		/// <summary>
		/// Lays out one series of a 100 percent stacked area chart with the series below it. Each
		/// height is the running stacked sum as a percentage of the category's absolute total
		/// across the whole stack, scaled by the value range, so an axis from 0 to 100 fills the
		/// plot at the top of the stack. Drawing and label collection go through
		/// DrawStackedAreaSeries.
		/// </summary>
		internal static System.Collections.ArrayList CalculatePercentStackedAreaPoints(
			IGraphicsContext graphics, 
			ChartModel chart, 
			ChartSeries serie, 
			Rectangle plotArea, 
			float baseLine, 
			int pointCount)
		{
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			
            if (pointCount < 2)
                return labelPoints;
            
            AxisGroup CategoryData = serie.method_20();

            ChartTypeChart chartType = ChartTypeChart.Area100PercentStacked;
			ChartAxis Category;
			ChartAxis Data;
			if (CategoryData == AxisGroup.const_0)
			{
				Category = chart.method_1();
				Data = chart.method_9();
			}
			else
			{
				Category = chart.method_2();
				Data = chart.method_10();
			}

			if (Category.CategoryType == AxisCategoryType.const_2)
				return CalculateDatePercentStackedAreaPoints(graphics, chart, serie, plotArea, baseLine, CategoryData);
            
			float zeroLine = 0f;
			if (!Data.IsPlotOrderReversed)
			{
				zeroLine = (float)plotArea.Y + (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroLine = (float)plotArea.Bottom - (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			
			SeriesCollection chartSerieCollection = chart.method_7();
			bool hasDropLines = serie.HasDropLines;
			BorderFormat dropLines = serie.method_12();
			float divisions = 0f;
			int categoryCount = pointCount;
            
			if (Category.bool_12)
				categoryCount = (int)Category.MaxValue;
			if (!Category.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				divisions = (float)(categoryCount - 1);
				if (divisions == 0f)
				{
					divisions = 1f;
				}
				if (Category.bool_17)
				{
					divisions += 0.5f;
				}
			}
			else
			{
				divisions = (float)categoryCount;
			}
			double categoryWidth = (double)plotArea.Width / (double)divisions;
			System.Collections.ArrayList stackedPoints = new System.Collections.ArrayList();
			System.Collections.IList stackedSeries = chartSerieCollection.method_19(CategoryData, chartType);
			System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
			int seriesPosition = chartSerieCollection.method_21(serie, CategoryData, chartType);
			ChartSeries previousSeries;
			if (seriesPosition > 0)
			{
				previousSeries = chartSerieCollection.method_20(seriesPosition - 1, CategoryData, chartType);
			}
			else
			{
				previousSeries = null;
			}
			if (previousSeries != null)
			{
				drawnSeries.Add(previousSeries);
			}
			drawnSeries.Add(serie);
			for (int i = 0; i < drawnSeries.Count; i++)
			{
				ChartSeries chartSerie2 = (ChartSeries)drawnSeries[i];
				int stackPosition = chartSerieCollection.method_21(chartSerie2, CategoryData, chartType);
				int index = chartSerie2.Index;
				System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
				DataPointCollection points = chartSerieCollection.method_9(index).method_9();
				for (int j = 0; j < pointCount; j++)
				{
					DataPoint point = points.method_1(j);
					double x = (float)categoryWidth * (float)j;
					if (Category.AxisBetweenCategories || chart.IsDataTableShown)
					{
						x += (float)(categoryWidth / 2.0);
					}

                    if (Category.IsPlotOrderReversed)
                        x = (double)plotArea.X + (double)plotArea.Width - x;
                    else
                        x = (double)plotArea.X + x;

					if (point != null)
					{
						double yValue = point.YValue;
						double stackedValue = yValue;
						// total sums absolute values over every series in the stack, including
						// those above this one, so the top of the stack reaches 100 percent.
						double total = 0.0;
						for (int k = 0; k < stackPosition; k++)
						{
							DataPoint point2 = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								stackedValue += yValue2;
							}
						}
						// With values 20, 30 and 50 the total is 100; the middle series' stacked
						// value is 50, which maps to 50 percent of the span.
						for (int l = 0; l < stackedSeries.Count; l++)
						{
							DataPoint point2 = ((ChartSeries)stackedSeries[l]).method_9().method_1(j);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								total += Math.Abs(yValue2);
							}
						}

						float y = 0f;
						// When every value at a category is missing or zero the total stays 0 and
						// y remains 0 before the zero-line offset, so the point sits on zeroLine
						// instead of dividing by zero.
						if (total != 0.0)
						{
							// Example: stacked 50 of total 200 gives 25 percent; on a 0..100 span
							// and a 400 px plot that is 100 px from zeroLine.
							y = (float)Math.Abs(stackedValue) * 100f / (float)total / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
						}

                        if (!Data.IsPlotOrderReversed)
                        {
                            if (stackedValue <= 0.0)
                                y = zeroLine + y;
                            else
                                y = zeroLine - y;
                        }
                        else
                        {
                            if (stackedValue <= 0.0)
                                y = zeroLine - y;
                            else
                                y = zeroLine + y;
                        }
						PointF pointF = new PointF((float)x, y);
						seriesPoints.Add(pointF);
                        if (chartSerie2.Equals(serie))
						{
							ErrorBar chartDropBar = serie.method_3();
							double minusValue = 0.0;
                            double plusValue = 0.0;

							float uplimit = 0f;
                            float downlimit = 0f;

							if (chartDropBar != null)
							{
								switch (chartDropBar.Type)
								{
									case ErrorBarType2.const_0:
										minusValue = ((chartDropBar.MinusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.MinusValue[j]));
										plusValue = ((chartDropBar.PlusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.PlusValue[j]));
										break;
									case ErrorBarType2.const_1:
										minusValue = chartDropBar.Amount;
										plusValue = minusValue;
										break;
									case ErrorBarType2.const_2:
										minusValue = chartDropBar.Amount * yValue / 100.0;
										plusValue = minusValue;
										break;
								}
								// The error-bar extents are converted into percentage units of the
								// category total so they match the percent scale: a plus extent of
								// 10 on a total of 200 becomes 5.
								plusValue = plusValue * 100.0 / total;
								minusValue = minusValue * 100.0 / total;
								uplimit = (float)minusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
								downlimit = (float)plusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
								chartDropBar.method_0(pointF, uplimit, downlimit);
							}
						}
					}
					else
					{
						// A missing point copies the lower drawn series' point at the same
						// category, so this band collapses onto that boundary. The search starts
						// from the previous drawn list and stops at the first non-null entry.
						int previous = i;
						for (; previous > 0; previous--)
						{
							if (((System.Collections.ArrayList)stackedPoints[previous - 1])[j] != null)
								break;
						}
						if (previous > 0)
						{
							seriesPoints.Add((PointF)((System.Collections.ArrayList)stackedPoints[previous - 1])[j]);
						}
						// For the bottom drawn series there is no lower list to copy from, so the
						// missing point is placed on baseLine.
						if (i == 0)
						{
							seriesPoints.Add(new PointF((float)x, baseLine));
						}
					}
				}
				stackedPoints.Add(seriesPoints);
			}
			DrawStackedAreaSeries(graphics, drawnSeries, stackedPoints, baseLine, hasDropLines, dropLines, labelPoints, Category, plotArea);
			return labelPoints;
		}

		/// <summary>
		/// Date-axis counterpart of CalculatePercentStackedAreaPoints: unit-offset positions,
		/// X-ordered insertion of valid points, and drop-line settings taken from the first
		/// Area100PercentStacked series. Percentages use the same absolute-total rule, with a zero
		/// total leaving the point on zeroLine.
		/// </summary>
		private static System.Collections.ArrayList CalculateDatePercentStackedAreaPoints(
			IGraphicsContext graphics, 
			ChartModel chartGroup, 
			ChartSeries serie, 
			Rectangle plotArea, 
			float baseLine, 
			AxisGroup axisGroup)
		{
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			ChartTypeChart SeriesType = ChartTypeChart.Area100PercentStacked;

			SeriesCollection chartSerieCollection = chartGroup.method_7();
            
            // With no Area100PercentStacked series on this axis group an empty label list is
            // returned before any axis work.
            ChartSeries serie2 = chartGroup.method_7().method_13(axisGroup, ChartTypeChart.Area100PercentStacked);
			if (serie2 == null)
				return labelPoints;
            
			ChartAxis Category;
			ChartAxis Data;
			System.Collections.ArrayList dataSource;
			if (axisGroup == AxisGroup.const_0)
			{
				Category = chartGroup.method_1();
				Data = chartGroup.method_9();
				dataSource = SeriesValueHelper.smethod_79(chartGroup.method_7().method_0(), chartGroup.vmethod_0());
			}
			else
			{
				Category = chartGroup.method_2();
				Data = chartGroup.method_10();
				dataSource = SeriesValueHelper.smethod_79(chartGroup.method_7().method_2(), chartGroup.vmethod_0());
			}

			float zeroLine = 0f;
			if (!Data.IsPlotOrderReversed)
			{
				zeroLine = (float)plotArea.Y + (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroLine = (float)plotArea.Bottom - (float)Data.MaxValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
			}

			bool hasDropLines = serie2.HasDropLines;
			BorderFormat dropLines = serie2.method_12();
			int categoryCount = dataSource.Count;
			ScaleUnit baseUnit = Category.BaseUnitScale;
			int minUnit = (int)Category.MinValue;
			int maxUnit = (int)Category.MaxValue;
			float divisions = 0f;
			if (!Category.AxisBetweenCategories && !chartGroup.IsDataTableShown)
			{
				divisions = (float)AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chartGroup.vmethod_0());
				if (divisions == 0f)
				{
					divisions = 1f;
				}
				if (Category.bool_17)
				{
					divisions += 0.5f;
				}
			}
			else
			{
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chartGroup.vmethod_0()) + 1;
			}
			double unitWidth = (double)plotArea.Width / (double)divisions;
			System.Collections.ArrayList stackedPoints = new System.Collections.ArrayList();
			System.Collections.IList stackedSeries = chartSerieCollection.method_19(axisGroup, SeriesType);
			System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
			int seriesPosition = chartSerieCollection.method_21(serie, axisGroup, SeriesType);
			ChartSeries previousSeries;
			if (seriesPosition > 0)
			{
				previousSeries = chartSerieCollection.method_20(seriesPosition - 1, axisGroup, SeriesType);
			}
			else
			{
				previousSeries = null;
			}
            if (previousSeries != null)
				drawnSeries.Add(previousSeries);
			
            drawnSeries.Add(serie);
			for (int i = 0; i < drawnSeries.Count; i++)
			{
				ChartSeries chartSerie2 = (ChartSeries)drawnSeries[i];
				int stackPosition = chartSerieCollection.method_21(chartSerie2, axisGroup, SeriesType);
				int index = chartSerie2.Index;
				System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
				for (int j = 0; j < categoryCount; j++)
				{
					DataPointCollection points = chartSerieCollection.method_9(index).method_9();
					DataPoint point = points.method_1(j);
					int unit = int.Parse(dataSource[j].ToString());
					unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chartGroup.vmethod_0());
					int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, minUnit, chartGroup.vmethod_0());
					float offsetX = (float)(unitWidth * (double)offset);

					if (Category.AxisBetweenCategories || chartGroup.IsDataTableShown)
					{
						offsetX += (float)(unitWidth / 2.0);
					}

                    float x = 0f;
                    if (Category.IsPlotOrderReversed)
                        x = (float)plotArea.X + (float)plotArea.Width - offsetX;
                    else
                        x = (float)plotArea.X + offsetX;

                    if (point != null)
					{
						double yValue = point.YValue;
						double stackedValue = yValue;
						double total = 0.0;
						for (int k = 0; k < stackPosition; k++)
						{
							DataPoint point2 = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								stackedValue += yValue2;
							}
						}
						for (int l = 0; l < stackedSeries.Count; l++)
						{
							DataPoint point2 = ((ChartSeries)stackedSeries[l]).method_9().method_1(j);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								total += Math.Abs(yValue2);
							}
						}

						float y = 0f;
						// A zero total skips the scaling, so an all-zero category sits on
						// zeroLine.
						if (total != 0.0)
						{
							y = (float)Math.Abs(stackedValue) * 100f / (float)total / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
						}
                        if (!Data.IsPlotOrderReversed)
                        {
                            if (stackedValue <= 0.0)
                                y = zeroLine + y;
                            else
                                y = zeroLine - y;
                        }
                        else
                        {
                            if (stackedValue <= 0.0)
                                y = zeroLine - y;
                            else
                                y = zeroLine + y;
                        }
						PointF pointF = new PointF(x, y);
						if (seriesPoints.Count == 0)
						{
							seriesPoints.Add(pointF);
						}
						else
						{
							int insertIndex = 0;
							for (; insertIndex < seriesPoints.Count; insertIndex++)
							{
								if (seriesPoints[insertIndex] != null && pointF.X < ((PointF)seriesPoints[insertIndex]).X)
								{
									break;
								}
							}
							if (insertIndex < seriesPoints.Count)
							{
								seriesPoints.Insert(insertIndex, pointF);
							}
							else
							{
								seriesPoints.Add(pointF);
							}
						}
						if (chartSerie2.Equals(serie))
						{
							ErrorBar chartDropBar = serie.method_3();
							double minusValue = 0.0;
                            double plusValue = 0.0;

							float uplimit = 0f;
                            float downlimit = 0f;

							if (chartDropBar != null)
							{
								switch (chartDropBar.Type)
								{
									case ErrorBarType2.const_0:
										minusValue = ((chartDropBar.MinusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.MinusValue[j]));
										plusValue = ((chartDropBar.PlusValue.Count <= j) ? 0.0 : chartDropBar.method_2(chartDropBar.PlusValue[j]));
										break;
									case ErrorBarType2.const_1:
										minusValue = chartDropBar.Amount;
										plusValue = minusValue;
										break;
									case ErrorBarType2.const_2:
										minusValue = chartDropBar.Amount * yValue / 100.0;
										plusValue = minusValue;
										break;
								}
								plusValue = plusValue * 100.0 / total;
								minusValue = minusValue * 100.0 / total;
								uplimit = (float)minusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
								downlimit = (float)plusValue / (float)(Data.MaxValue - Data.MinValue) * (float)plotArea.Height;
								chartDropBar.method_0(pointF, uplimit, downlimit);
							}
						}
					}
					else
					{
						// Missing points go to baseLine here, unlike the index-based percent
						// variant, which copies the lower series' point.
						seriesPoints.Add(new PointF(x, baseLine));
					}
				}
				stackedPoints.Add(seriesPoints);
			}
			DrawStackedAreaSeries(graphics, drawnSeries, stackedPoints, baseLine, hasDropLines, dropLines, labelPoints, Category, plotArea);
			return labelPoints;
		}

		/// <summary>
		/// Records geometry on each data point, collects label anchors into dropBarPoints, then
		/// fills the area under the line in runs separated by skipped indexes, and finally draws
		/// drop lines. List positions are read as data-point indexes, so seriesLinePoints is
		/// expected to hold one entry per point in index order.
		/// </summary>
		private static void DrawAreaSeries(
			IGraphicsContext graphics, 
			ChartSeries chartSerie, 
			System.Collections.IList seriesLinePoints, 
			System.Collections.ArrayList doNoDrawDropBarIndex, 
			float baseLine, 
			bool dropLine, 
			BorderFormat dropLines, 
			System.Collections.ArrayList dropBarPoints, 
			ChartAxis category, 
			Rectangle plotArea)
		{
			int index = 0;
			PointF point;
			DataPoint point2;
			// Each present data point gets a zero-size rectangle at its position through
			// method_10, its top in arrayList_0 and its baseline foot in arrayList_2. This happens
			// for skipped points too, and before the two-point check.
			while (index < seriesLinePoints.Count)
			{
				point = (PointF)seriesLinePoints[index];
				point2 = chartSerie.method_9().method_1(index);
				if (point2 != null)
				{
					point2.method_10(new RectangleF(point.X, point.Y, 0f, 0f));
					point2.arrayList_0.Add(new PointF(point.X, point.Y));
					point2.arrayList_2.Add(new PointF(point.X, baseLine));
				}
				index++;
			}
			// With fewer than two positions there is no area, so only the per-point geometry above
			// is recorded.
			if (seriesLinePoints.Count < 2)
				return;
            
            // The rectangle starts 1 px below the plot top and is 1 px taller than the plot; it is
            // passed to imethod_45 after the graphics state is saved.
            Rectangle rect = new Rectangle(plotArea.X, plotArea.Y + 1, plotArea.Width, plotArea.Height + 1);
			// The saved state is handed back to imethod_43 at the end, so every exit after this
			// point must reach that call.
			GraphicsState state = graphics.Save();
			graphics.imethod_48();
			graphics.imethod_45(rect);

			// When method_38 is false each drawable point gets its own label anchor halfway
			// between its top and baseLine; skipped indexes and null points get none.
			if (!chartSerie.method_38())
			{
				for (int i = 0; i < seriesLinePoints.Count; i++)
				{
					PointF point3 = (PointF)seriesLinePoints[i];
					if (ContainsIndex(i, doNoDrawDropBarIndex) || chartSerie.Points[i] == null)
					{
						continue;
					}
					// The label entry layout is fixed: series index, point index, anchor point,
					// category axis.
					object[] value = new object[4]
					{
						chartSerie.Index,
						i,
						new PointF(point3.X, (point3.Y + baseLine) / 2.0f),
						category
					};
					dropBarPoints.Add(value);
				}
			}
			else
			{
				// Otherwise one label is placed near the middle of the series: with 4 positions it
				// averages positions 1 and 2, both in X and in their half-heights; with 5 it takes
				// position 2 halfway to baseLine.
				PointF center = PointF.Empty;
				if (seriesLinePoints.Count % 2 == 0)
				{
					PointF point4 = (PointF)seriesLinePoints[seriesLinePoints.Count / 2];
					PointF point5 = (PointF)seriesLinePoints[seriesLinePoints.Count / 2 - 1];
					center.X = (point4.X + point5.X) / 2f;
					center.Y = ((point4.Y + baseLine) / 2f + (point5.Y + baseLine) / 2f) / 2f;
				}
				else
				{
					PointF point6 = (PointF)seriesLinePoints[seriesLinePoints.Count / 2];
					center = new PointF(point6.X, (point6.Y + baseLine) / 2f);
				}
				// The single centred label is filed under point index 0 and only when point 0
				// exists.
				if (chartSerie.Points[0] != null)
				{
					object[] value = new object[4]
					{
						chartSerie.Index,
						0,
						center,
						category
					};
					dropBarPoints.Add(value);
				}
			}
			// Consecutive non-skipped positions form a run; a skipped position or the end of the
			// list closes it. Runs of one point are discarded, so an isolated point between two
			// gaps leaves no area.
			System.Collections.ArrayList segment = new System.Collections.ArrayList();
			for (int j = 0; j < seriesLinePoints.Count; j++)
			{
				PointF pointF = (PointF)seriesLinePoints[j];
				// Non-skipped positions other than the last are added and the loop moves on; only
				// skipped positions and the last position fall through to close the run.
				if (!ContainsIndex(j, doNoDrawDropBarIndex))
				{
					if (j != seriesLinePoints.Count - 1)
					{
						segment.Add(pointF);
						continue;
					}
				}
				// The last position joins the run before it closes, unless it is itself skipped.
				if (!ContainsIndex(j, doNoDrawDropBarIndex) && j == seriesLinePoints.Count - 1)
				{
					segment.Add(pointF);
				}
				if (segment.Count > 1)
				{
					// The polygon walks the run left to right along the line, then back along
					// baseLine: a run p0, p1, p2 gives p0, p1, p2, (p2.X, base), (p1.X, base),
					// (p0.X, base).
					PointF[] polygon = new PointF[2 * segment.Count];
					for (int k = 0; k < segment.Count; k++)
					{
						PointF pointF2 = (PointF)segment[k];
						polygon[k] = pointF2;
						polygon[polygon.Length - 1 - k] = new PointF(pointF2.X, baseLine);
					}
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(polygon);
					// The same path goes first to the series' method_6 result through method_10,
					// then to its method_5 result through method_11.
					chartSerie.method_6().method_10(path);
					chartSerie.method_5().method_11(path);
					PointF linePoint2 = polygon[0];
					// A vertical edge is drawn at the run's first point from the line down to
					// baseLine through the method_5 format.
					chartSerie.method_5().method_7(linePoint2.X, linePoint2.Y, linePoint2.X, baseLine);
				}
				// A new list starts after each break, so a skipped point never joins the next run.
				segment = new System.Collections.ArrayList();
			}
			// Drop lines run from each interior point to baseLine; the first and last positions
			// and skipped positions get none.
			if (dropLine)
			{
				for (int l = 1; l < seriesLinePoints.Count - 1; l++)
				{
					PointF pointF3 = (PointF)seriesLinePoints[l];
					if (ContainsIndex(l, doNoDrawDropBarIndex))
					{
						continue;
					}
					dropLines.method_7(pointF3.X, pointF3.Y, pointF3.X, baseLine);
				}
			}
			// Restores the state saved before the rectangle was applied.
			graphics.imethod_43(state);
		}

		/// <summary>
		/// Linear search through a list of boxed ints; each entry is unboxed, so the list must hold
		/// only int values. Returns false for an empty list.
		/// </summary>
		private static bool ContainsIndex(
			int index, 
			System.Collections.ArrayList indexes)
		{
			for (int i = 0; i < indexes.Count; i++)
			{
				if ((int)indexes[i] == index)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Draws the top band of a stacked area: the last list in seriesLinePoints is the series
		/// being drawn, and the list before it, when present, is its lower boundary. Geometry
		/// recording, the polygon and labels all cover that last series only, while drop lines are
		/// drawn for every list. Label anchors are written into labelPoints.
		/// </summary>
		private static void DrawStackedAreaSeries(
			IGraphicsContext graphics, 
			System.Collections.IList chartSerie, 
			System.Collections.IList seriesLinePoints, 
			float baseLine, 
			bool hasDropLines, 
			BorderFormat dropLines, 
			System.Collections.ArrayList labelPoints, 
			ChartAxis Category, 
			Rectangle plotArea)
		{
			// The loop starts at the last index, so it runs once, for the series being drawn; the
			// lower series' data points get no geometry here.
			for (int i = seriesLinePoints.Count - 1; i < seriesLinePoints.Count; i++)
			{
				System.Collections.ArrayList linePoints = (System.Collections.ArrayList)seriesLinePoints[i];
				ChartSeries chartSerie2 = (ChartSeries)chartSerie[i];
				for (int j = 0; j < linePoints.Count; j++)
				{
					PointF point = (PointF)linePoints[j];
					DataPoint point2 = chartSerie2.method_9().method_1(j);
					if (point2 != null)
					{
						point2.method_10(new RectangleF(point.X, point.Y, 0f, 0f));
						point2.arrayList_0.Add(new PointF(point.X, point.Y));
						point2.arrayList_2.Add(new PointF(point.X, baseLine));
					}
				}
			}
            
            // The clip-style rectangle matches DrawAreaSeries: 1 px down and 1 px taller than the
            // plot. The state saved next is restored at the end.
            Rectangle rect = new Rectangle(plotArea.X, plotArea.Y + 1, plotArea.Width, plotArea.Height + 1);
			GraphicsState state = graphics.Save();
			graphics.imethod_45(rect);

			for (int index = seriesLinePoints.Count - 1; index < seriesLinePoints.Count; index++)
			{
				System.Collections.ArrayList linePoints = (System.Collections.ArrayList)seriesLinePoints[index];
				ChartSeries chartSerie3 = (ChartSeries)chartSerie[index];
				System.Collections.ArrayList previousPoints = null;
				// Without a lower list the band closes on baseLine; with one it closes on the
				// lower series' points.
				if (index > 0)
				{
					previousPoints = (System.Collections.ArrayList)seriesLinePoints[index - 1];
				}

				// A band needs at least two points; shorter lists draw nothing but the drop lines.
				if (linePoints.Count >= 2)
				{
					// A vertical edge at the first point runs to baseLine even when a lower series
					// exists.
					PointF point3 = (PointF)linePoints[0];
					chartSerie3.method_5().method_7(point3.X, point3.Y, point3.X, baseLine);
					PointF[] polygon = new PointF[2 * linePoints.Count];
					for (int k = 0; k < linePoints.Count; k++)
					{
						PointF pointF2 = (PointF)linePoints[k];
						polygon[k] = pointF2;
						// The bottom edge is filled in reverse so the polygon runs along the top
						// left to right and back along the bottom right to left; the lower list is
						// expected to have at least as many entries as this one.
						if (previousPoints == null)
						{
							polygon[polygon.Length - 1 - k] = new PointF(pointF2.X, baseLine);
						}
						else
						{
							polygon[polygon.Length - 1 - k] = (PointF)previousPoints[k];
						}
					}
					// Per-point labels sit halfway between the top point and the matching bottom
					// vertex, polygon[Length - 1 - l], which is the lower series' point or the
					// baseline foot.
					if (chartSerie3.method_38() == false)
					{
						for (int l = 0; l < linePoints.Count; l++)
						{
							if (chartSerie3.Points[l] == null)
							{
								continue;
							}
							PointF point4 = (PointF)linePoints[l];
							object[] value = new object[4]
							{
								chartSerie3.Index,
								l,
								new PointF(point4.X, (point4.Y + polygon[polygon.Length - 1 - l].Y) / 2.0f),
								Category
							};
							labelPoints.Add(value);
						}
					}
					else
					{
						// For a single label the centre uses the middle one or two categories,
						// averaging the top and bottom edges: with 4 points it uses categories 1
						// and 2 of both lists.
						PointF center = PointF.Empty;
						if (linePoints.Count % 2 == 0)
						{
							PointF point8 = (PointF)linePoints[linePoints.Count / 2];
							PointF point9 = (PointF)linePoints[linePoints.Count / 2 - 1];
							if (previousPoints == null)
							{
								center.X = (point8.X + point9.X) / 2f;
								center.Y = ((point8.Y + baseLine) / 2f + (point9.Y + baseLine) / 2f) / 2f;
							}
							else
							{
								PointF point10 = (PointF)previousPoints[linePoints.Count / 2];
								PointF point11 = (PointF)previousPoints[linePoints.Count / 2 - 1];
								center.X = (point8.X + point9.X) / 2f;
								center.Y = ((point8.Y + point10.Y) / 2f + (point9.Y + point11.Y) / 2f) / 2f;
							}
						}
						else
						{
							PointF point12 = (PointF)linePoints[linePoints.Count / 2];
							if (previousPoints == null)
							{
								center = new PointF(point12.X, (point12.Y + baseLine) / 2f);
							}
							else
							{
								PointF point13 = (PointF)previousPoints[linePoints.Count / 2];
								center = new PointF(point12.X, (point12.Y + point13.Y) / 2f);
							}
						}
						if (chartSerie3.Points[0] != null)
						{
							object[] value = new object[4]
							{
								chartSerie3.Index,
								0,
								center,
								Category
							};
							labelPoints.Add(value);
						}
					}
					// The band polygon goes to the series' method_6 format through method_10 and
					// then to its method_5 format through method_11, as in DrawAreaSeries.
					GraphicsPath path2 = new GraphicsPath();
					path2.AddPolygon(polygon);
					chartSerie3.method_6().method_10(path2);
					chartSerie3.method_5().method_11(path2);
				}
			}
			// Drop lines are drawn for every list, so the lower series' interior points also get
			// lines to baseLine.
			if (hasDropLines)
			{
				for (int m = 0; m < seriesLinePoints.Count; m++)
				{
					System.Collections.ArrayList dropPoints = (System.Collections.ArrayList)seriesLinePoints[m];
					for (int n = 1; n < dropPoints.Count - 1; n++)
					{
						PointF point5 = (PointF)dropPoints[n];
						dropLines.method_7(point5.X, point5.Y, point5.X, baseLine);
					}
				}
			}
			graphics.imethod_43(state);
		}

		/// <summary>
		/// Draws an unstacked 3D area chart, one ribbon per series, and places labels after each
		/// series. For each category it builds a base edge and a top edge with
		/// BarChartLayout.GetBarEdgePoints, which DrawAreaRibbon turns into faces. The chart's
		/// Rotation decides the order in which series and categories are visited, and with it which
		/// ribbons are drawn first.
		/// </summary>
		internal static void LayoutBar3D(
			IGraphicsContext graphics, 
			ChartModel chart, 
			float baseLine, 
			double baseValue, 
			int pointCount)
		{
			if (pointCount < 2)
				return;
            
            SeriesCollection chartSerieCollection = chart.method_7();

			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			// Categories of type const_2 are laid out by LayoutDateBar3D, which takes its category
			// count from the parsed source rather than pointCount.
			if (categoryAxis.CategoryType == AxisCategoryType.const_2)
			{
				LayoutDateBar3D(graphics, chart, baseLine, baseValue);
				return;
			}

			// DepthPercent and GapDepth are read as percentages and turned into ratios for the
			// ribbon depth.
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			System.Collections.ArrayList edgePoints = new System.Collections.ArrayList();
			// Divisions follow the 2D rule: n categories give n - 1 gaps on tick marks (at least
			// 1), or n slots between tick marks.
			int divisions = 0;
			bool axisBetweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if (axisBetweenCategories)
			{
				divisions = pointCount;
			}
			else
			{
				divisions = pointCount - 1;
				if (divisions == 0)
				{
					divisions = 1;
				}
			}
			// The category width comes from the width of chart.method_13, the area the 3D layouts
			// measure against instead of a plotArea argument.
			float categoryWidth = (float)(chart.method_13().Width / divisions);
			// Depth shares the category width with the gap: width 100, DepthPercent 100 and
			// GapDepth 150 give 100 * 1 / 2.5 = 40.
			float depthWidth = categoryWidth * depthRatio / (1.0f + gapDepthRatio);
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			// method_16 supplies the series to draw; ribbons are drawn in the order chosen below,
			// so ribbons drawn later paint over earlier ones.
			System.Collections.IList seriesList = chartSerieCollection.method_16();
			// Rotations in [0, 90) or [180, 270) take this branch and [90, 180) or [270, 360) the
			// next; a rotation outside 0..360 matches neither, and nothing is drawn.
			if ((chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270))
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					// Series are visited last to first, then flipped back for [180, 270) and
					// flipped again when method_11 is plot-order reversed. With 3 series at
					// Rotation 45 the order is 2, 1, 0; at Rotation 200 it is 0, 1, 2.
					int index = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
						index = seriesList.Count - 1 - index;
					if (chart.method_11().IsPlotOrderReversed)
						index = seriesList.Count - 1 - index;
					ChartSeries chartSerie = (ChartSeries)seriesList[index];
					int seriesIndex = chartSerie.Index;
					DataPointCollection points = chartSerie.method_9();
					DataPoint lastPoint = null;
					System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
					for (int j = 0; j < pointCount; j++)
					{
						// For [180, 270) the category walk also runs right to left, so x positions
						// are visited in reverse.
						int position = j;
						if (chart.Rotation >= 180 && chart.Rotation < 270)
							position = pointCount - 1 - position;
						float x = categoryWidth * (float)position;
						x = chart.method_13().X + x;
						if (axisBetweenCategories)
						{
							x += categoryWidth / 2f;
						}
						// pointIndex is the data index shown at this x; a reversed category axis
						// maps position p to pointCount - 1 - p without moving x.
						int pointIndex = position;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = pointCount - 1 - position;
						}
						DataPoint point = points.method_1(pointIndex);
						seriesPoints.Add(point);
						// Missing or flagged points count as value 0, so their ribbon edge is
						// still built, at the height of value 0, and the ribbon stays continuous.
						double value = 0.0;
						if (point != null && point.imethod_0() == false)
						{
							value = point.YValue;
							lastPoint = point;
						}
						// The height is baseValue minus the value, scaled by the value span, so
						// positive values give a negative number; GetBarEdgePoints receives it as
						// is, and a reversed value axis negates it.
						float height = (float)(baseValue - value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
						if (valueAxis.IsPlotOrderReversed)
						{
							height = 0f - height;
						}
						// Edges are appended as base then top for each category, so DrawAreaRibbon
						// finds category i's pair at positions 2i and 2i + 1.
						PointF[] basePoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(basePoints);
						PointF[] topPoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, height, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(topPoints);
						// Labels are made only for real, unflagged points.
						if (point != null && point.imethod_0() == false)
						{
							if (!chartSerie.method_38())
							{
								PointF labelPoint = new PointF(0f, 0f);
								// The anchor is halfway between the base and top edges, using
								// corner 1 for Rotation in [90, 270) and corner 0 otherwise; these
								// labels carry three entries, without an axis.
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									labelPoint.X = (basePoints[1].X + topPoints[1].X) / 2f;
									labelPoint.Y = (basePoints[1].Y + topPoints[1].Y) / 2f;
								}
								else
								{
									labelPoint.X = (basePoints[0].X + topPoints[0].X) / 2f;
									labelPoint.Y = (basePoints[0].Y + topPoints[0].Y) / 2f;
								}
								object[] labelInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								};
								labelPoints.Add(labelInfo);
							}
							else if (pointIndex == 0)
							{
								// With method_38 set, one label is made when point 0 is reached,
								// at the horizontal centre of the area and the height of the
								// middle value: 4 points average values 1 and 2, 5 points use
								// value 2.
								float centerX = chart.method_13().Width / 2f;
								centerX = chart.method_13().X + centerX;
								double centerValue = 0.0;
								// The middle points are read straight from the collection by data
								// index; this code does not check them for null or for the
								// imethod_0 flag.
								if (pointCount % 2 == 0)
								{
									DataPoint upperMiddle = points.method_1(pointCount / 2);
									DataPoint lowerMiddle = points.method_1(pointCount / 2 - 1);
									centerValue = (upperMiddle.YValue + lowerMiddle.YValue) / 2.0;
								}
								else
								{
									DataPoint middle = points.method_1(pointCount / 2);
									centerValue = middle.YValue;
								}
								float centerHeight = (float)(baseValue - centerValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
								if (valueAxis.IsPlotOrderReversed)
								{
									centerHeight = 0f - centerHeight;
								}
								PointF[] centerBase = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF[] centerTop = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, centerHeight, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF centerLabel = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									centerLabel.X = (centerBase[1].X + centerTop[1].X) / 2f;
									centerLabel.Y = (centerBase[1].Y + centerTop[1].Y) / 2f;
								}
								else
								{
									centerLabel.X = (centerBase[0].X + centerTop[0].X) / 2f;
									centerLabel.Y = (centerBase[0].Y + centerTop[0].Y) / 2f;
								}
								object[] centerInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								};
								labelPoints.Add(centerInfo);
							}
						}
					}
					// lastPoint, the last real point visited, supplies the formats for the whole
					// ribbon; the shared lists are cleared after each series so the next ribbon
					// starts empty.
					DrawAreaRibbon(graphics, chart, chartSerie, lastPoint, edgePoints, seriesPoints);
					seriesPoints.Clear();
					edgePoints.Clear();
					// Labels are placed after each ribbon, so a later ribbon can overlap earlier
					// labels.
					BarChartLayout.PositionDataLabels(graphics, chart, labelPoints);
					labelPoints.Clear();
				}
			}
			else if ((chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360))
			{
				// Same steps as the branch above, but series start in forward order; Rotation in
				// [270, 360) reverses series and categories, and method_11 plot-order reversal
				// flips the series order again.
				for (int k = 0; k < seriesList.Count; k++)
				{
					int index = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
						index = seriesList.Count - 1 - index;
					if (chart.method_11().IsPlotOrderReversed)
						index = seriesList.Count - 1 - index;

					ChartSeries chartSerie = (ChartSeries)seriesList[index];
					int seriesIndex = chartSerie.Index;
					DataPointCollection points = chartSerie.method_9();
					DataPoint lastPoint = null;
					System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
					for (int l = 0; l < pointCount; l++)
					{
						int position = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
							position = pointCount - 1 - position;
						float x = categoryWidth * (float)position;
						x = chart.method_13().X + x;
						if (axisBetweenCategories)
						{
							x += categoryWidth / 2f;
						}
						int pointIndex = position;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = pointCount - 1 - position;
						}
						DataPoint point = points.method_1(pointIndex);
						seriesPoints.Add(point);
						double value = 0.0;
						if (point != null && point.imethod_0() == false)
						{
							value = point.YValue;
							lastPoint = point;
						}
						float height = (float)(baseValue - value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
						if (valueAxis.IsPlotOrderReversed)
						{
							height = 0f - height;
						}
						PointF[] basePoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(basePoints);
						PointF[] topPoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, height, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(topPoints);
						if (point != null && point.imethod_0() == false)
						{
							if (!chartSerie.method_38())
							{
								PointF labelPoint = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									labelPoint.X = (basePoints[1].X + topPoints[1].X) / 2f;
									labelPoint.Y = (basePoints[1].Y + topPoints[1].Y) / 2f;
								}
								else
								{
									labelPoint.X = (basePoints[0].X + topPoints[0].X) / 2f;
									labelPoint.Y = (basePoints[0].Y + topPoints[0].Y) / 2f;
								}
								object[] labelInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								};
								labelPoints.Add(labelInfo);
							}
							else if (pointIndex == 0)
							{
								float centerX = chart.method_13().Width / 2f;
								centerX = chart.method_13().X + centerX;
								double centerValue = 0.0;
								if (pointCount % 2 == 0)
								{
									DataPoint upperMiddle = points.method_1(pointCount / 2);
									DataPoint lowerMiddle = points.method_1(pointCount / 2 - 1);
									centerValue = (upperMiddle.YValue + lowerMiddle.YValue) / 2.0;
								}
								else
								{
									DataPoint middle = points.method_1(pointCount / 2);
									centerValue = middle.YValue;
								}
								float centerHeight = (float)(baseValue - centerValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
								if (valueAxis.IsPlotOrderReversed)
								{
									centerHeight = 0f - centerHeight;
								}
								PointF[] centerBase = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF[] centerTop = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, centerHeight, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF centerLabel = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									centerLabel.X = (centerBase[1].X + centerTop[1].X) / 2f;
									centerLabel.Y = (centerBase[1].Y + centerTop[1].Y) / 2f;
								}
								else
								{
									centerLabel.X = (centerBase[0].X + centerTop[0].X) / 2f;
									centerLabel.Y = (centerBase[0].Y + centerTop[0].Y) / 2f;
								}
								object[] centerInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								};
								labelPoints.Add(centerInfo);
							}
						}
					}
					DrawAreaRibbon(graphics, chart, chartSerie, lastPoint, edgePoints, seriesPoints);
					seriesPoints.Clear();
					edgePoints.Clear();
					BarChartLayout.PositionDataLabels(graphics, chart, labelPoints);
					labelPoints.Clear();
				}
			}
		}

		/// <summary>
		/// Date-axis counterpart of LayoutBar3D. Category x positions come from the unit offset of
		/// each parsed category from the axis minimum, and the category source is always method_0
		/// of the series collection, whatever axis group a series uses. Visiting order, heights,
		/// labels and drawing follow LayoutBar3D.
		/// </summary>
		private static void LayoutDateBar3D(
			IGraphicsContext graphics, 
			ChartModel chart, 
			float baseLine, 
			double baseValue)
		{
			SeriesCollection chartSerieCollection = chart.method_7();

			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			System.Collections.ArrayList edgePoints = new System.Collections.ArrayList();
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            
            int minUnit = (int)categoryAxis.MinValue;
			int maxUnit = (int)categoryAxis.MaxValue;
			int divisions = 0;
			bool axisBetweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if (axisBetweenCategories)
			{
				// The unit distance from minimum to maximum gives the gap count, plus one slot
				// when points sit between tick marks; a zero gap count on tick marks becomes 1.
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chart.vmethod_0()) + 1;
			}
			else
			{
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chart.vmethod_0());
				if (divisions == 0)
					divisions = 1;
			}
			float unitWidth = (float)(chart.method_13().Width / divisions);
			float depthWidth = unitWidth * depthRatio / (1f + gapDepthRatio);
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			System.Collections.IList seriesList = chartSerieCollection.method_16();
			// Category count and positions come from the parsed source, so each series is walked
			// over the same dates.
			System.Collections.ArrayList dataSource = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
			int categoryCount = dataSource.Count;
			if ((chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270))
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					int index = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
						index = seriesList.Count - 1 - index;
					if (chart.method_11().IsPlotOrderReversed)
						index = seriesList.Count - 1 - index;
					ChartSeries chartSerie = (ChartSeries)seriesList[index];
					int seriesIndex = chartSerie.Index;
					DataPointCollection points = chartSerie.method_9();
					DataPoint lastPoint = null;
					System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
					for (int j = 0; j < categoryCount; j++)
					{
						int position = j;
						if (chart.Rotation >= 180 && chart.Rotation < 270)
							position = categoryCount - 1 - position;
						// int.Parse reads the category at the visiting position, so reversed
						// rotations read the source from the end.
						int unit = int.Parse(dataSource[position].ToString());
						unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chart.vmethod_0());
						// The offset is measured from the axis minimum converted to int, as in the
						// 2D date variants.
						int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, (int)categoryAxis.MinValue, chart.vmethod_0());
						float offsetX = (float)(unitWidth * (double)offset);
						float x = chart.method_13().X + offsetX;
						if (axisBetweenCategories)
						{
							x += unitWidth / 2f;
						}
						int pointIndex = position;
						if (categoryAxis.IsPlotOrderReversed)
						{
							// A reversed category axis changes only which data point is read; the
							// x position stays tied to the category's date.
							pointIndex = categoryCount - 1 - position;
						}
						DataPoint point = points.method_1(pointIndex);
						seriesPoints.Add(point);
						double value = 0.0;
						if (point != null && point.imethod_0() == false)
						{
							value = point.YValue;
							lastPoint = point;
						}
						float height = (float)(baseValue - value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
						if (valueAxis.IsPlotOrderReversed)
						{
							height = 0f - height;
						}
						PointF[] basePoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(basePoints);
						PointF[] topPoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, height, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(topPoints);
						if (point != null && point.imethod_0() == false)
						{
							if (!chartSerie.method_38())
							{
								PointF labelPoint = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									labelPoint.X = (basePoints[1].X + topPoints[1].X) / 2f;
									labelPoint.Y = (basePoints[1].Y + topPoints[1].Y) / 2f;
								}
								else
								{
									labelPoint.X = (basePoints[0].X + topPoints[0].X) / 2f;
									labelPoint.Y = (basePoints[0].Y + topPoints[0].Y) / 2f;
								}
								object[] labelInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								};
								labelPoints.Add(labelInfo);
							}
							else if (pointIndex == 0)
							{
								float centerX = chart.method_13().Width / 2f;
								centerX = chart.method_13().X + centerX;
								double centerValue = 0.0;
								// The centred label uses the middle of the parsed categories to
								// choose data points, just as LayoutBar3D uses pointCount.
								if (categoryCount % 2 == 0)
								{
									DataPoint upperMiddle = points.method_1(categoryCount / 2);
									DataPoint lowerMiddle = points.method_1(categoryCount / 2 - 1);
									centerValue = (upperMiddle.YValue + lowerMiddle.YValue) / 2.0;
								}
								else
								{
									DataPoint middle = points.method_1(categoryCount / 2);
									centerValue = middle.YValue;
								}
								float centerHeight = (float)(baseValue - centerValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
								if (valueAxis.IsPlotOrderReversed)
								{
									centerHeight = 0f - centerHeight;
								}
								PointF[] centerBase = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF[] centerTop = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, centerHeight, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF centerLabel = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									centerLabel.X = (centerBase[1].X + centerTop[1].X) / 2f;
									centerLabel.Y = (centerBase[1].Y + centerTop[1].Y) / 2f;
								}
								else
								{
									centerLabel.X = (centerBase[0].X + centerTop[0].X) / 2f;
									centerLabel.Y = (centerBase[0].Y + centerTop[0].Y) / 2f;
								}
								object[] centerInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								};
								labelPoints.Add(centerInfo);
							}
						}
					}
					DrawAreaRibbon(graphics, chart, chartSerie, lastPoint, edgePoints, seriesPoints);
					seriesPoints.Clear();
					edgePoints.Clear();
					BarChartLayout.PositionDataLabels(graphics, chart, labelPoints);
					labelPoints.Clear();
				}
			}
			else if ((chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360))
			{
				for (int k = 0; k < seriesList.Count; k++)
				{
					// Forward series order for Rotation in [90, 180), reversed for [270, 360),
					// then flipped again by method_11 plot-order reversal.
					int index = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
						index = seriesList.Count - 1 - index;
					if (chart.method_11().IsPlotOrderReversed)
						index = seriesList.Count - 1 - index;
                    
					ChartSeries chartSerie = (ChartSeries)seriesList[index];
					int seriesIndex = chartSerie.Index;
					DataPointCollection points = chartSerie.method_9();
					DataPoint lastPoint = null;
					System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
					for (int l = 0; l < categoryCount; l++)
					{
						int position = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
							position = categoryCount - 1 - position;
						int unit = int.Parse(dataSource[position].ToString());
						unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chart.vmethod_0());
						int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, (int)categoryAxis.MinValue, chart.vmethod_0());
						float offsetX = (float)(unitWidth * (double)offset);
						float x = chart.method_13().X + offsetX;
						if (axisBetweenCategories)
						{
							x += unitWidth / 2f;
						}
						int pointIndex = position;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - position;
						}
						DataPoint point = points.method_1(pointIndex);
						seriesPoints.Add(point);
						double value = 0.0;
						if (point != null && point.imethod_0() == false)
						{
							value = point.YValue;
							lastPoint = point;
						}
						float height = (float)(baseValue - value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
						if (valueAxis.IsPlotOrderReversed)
						{
							height = 0f - height;
						}
						PointF[] basePoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(basePoints);
						PointF[] topPoints = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, height, x, depthWidth, seriesIndex + 1, seriesList.Count);
						edgePoints.Add(topPoints);
						if (point != null && point.imethod_0() == false)
						{
							if (!chartSerie.method_38())
							{
								PointF labelPoint = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									labelPoint.X = (basePoints[1].X + topPoints[1].X) / 2f;
									labelPoint.Y = (basePoints[1].Y + topPoints[1].Y) / 2f;
								}
								else
								{
									labelPoint.X = (basePoints[0].X + topPoints[0].X) / 2f;
									labelPoint.Y = (basePoints[0].Y + topPoints[0].Y) / 2f;
								}
								object[] labelInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									labelPoint
								};
								labelPoints.Add(labelInfo);
							}
							else if (pointIndex == 0)
							{
								float centerX = chart.method_13().Width / 2f;
								centerX = chart.method_13().X + centerX;
								double centerValue = 0.0;
								if (categoryCount % 2 == 0)
								{
									DataPoint upperMiddle = points.method_1(categoryCount / 2);
									DataPoint lowerMiddle = points.method_1(categoryCount / 2 - 1);
									centerValue = (upperMiddle.YValue + lowerMiddle.YValue) / 2.0;
								}
								else
								{
									DataPoint middle = points.method_1(categoryCount / 2);
									centerValue = middle.YValue;
								}
								float centerHeight = (float)(baseValue - centerValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
								if (valueAxis.IsPlotOrderReversed)
								{
									centerHeight = 0f - centerHeight;
								}
								PointF[] centerBase = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, 0f, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF[] centerTop = BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, centerHeight, centerX, depthWidth, seriesIndex + 1, seriesList.Count);
								PointF centerLabel = new PointF(0f, 0f);
								if (chart.Rotation >= 90 && chart.Rotation < 270)
								{
									centerLabel.X = (centerBase[1].X + centerTop[1].X) / 2f;
									centerLabel.Y = (centerBase[1].Y + centerTop[1].Y) / 2f;
								}
								else
								{
									centerLabel.X = (centerBase[0].X + centerTop[0].X) / 2f;
									centerLabel.Y = (centerBase[0].Y + centerTop[0].Y) / 2f;
								}
								object[] centerInfo = new object[3]
								{
									seriesIndex,
									pointIndex,
									centerLabel
								};
								labelPoints.Add(centerInfo);
							}
						}
					}
					DrawAreaRibbon(graphics, chart, chartSerie, lastPoint, edgePoints, seriesPoints);
					seriesPoints.Clear();
					edgePoints.Clear();
					BarChartLayout.PositionDataLabels(graphics, chart, labelPoints);
					labelPoints.Clear();
				}
			}
		}

		/// <summary>
		/// Draws a stacked or 100 percent stacked 3D area chart. It builds layer 0 of depth edges
		/// at baseLine, then one layer per series at the stacked height, each resting on the
		/// previous layer. DrawStacked3DAreas draws the faces between layers and
		/// BarChartLayout.PositionDataLabels places the labels. The series order from method_16 is
		/// the stacking order.
		/// </summary>
		internal static void LayoutStacked3D(
			IGraphicsContext graphics, 
			ChartModel chart, 
			float baseLine, 
			double baseValue, 
			int pointCount, 
			bool percentStacked)
		{
			if (pointCount < 2)
				return;
            
            SeriesCollection chartSerieCollection = chart.method_7();

			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			if (categoryAxis.CategoryType == AxisCategoryType.const_2)
			{
				LayoutDateStacked3D(graphics, chart, baseLine, baseValue, percentStacked);
				return;
			}

			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			// zeroLine is computed from chart.method_13's Y and height: with Y 300, height 200 and
			// a span of 0..100 it is 100 + 200 = 300; with -50..50 it is 200. A reversed value
			// axis subtracts the share from Y instead.
			float zeroLine = 0f;
			if (!valueAxis.IsPlotOrderReversed)
			{
				zeroLine = (float)(chart.method_13().Y - chart.method_13().Height) + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
			}
			else
			{
				zeroLine = (float)chart.method_13().Y - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
			}
			
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			int divisions = 0;
			bool axisBetweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if (axisBetweenCategories)
			{
				divisions = pointCount;
			}
			else
			{
				divisions = pointCount - 1;
				if (divisions == 0)
				{
					divisions = 1;
				}
			}
			float categoryWidth = chart.method_13().Width / divisions;
			float depthWidth = categoryWidth * depthRatio / (1.0f + gapDepthRatio);
			// layers[0] is the base layer and layers[j + 1] belongs to series j;
			// DrawStacked3DAreas relies on this offset.
			System.Collections.ArrayList layers = new System.Collections.ArrayList();
			System.Collections.ArrayList baseEdges = new System.Collections.ArrayList();
			for (int i = 0; i < pointCount; i++)
			{
				float x = (float)chart.method_13().X + categoryWidth * (float)i;
				if (axisBetweenCategories)
				{
					x += categoryWidth / 2f;
				}
				// The base edge for each category is built at baseLine with GetDepthEdgePoints,
				// giving a front and back corner pair.
				PointF[] edge = GetDepthEdgePoints(chart, x, depthWidth, baseLine, graphics);
				baseEdges.Add(edge);
			}
			layers.Add(baseEdges);
			System.Collections.IList seriesList = chartSerieCollection.method_16();
			// lastPoints[j] keeps the last present point of series j for that layer's formats;
			// layerPoints[j] keeps the data points in category order.
			DataPoint[] lastPoints = new DataPoint[seriesList.Count];
			System.Collections.ArrayList[] layerPoints = new System.Collections.ArrayList[seriesList.Count];
			System.Collections.ArrayList previousEdges = null;
			for (int j = 0; j < seriesList.Count; j++)
			{
                ChartSeries chartSerie = (ChartSeries)seriesList[j];
				int index = chartSerie.Index;
				// The stack position is the place in seriesList, so series j rests on series 0 to
				// j - 1.
				int stackPosition = j;
				DataPointCollection points = chartSerie.method_9();
				System.Collections.ArrayList edges = new System.Collections.ArrayList();
				// The first series rests on the base layer; later ones rest on the edges just
				// built for the previous series.
				if (j == 0)
				{
					previousEdges = baseEdges;
				}
				System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
				for (int k = 0; k < pointCount; k++)
				{
					int position = k;
					float x = categoryWidth * (float)position;
					x = chart.method_13().X + x;
					if (axisBetweenCategories)
					{
						x += categoryWidth / 2f;
					}
					int pointIndex = position;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = pointCount - 1 - position;
					}
					DataPoint point = points.method_1(pointIndex);
					seriesPoints.Add(point);
					// A missing point keeps a stacked value of 0, so its edge falls to zeroLine
					// instead of resting on the series below.
					double yValue = 0.0;
					double stackedValue = 0.0;
					double total = 0.0;
					// Here a present but flagged point still stacks; only null points are left
					// out.
					if (point != null)
					{
						lastPoints[j] = point;
						yValue = point.YValue;
						stackedValue = yValue;
						for (int l = 0; l < stackPosition; l++)
						{
							DataPoint point2 = ((ChartSeries)seriesList[l]).method_9().method_1(pointIndex);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								stackedValue += yValue2;
							}
						}
					}
					// The total sums absolute values over all series at the category, for the
					// percent scale.
					for (int m = 0; m < seriesList.Count; m++)
					{
						DataPoint point3 = ((ChartSeries)seriesList[m]).method_9().method_1(pointIndex);
						if (point3 != null)
						{
							double yValue3 = point3.YValue;
							total += Math.Abs(yValue3);
						}
					}
					float height;
					if (!percentStacked)
					{
						height = (float)Math.Abs(stackedValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
					}
					else
					{
						// In percent mode a zero total reuses the lower layer's edge, so the layer
						// lies flat on the one below; no label is made for that category.
						if (total == 0.0)
						{
							edges.Add(previousEdges[k]);
							continue;
						}
						height = (float)Math.Abs(stackedValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
					}
					// Height becomes an absolute row: positive stacked values go above zeroLine
					// and zero or negative ones below it, mirrored on a reversed value axis.
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (stackedValue <= 0.0)
						{
							height = zeroLine + height;
						}
						else
						{
							height = zeroLine - height;
						}
					}
					else if (stackedValue <= 0.0)
					{
						height = zeroLine - height;
					}
					else
					{
						height = zeroLine + height;
					}
					// The top edge is built the same way as the base edge, at the stacked row.
					PointF[] topEdges = GetDepthEdgePoints(chart, x, depthWidth, height, graphics);
					edges.Add(topEdges);
					if (point != null && point.imethod_0() == false)
					{
						if (!chartSerie.method_38())
						{
							PointF labelPoint = new PointF(0f, 0f);
							// Each label sits at the top edge's x, halfway in height between the
							// lower layer and this layer, using corner 1 for Rotation in [90, 270)
							// and corner 0 otherwise.
							PointF[] belowEdges = (PointF[])previousEdges[k];
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								labelPoint.X = topEdges[1].X;
								labelPoint.Y = (belowEdges[1].Y + topEdges[1].Y) / 2f;
							}
							else
							{
								labelPoint.X = topEdges[0].X;
								labelPoint.Y = (belowEdges[0].Y + topEdges[0].Y) / 2f;
							}
							object[] labelInfo = new object[3]
							{
								index,
								pointIndex,
								labelPoint
							};
							labelPoints.Add(labelInfo);
						}
						else if (position == pointCount - 1)
						{
							// The centred label is made once the last category is reached, when
							// all of this layer's edges exist. It averages four corners from two
							// categories: indexes 1 and 2 for 4 points, or 1 and 3 for 5, skipping
							// the middle one.
							PointF[] leftTop = (PointF[])edges[pointCount / 2 - 1];
							PointF[] rightTop = (PointF[])edges[pointCount / 2];
							PointF[] leftBottom = (PointF[])previousEdges[pointCount / 2 - 1];
							PointF[] rightBottom = (PointF[])previousEdges[pointCount / 2];
							// For an odd count the right-hand pair moves one category further so
							// the two pairs straddle the middle category.
							if (pointCount % 2 != 0)
							{
								rightTop = (PointF[])edges[pointCount / 2 + 1];
								rightBottom = (PointF[])previousEdges[pointCount / 2 + 1];
							}
							PointF centerLabel = new PointF(0f, 0f);
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								centerLabel.X = (leftTop[1].X + leftBottom[1].X + rightTop[1].X + rightBottom[1].X) / 4f;
								centerLabel.Y = (leftTop[1].Y + leftBottom[1].Y + rightTop[1].Y + rightBottom[1].Y) / 4f;
							}
							else
							{
								centerLabel.X = (leftTop[0].X + leftBottom[0].X + rightTop[0].X + rightBottom[0].X) / 4f;
								centerLabel.Y = (leftTop[0].Y + leftBottom[0].Y + rightTop[0].Y + rightBottom[0].Y) / 4f;
							}
							// The centred label is filed under point index 0.
							object[] centerInfo = new object[3]
							{
								index,
								0,
								centerLabel
							};
							labelPoints.Add(centerInfo);
						}
					}
				}
				layers.Add(edges);
				layerPoints[j] = seriesPoints;
				// This layer becomes the floor for the next series.
				previousEdges = edges;
			}
			// Faces are drawn for all layers first; labels are placed afterwards so they are drawn
			// on top.
			DrawStacked3DAreas(graphics, chart, seriesList, lastPoints, layers, layerPoints);
			BarChartLayout.PositionDataLabels(graphics, chart, labelPoints);
		}

		/// <summary>
		/// Date-axis counterpart of LayoutStacked3D. Category positions come from parsed unit
		/// offsets of method_0's source, and a point flagged by imethod_0 is left out of the
		/// stacking and of lastPoints. Per the existing note, a flagged current point also leaves
		/// that category's total at 0, which in percent mode lays the layer flat on the one below.
		/// </summary>
		internal static void LayoutDateStacked3D(
			IGraphicsContext graphics, 
			ChartModel chart, 
			float baseLine, 
			double baseValue, 
			bool percentStacked)
		{
			SeriesCollection chartSerieCollection = chart.method_7();

			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();

			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = chart.GapDepth / 100f;
			float zeroLine = 0f;
			if (!valueAxis.IsPlotOrderReversed)
			{
				zeroLine = (float)(chart.method_13().Y - chart.method_13().Height) + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
			}
			else
			{
				zeroLine = (float)chart.method_13().Y - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
			}
			
			System.Collections.ArrayList labelPoints = new System.Collections.ArrayList();
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            int minUnit = (int)categoryAxis.MinValue;
			int maxUnit = (int)categoryAxis.MaxValue;
			int divisions = 0;
			bool axisBetweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if (axisBetweenCategories)
			{
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chart.vmethod_0()) + 1;
			}
			else
			{
				divisions = AxisScaleHelper2.smethod_30(baseUnit, maxUnit, minUnit, chart.vmethod_0());
				if (divisions == 0)
				{
					divisions = 1;
				}
			}
			float unitWidth = (float)(chart.method_13().Width / divisions);
			float depthWidth = unitWidth * depthRatio / (1.0f + gapDepthRatio);
			// The category source and its count drive both the base layer and every series layer,
			// so all layers have the same number of edges.
			System.Collections.ArrayList dataSource = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
			int categoryCount = dataSource.Count;
			System.Collections.ArrayList layers = new System.Collections.ArrayList();
			System.Collections.ArrayList baseEdges = new System.Collections.ArrayList();
			// Base edges are placed at each category's unit offset, so base and series edges share
			// x positions.
			for (int i = 0; i < categoryCount; i++)
			{
				int unit = int.Parse(dataSource[i].ToString());
				unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chart.vmethod_0());
				int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, (int)categoryAxis.MinValue, chart.vmethod_0());
				float offsetX = (float)(unitWidth * (double)offset);
				float x = (float)chart.method_13().X + offsetX;
				if (axisBetweenCategories)
				{
					x += unitWidth / 2f;
				}
				PointF[] edge = GetDepthEdgePoints(chart, x, depthWidth, baseLine, graphics);
				baseEdges.Add(edge);
			}
			layers.Add(baseEdges);
			System.Collections.IList seriesList = chartSerieCollection.method_16();
			DataPoint[] lastPoints = new DataPoint[seriesList.Count];
			System.Collections.ArrayList[] layerPoints = new System.Collections.ArrayList[seriesList.Count];
			System.Collections.ArrayList previousEdges = null;
			for (int j = 0; j < seriesList.Count; j++)
			{
				ChartSeries chartSerie = (ChartSeries)seriesList[j];
				int index = chartSerie.Index;
				int stackPosition = j;
				DataPointCollection points = chartSerie.method_9();
				System.Collections.ArrayList edges = new System.Collections.ArrayList();
				if (j == 0)
				{
					previousEdges = baseEdges;
				}
				System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
				for (int k = 0; k < categoryCount; k++)
				{
					int position = k;
					int unit = int.Parse(dataSource[position].ToString());
					unit = AxisScaleHelper2.smethod_33(baseUnit, unit, chart.vmethod_0());
					int offset = AxisScaleHelper2.smethod_30(baseUnit, unit, (int)categoryAxis.MinValue, chart.vmethod_0());
					float offsetX = (float)(unitWidth * (double)offset);
					float x = (float)chart.method_13().X + offsetX;
					if (axisBetweenCategories)
					{
						x += unitWidth / 2f;
					}
					int pointIndex = position;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - position;
					}
					DataPoint point = points.method_1(pointIndex);
					seriesPoints.Add(point);
					double yValue = 0.0;
					double stackedValue = 0.0;
					double total = 0.0;
					// Unlike LayoutStacked3D, a flagged point gets stacked value 0 and its edge
					// drops to zeroLine.
					if (point != null && point.imethod_0() == false)
					{
						lastPoints[j] = point;
						yValue = point.YValue;
						stackedValue = yValue;
						for (int l = 0; l < stackPosition; l++)
						{
							DataPoint point2 = ((ChartSeries)seriesList[l]).method_9().method_1(pointIndex);
							if (point2 != null)
							{
								double yValue2 = point2.YValue;
								stackedValue += yValue2;
							}
						}
					}
					for (int m = 0; m < seriesList.Count; m++)
					{
						DataPoint point3 = ((ChartSeries)seriesList[m]).method_9().method_1(pointIndex);
						// This test checks the current series' point, not point3; a missing current
						// point counts as unflagged.
						if (point3 != null && (point == null || point.imethod_0() == false))
						{
							double yValue3 = point3.YValue;
							total += Math.Abs(yValue3);
						}
					}
					float height;
					if (!percentStacked)
					{
						height = (float)Math.Abs(stackedValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
					}
					else
					{
						// A zero total reuses the lower layer's edge; in percent mode this happens
						// for every category whose current point is flagged.
						if (total == 0.0)
						{
							edges.Add(previousEdges[k]);
							continue;
						}
						height = (float)Math.Abs(stackedValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
					}
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (stackedValue <= 0.0)
						{
							height = zeroLine + height;
						}
						else
						{
							height = zeroLine - height;
						}
					}
					else if (stackedValue <= 0.0)
					{
						height = zeroLine - height;
					}
					else
					{
						height = zeroLine + height;
					}
					PointF[] topEdges = GetDepthEdgePoints(chart, x, depthWidth, height, graphics);
					edges.Add(topEdges);
					if (point != null && point.imethod_0() == false)
					{
						if (!chartSerie.method_38())
						{
							PointF labelPoint = new PointF(0f, 0f);
							PointF[] belowEdges = (PointF[])previousEdges[k];
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								labelPoint.X = topEdges[1].X;
								labelPoint.Y = (belowEdges[1].Y + topEdges[1].Y) / 2f;
							}
							else
							{
								labelPoint.X = topEdges[0].X;
								labelPoint.Y = (belowEdges[0].Y + topEdges[0].Y) / 2f;
							}
							object[] labelInfo = new object[3]
							{
								index,
								pointIndex,
								labelPoint
							};
							labelPoints.Add(labelInfo);
						}
						else if (position == categoryCount - 1)
						{
							PointF[] leftTop = (PointF[])edges[categoryCount / 2 - 1];
							PointF[] rightTop = (PointF[])edges[categoryCount / 2];
							PointF[] leftBottom = (PointF[])previousEdges[categoryCount / 2 - 1];
							PointF[] rightBottom = (PointF[])previousEdges[categoryCount / 2];
							if (categoryCount % 2 != 0)
							{
								rightTop = (PointF[])edges[categoryCount / 2 + 1];
								rightBottom = (PointF[])previousEdges[categoryCount / 2 + 1];
							}
							PointF centerLabel = new PointF(0f, 0f);
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								centerLabel.X = (leftTop[1].X + leftBottom[1].X + rightTop[1].X + rightBottom[1].X) / 4f;
								centerLabel.Y = (leftTop[1].Y + leftBottom[1].Y + rightTop[1].Y + rightBottom[1].Y) / 4f;
							}
							else
							{
								centerLabel.X = (leftTop[0].X + leftBottom[0].X + rightTop[0].X + rightBottom[0].X) / 4f;
								centerLabel.Y = (leftTop[0].Y + leftBottom[0].Y + rightTop[0].Y + rightBottom[0].Y) / 4f;
							}
							object[] centerInfo = new object[3]
							{
								index,
								0,
								centerLabel
							};
							labelPoints.Add(centerInfo);
						}
					}
				}
				previousEdges = edges;
				layers.Add(edges);
				layerPoints[j] = seriesPoints;
			}
			DrawStacked3DAreas(graphics, chart, seriesList, lastPoints, layers, layerPoints);
			BarChartLayout.PositionDataLabels(graphics, chart, labelPoints);
		}

		/// <summary>
		/// Draws one 3D area ribbon from paired base and top depth edges, one pair per category,
		/// using the formats of point, the series' last real point. Per-point corners are recorded
		/// first; then each gap between categories gets base and top quads, split where the ribbon
		/// crosses the base, and finally DrawRibbonFace draws the whole front or back face.
		/// </summary>
		private static void DrawAreaRibbon(
			IGraphicsContext graphics, 
			ChartModel chart, 
			ChartSeries chartSerie, 
			DataPoint point, 
			System.Collections.IList edgePoints, 
			System.Collections.ArrayList seriesPoints)
		{
			// seriesPoints and the edge pairs share positions, so category i's base and top
			// corners sit at 2i and 2i + 1 and are copied into arrayList_2 and arrayList_0.
			for (int i = 0; i < seriesPoints.Count; i++)
			{
				DataPoint point2 = (DataPoint)seriesPoints[i];
				if (point2 != null)
				{
					PointF[] topEdge = (PointF[])edgePoints[i * 2 + 1];
					PointF[] baseEdge = (PointF[])edgePoints[i * 2];
					for (int j = 0; j < topEdge.Length; j++)
					{
						point2.arrayList_0.Add(topEdge[j]);
						point2.arrayList_2.Add(baseEdge[j]);
					}
				}
			}
			// Fewer than four edge arrays means fewer than two categories, so there is no segment
			// to draw.
			if (edgePoints.Count < 4)
				return;
			int count = edgePoints.Count / 2;
			// A series with no real point leaves point null and draws nothing, although its
			// corners were still recorded above.
			if (point == null)
				return;

			// The edges are split into four polylines: corner 0 of each base and top edge forms
			// the front pair, corner 1 the back pair.
			PointF[] baseFront = new PointF[count];
			PointF[] baseBack = new PointF[count];
			PointF[] topFront = new PointF[count];
			PointF[] topBack = new PointF[count];

			for (int k = 0; k < edgePoints.Count; k += 2)
			{
				PointF[] baseEdge = (PointF[])edgePoints[k];
				PointF[] topEdge = (PointF[])edgePoints[k + 1];
				baseFront[k / 2] = baseEdge[0];
				baseBack[k / 2] = baseEdge[1];
				topFront[k / 2] = topEdge[0];
				topBack[k / 2] = topEdge[1];
			}
			
			// Each pass handles the segment between categories l - 1 and l.
			for (int l = 1; l < count; l++)
			{
				PointF[] faces = new PointF[8];
				PointF planePoint;
                // If the front top line crosses the front base line inside the segment, the ribbon
                // passes through its base there.
                bool frontCrosses = TryGetIntersection(baseFront[l - 1], baseFront[l], topFront[l - 1], topFront[l], out planePoint);
				
				if (frontCrosses)
				{
					PointF planePoint2;
                    // The segment is split only when the back lines also cross; if the front
                    // crosses but the back does not, the segment draws no quads.
                    bool backCrosses = TryGetIntersection(baseBack[l - 1], baseBack[l], topBack[l - 1], topBack[l], out planePoint2);
					if (backCrosses)
					{
						// The split produces two 8-point sets: base quad first, top quad second,
						// meeting at the crossing points.
						faces[0] = baseFront[l - 1];
						faces[1] = planePoint;
						faces[2] = planePoint2;
						faces[3] = baseBack[l - 1];
						faces[4] = topFront[l - 1];
						faces[5] = planePoint;
						faces[6] = planePoint2;
						faces[7] = topBack[l - 1];
						DrawSegmentFaces(graphics, chart, point, faces);
						// The second half runs from the crossing points to category l.
						faces[0] = planePoint;
						faces[1] = baseFront[l];
						faces[2] = baseBack[l];
						faces[3] = planePoint2;
						faces[4] = planePoint;
						faces[5] = topFront[l];
						faces[6] = topBack[l];
						faces[7] = planePoint2;
						DrawSegmentFaces(graphics, chart, point, faces);
					}
					// Split segments skip the unsplit drawing below.
					continue;
				}
				// An unsplit segment is one base quad (front l - 1, front l, back l, back l - 1)
				// and the matching top quad.
				faces[0] = baseFront[l - 1];
				faces[1] = baseFront[l];
				faces[2] = baseBack[l];
				faces[3] = baseBack[l - 1];
				faces[4] = topFront[l - 1];
				faces[5] = topFront[l];
				faces[6] = topBack[l];
				faces[7] = topBack[l - 1];
				DrawSegmentFaces(graphics, chart, point, faces);
			}
			// The front or back face spans the whole ribbon and is drawn after all segment quads.
			DrawRibbonFace(graphics, chart, point, baseFront, baseBack, topFront, topBack);
		}

		/// <summary>
		/// Tests whether the segment p1 to p2 and the segment p3 to p4 cross strictly inside both.
		/// Each line is written as y = slope * x + offset, so vertical segments or equal slopes
		/// return false. Example: (0,0)-(10,10) and (0,10)-(10,0) have slopes 1 and -1, meet at x =
		/// 10 / 2 = 5, y = 5, and 0 &lt; 5 &lt; 10 for both, so the result is true.
		/// </summary>
		private static bool TryGetIntersection(
			PointF point1, 
			PointF point2, 
			PointF point3, 
			PointF point4, 
			out PointF crossPoint)
		{
			// crossPoint stays (0,0) on the early false returns; when the lines are not parallel
			// it holds their intersection even if the result is false.
			crossPoint = new PointF(0f, 0f);
			if (point1.X != point2.X && point3.X != point4.X)
			{
				float slope1 = (point1.Y - point2.Y) / (point1.X - point2.X);
				float offset1 = point1.Y - slope1 * point1.X;
				float slope2 = (point3.Y - point4.Y) / (point3.X - point4.X);
				float offset2 = point3.Y - slope2 * point3.X;
				if (slope1 == slope2)
				{
					return false;
				}
				crossPoint.X = (offset2 - offset1) / (slope1 - slope2);
				crossPoint.Y = slope1 * crossPoint.X + offset1;
				// Both segments must run in the same X direction and contain the crossing
				// strictly; a crossing at an endpoint or segments with opposite directions give
				// false.
				if ((point1.X < crossPoint.X && point2.X > crossPoint.X && point3.X < crossPoint.X && point4.X > crossPoint.X) || (point1.X > crossPoint.X && point2.X < crossPoint.X && point3.X > crossPoint.X && point4.X < crossPoint.X))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Draws the base and top quads of one ribbon segment and its side quad, in an order chosen
		/// by Elevation and by which quad lies lower. lastPoints must hold eight corners: 0 to 3
		/// for the base quad and 4 to 7 for the top quad. The quads go to the point's method_3
		/// format with factor 2/3 and then to method_4, and the side goes with factor 0.5.
		/// </summary>
		private static void DrawSegmentFaces(
			IGraphicsContext graphics, 
			ChartModel chartGroup, 
			DataPoint chartPoint, 
			PointF[] lastPoints)
		{
			BrushFactory chartLineFormat = chartPoint.method_3();

			// Compares summed Y: baseBelowTop is true when the base corners have the larger total
			// Y, that is, the lower position in screen coordinates.
			bool baseBelowTop = lastPoints[0].Y + lastPoints[1].Y + lastPoints[2].Y + lastPoints[3].Y > lastPoints[4].Y + lastPoints[5].Y + lastPoints[6].Y + lastPoints[7].Y;
			// With Elevation above 0, the base quad is drawn first when it is lower and the top
			// quad first otherwise; the quad drawn second covers the first where they overlap.
			if (chartGroup.Elevation > 0)
			{
				if (baseBelowTop)
				{
					GraphicsPath basePath = new GraphicsPath();
					basePath.AddPolygon(new PointF[4]
					{
						lastPoints[0],
						lastPoints[1],
						lastPoints[2],
						lastPoints[3]
					});
					chartLineFormat.method_11(basePath, 2f / 3f);
					chartPoint.method_4().method_11(basePath);
					GraphicsPath topPath = new GraphicsPath();
					topPath.AddPolygon(new PointF[4]
					{
						lastPoints[4],
						lastPoints[5],
						lastPoints[6],
						lastPoints[7]
					});
					chartLineFormat.method_11(topPath, 2f / 3f);
					chartPoint.method_4().method_11(topPath);
				}
				else
				{
					GraphicsPath topPath = new GraphicsPath();
					topPath.AddPolygon(new PointF[4]
					{
						lastPoints[4],
						lastPoints[5],
						lastPoints[6],
						lastPoints[7]
					});
					chartLineFormat.method_11(topPath, 2f / 3f);
					chartPoint.method_4().method_11(topPath);
					GraphicsPath basePath = new GraphicsPath();
					basePath.AddPolygon(new PointF[4]
					{
						lastPoints[0],
						lastPoints[1],
						lastPoints[2],
						lastPoints[3]
					});
					chartLineFormat.method_11(basePath, 2f / 3f);
					chartPoint.method_4().method_11(basePath);
				}
			}
			else
			{
				// At Elevation 0 or below the order is inverted: the base quad goes first only
				// when it is not lower.
				if (!baseBelowTop)
				{
					GraphicsPath basePath = new GraphicsPath();
					basePath.AddPolygon(new PointF[4]
					{
						lastPoints[0],
						lastPoints[1],
						lastPoints[2],
						lastPoints[3]
					});
					chartLineFormat.method_11(basePath, 2f / 3f);
					chartPoint.method_4().method_11(basePath);
					GraphicsPath topPath = new GraphicsPath();
					topPath.AddPolygon(new PointF[4]
					{
						lastPoints[4],
						lastPoints[5],
						lastPoints[6],
						lastPoints[7]
					});
					chartLineFormat.method_11(topPath, 2f / 3f);
					chartPoint.method_4().method_11(topPath);
				}
				else
				{
					GraphicsPath topPath = new GraphicsPath();
					topPath.AddPolygon(new PointF[4]
					{
						lastPoints[4],
						lastPoints[5],
						lastPoints[6],
						lastPoints[7]
					});
					chartLineFormat.method_11(topPath, 2f / 3f);
					chartPoint.method_4().method_11(topPath);
					GraphicsPath basePath = new GraphicsPath();
					basePath.AddPolygon(new PointF[4]
					{
						lastPoints[0],
						lastPoints[1],
						lastPoints[2],
						lastPoints[3]
					});
					chartLineFormat.method_11(basePath, 2f / 3f);
					chartPoint.method_4().method_11(basePath);
				}
			}
			// All four Rotation branches build the same quad from corners 1, 2, 6 and 5, the face
			// at category l, so the side is drawn for any Rotation up to 360.
			if (chartGroup.Rotation > 90 && chartGroup.Rotation <= 180)
            {
                GraphicsPath sidePath = new GraphicsPath();
                sidePath.AddPolygon(new PointF[4]
				{
					lastPoints[1],
					lastPoints[2],
					lastPoints[6],
					lastPoints[5]
				});
				chartLineFormat.method_11(sidePath, 0.5f);
				chartPoint.method_4().method_11(sidePath);
			}
			else if (chartGroup.Rotation > 180 && chartGroup.Rotation <= 270)
			{
				GraphicsPath sidePath = new GraphicsPath();
				sidePath.AddPolygon(new PointF[4]
				{
					lastPoints[1],
					lastPoints[2],
					lastPoints[6],
					lastPoints[5]
				});
				chartLineFormat.method_11(sidePath, 0.5f);
				chartPoint.method_4().method_11(sidePath);
			}
			else if (chartGroup.Rotation > 270 && chartGroup.Rotation < 360)
			{
				GraphicsPath sidePath = new GraphicsPath();
				sidePath.AddPolygon(new PointF[4]
				{
					lastPoints[1],
					lastPoints[2],
					lastPoints[6],
					lastPoints[5]
				});
				chartLineFormat.method_11(sidePath, 0.5f);
				chartPoint.method_4().method_11(sidePath);
			}
			else if (chartGroup.Rotation <= 90 || chartGroup.Rotation == 360)
			{
				GraphicsPath sidePath = new GraphicsPath();
				sidePath.AddPolygon(new PointF[4]
				{
					lastPoints[1],
					lastPoints[2],
					lastPoints[6],
					lastPoints[5]
				});
				chartLineFormat.method_11(sidePath, 0.5f);
				chartPoint.method_4().method_11(sidePath);
			}
		}

		/// <summary>
		/// Draws the full-length front or back face of a ribbon, chosen by Rotation. The polygon
		/// runs along the base corners left to right and back along the top corners, and goes to
		/// the point's method_3 format through method_10 and then to method_4 through method_11.
		/// </summary>
		private static void DrawRibbonFace(
			IGraphicsContext graphics, 
			ChartModel chartGroup, 
			DataPoint chartPoint, 
			PointF[] baseFront, 
			PointF[] baseBack, 
			PointF[] topFront, 
			PointF[] topBack)
		{
			BrushFactory chartLineFormat = chartPoint.method_3();
			
			// The outer test holds for Rotation in (90, 270] or above 360; only (90, 270] draws
			// the back face, while larger rotations return without drawing.
			if (chartGroup.Rotation > 90 && chartGroup.Rotation != 360 && (chartGroup.Rotation <= 270 || chartGroup.Rotation >= 360))
            {
				// The back face uses baseBack and topBack, with the top reversed so the outline
				// closes without crossing itself.
				if ((chartGroup.Rotation > 90 && chartGroup.Rotation <= 180) || (chartGroup.Rotation > 180 && chartGroup.Rotation <= 270))
				{
					PointF[] backFace = new PointF[baseBack.Length * 2];
					for (int j = 0; j < baseBack.Length; j++)
					{
						backFace[j] = baseBack[j];
						backFace[backFace.Length - 1 - j] = topBack[j];
					}
					GraphicsPath backPath = new GraphicsPath();
					backPath.AddPolygon(backFace);
					chartLineFormat.method_10(backPath);
					chartPoint.method_4().method_11(backPath);
				}
				return;
			}
			// Rotation up to 90, exactly 360, or in (270, 360) draws the front face from baseFront
			// and topFront.
			PointF[] frontFace = new PointF[baseFront.Length * 2];
			for (int k = 0; k < baseFront.Length; k++)
			{
				frontFace[k] = baseFront[k];
				frontFace[frontFace.Length - 1 - k] = topFront[k];
			}
			GraphicsPath frontPath = new GraphicsPath();
			frontPath.AddPolygon(frontFace);
			chartLineFormat.method_10(frontPath);
			chartPoint.method_4().method_11(frontPath);
		}

        /// <summary>
        /// Returns a two-corner depth edge at xPixel and height floatBase. Its distance from
        /// chart.method_13().method_3() is doubled and passed to GetCornerPoint: x at or left of
        /// that value uses corners 0 and 3, x to the right uses 1 and 2. Example: method_3 200 and
        /// x 150 give 100 with corners 0 and 3.
        /// </summary>
        private static PointF[] GetDepthEdgePoints(ChartModel chart, float xPixel, float widthOfSeries, float floatBase, IGraphicsContext graphics)
        {
            PointF[] pointFs = new PointF[2];
            float halfOfDeep = chart.method_13().method_3();
            if (xPixel <= halfOfDeep)
            {
                float deep0 = 2.0f * (halfOfDeep - xPixel);
                pointFs[0] = BarChartLayout.GetCornerPoint(chart, floatBase, deep0, widthOfSeries, 0);
                pointFs[1] = BarChartLayout.GetCornerPoint(chart, floatBase, deep0, widthOfSeries, 3);
            }
            else
            {
                float deep0 = 2.0f * (xPixel - halfOfDeep);
                pointFs[0] = BarChartLayout.GetCornerPoint(chart, floatBase, deep0, widthOfSeries, 1);
                pointFs[1] = BarChartLayout.GetCornerPoint(chart, floatBase, deep0, widthOfSeries, 2);
            }
            return pointFs;
        }

		/// <summary>
		/// Draws stacked 3D layers. pointsList holds the base layer followed by one layer per
		/// series, chartPoint the formatting point for each series and adjustPoints each series'
		/// data points. It records corners on points, draws the top faces of the highest layer,
		/// then a side face and a front or back face between each pair of adjacent layers.
		/// </summary>
		private static void DrawStacked3DAreas(
			IGraphicsContext graphics, 
			ChartModel chartGroup, 
			System.Collections.IList chartSerie, 
			DataPoint[] chartPoint, 
			System.Collections.IList pointsList, 
			System.Collections.ArrayList[] adjustPoints)
		{
			// adjustPoints[i] pairs with layer i + 1, because layer 0 is the base.
			for (int i = 0; i < adjustPoints.Length; i++)
			{
				System.Collections.ArrayList seriesPoints = adjustPoints[i];
				System.Collections.IList layerEdges = (System.Collections.IList)pointsList[i + 1];
				// Each point's base corners come from the base layer rather than from the layer
				// directly below.
				System.Collections.IList baseEdges = (System.Collections.IList)pointsList[0];
				for (int j = 0; j < seriesPoints.Count; j++)
				{
					DataPoint point = (DataPoint)seriesPoints[j];
					if (point == null)
						continue;
					PointF[] topEdge = (PointF[])layerEdges[j];
					PointF[] baseEdge = (PointF[])baseEdges[j];
					for (int k = 0; k < topEdge.Length; k++)
					{
						// Missing points are skipped above; each present point records its
						// top and base corners.
						point.arrayList_0.Add(topEdge[k]);
						point.arrayList_2.Add(baseEdge[k]);
					}
				}
			}
			// Without at least one series layer above the base there is nothing to draw.
			if (pointsList.Count < 2)
				return;
			System.Collections.IList baseLayer = (System.Collections.IList)pointsList[0];
			if (pointsList.Count >= 2)
			{
				System.Collections.IList topLayer = (System.Collections.IList)pointsList[pointsList.Count - 1];
				for (int l = 1; l < baseLayer.Count; l++)
				{
					// Top faces are drawn only when Elevation is at least 0; lower elevations skip
					// them.
					if (chartGroup.Elevation >= 0)
					{
						int topIndex = pointsList.Count - 1;
						// The top faces use the formats of the highest series; its entry in
						// chartPoint must be set for this to run.
						DataPoint topPoint = chartPoint[topIndex - 1];
						BrushFactory chartLineFormat = topPoint.method_3();
						// crosses reports whether the front edges of the top and base layers cross
						// inside segment l; crossPoints holds the front and back crossing points.
						bool crosses = GetCrossPoints(topLayer, baseLayer, l, out PointF[] crossPoints);
						// On a normal value axis the top quad between categories l - 1 and l is
						// drawn only when the top layer's front edge is above the base at both
						// ends.
						if (!chartGroup.method_9().IsPlotOrderReversed)
						{
							// Partly above segments get no top quad here.
							if (IsAboveBase(topLayer, baseLayer, l))
							{
								System.Collections.IList topEdges = (System.Collections.IList)pointsList[topIndex];
								PointF[] face = new PointF[4];
								PointF[] edge = (PointF[])topEdges[l - 1];
								face[0] = edge[0];
								face[1] = edge[1];
								edge = (PointF[])topEdges[l];
								face[2] = edge[1];
								face[3] = edge[0];
								GraphicsPath facePath = new GraphicsPath();
								facePath.AddPolygon(face);
								chartLineFormat.method_11(facePath, 2f / 3f);
								topPoint.method_4().method_11(facePath);
							}
						}
						else if (crosses)
						{
							// On a reversed axis, a crossing segment is drawn as two quads that
							// meet at the crossing points; each half uses the base edge or the top
							// edge at its end, depending on which lies below the front crossing
							// point.
							System.Collections.IList topEdges = (System.Collections.IList)pointsList[topIndex];
							PointF[] face = new PointF[4];
							PointF[] edge = (PointF[])topEdges[l - 1];
							// If the crossing is at or below the top edge's front corner, that
							// half closes on the base edge; otherwise it closes on the top edge
							// itself.
							if (crossPoints[0].Y >= edge[0].Y)
							{
								PointF[] baseEdge = (PointF[])baseLayer[l - 1];
								face[0] = baseEdge[0];
								face[1] = baseEdge[1];
								face[2] = crossPoints[1];
								face[3] = crossPoints[0];
								GraphicsPath facePath = new GraphicsPath();
								facePath.AddPolygon(face);
								chartLineFormat.method_11(facePath, 2f / 3f);
								topPoint.method_4().method_11(facePath);
							}
							else
							{
								face[0] = edge[0];
								face[1] = edge[1];
								face[2] = crossPoints[1];
								face[3] = crossPoints[0];
								GraphicsPath facePath = new GraphicsPath();
								facePath.AddPolygon(face);
								chartLineFormat.method_11(facePath, 2f / 3f);
								topPoint.method_4().method_11(facePath);
							}
							// The same test is repeated for category l's end of the segment.
							edge = (PointF[])topEdges[l];
							if (crossPoints[0].Y >= edge[0].Y)
							{
								PointF[] baseEdge = (PointF[])baseLayer[l];
								face[0] = baseEdge[0];
								face[1] = baseEdge[1];
								face[2] = crossPoints[1];
								face[3] = crossPoints[0];
								GraphicsPath facePath = new GraphicsPath();
								facePath.AddPolygon(face);
								chartLineFormat.method_11(facePath, 2f / 3f);
								topPoint.method_4().method_11(facePath);
							}
							else
							{
								face[0] = edge[0];
								face[1] = edge[1];
								face[2] = crossPoints[1];
								face[3] = crossPoints[0];
								GraphicsPath facePath = new GraphicsPath();
								facePath.AddPolygon(face);
								chartLineFormat.method_11(facePath, 2f / 3f);
								topPoint.method_4().method_11(facePath);
							}
						}
					}
				}
				// Side faces join each layer to the one below at the last category for Rotation up
				// to 180 and at the first category otherwise, drawn with factor 1/2.
				for (int m = 1; m < pointsList.Count; m++)
				{
					DataPoint chartPoint3 = chartPoint[m - 1];
					BrushFactory chartLineFormat2 = chartPoint3.method_3();
					
					System.Collections.IList lowerLayer = (System.Collections.IList)pointsList[m - 1];
					System.Collections.IList upperLayer = (System.Collections.IList)pointsList[m];

					PointF[] lowerEdge, upperEdge;

                    // Rotation decides which end of the chart faces the viewer, so only that end's
                    // side is drawn.
                    if (chartGroup.Rotation <= 180)
					{
						lowerEdge = (PointF[])lowerLayer[lowerLayer.Count - 1];
						upperEdge = (PointF[])upperLayer[upperLayer.Count - 1];
					}
					else
					{
						lowerEdge = (PointF[])lowerLayer[0];
						upperEdge = (PointF[])upperLayer[0];
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[4]
					{
						lowerEdge[0],
						lowerEdge[1],
						upperEdge[1],
						upperEdge[0]
					});
					chartLineFormat2.method_11(sidePath, 1f / 2f);
					chartPoint3.method_4().method_11(sidePath);
				}
				// Each series then gets its front or back face: lower layer edges left to right,
				// upper edges right to left, forming a closed band.
				for (int n = 1; n < pointsList.Count; n++)
				{
					DataPoint chartPoint4 = chartPoint[n - 1];
					BrushFactory chartLineFormat3 = chartPoint4.method_3();
					System.Collections.IList lowerLayer = (System.Collections.IList)pointsList[n - 1];
					System.Collections.IList upperLayer = (System.Collections.IList)pointsList[n];
					// The polygon length follows the upper layer, while the loop follows the lower
					// one; every layer here has the same number of edges, so both match.
					int polygonLength = upperLayer.Count * 2;
					PointF[] polygon = new PointF[polygonLength];
					for (int p = 0; p < lowerLayer.Count; p++)
					{
						PointF[] lowerEdge = (PointF[])lowerLayer[p];
						PointF[] upperEdge = (PointF[])upperLayer[p];
						// The back corner (1) is used for Rotation in (90, 270] or above 360, the
						// front corner (0) otherwise, as in DrawRibbonFace.
						if (chartGroup.Rotation > 90 && chartGroup.Rotation != 360 && (chartGroup.Rotation <= 270 || chartGroup.Rotation >= 360))
						{
							polygon[p] = lowerEdge[1];
							polygon[polygonLength - p - 1] = upperEdge[1];
						}
						else
						{
							polygon[p] = lowerEdge[0];
							polygon[polygonLength - p - 1] = upperEdge[0];
						}
					}
					GraphicsPath facePath = new GraphicsPath();
					facePath.AddPolygon(polygon);
					// The band goes to method_10 of the series' method_3 format, then to method_11
					// of method_4, as with ribbon faces.
					chartLineFormat3.method_10(facePath);
					chartPoint4.method_4().method_11(facePath);
				}
			}
		}

		/// <summary>
		/// True only when the upper layer's front corners are both above (smaller Y than) the lower
		/// layer's front corners at categories j - 1 and j; equal or crossing rows give false.
		/// </summary>
		private static bool IsAboveBase(
			System.Collections.IList seriesLinePoint1, 
			System.Collections.IList seriesLinePoint0, 
			int j)
		{
			PointF point = ((PointF[])seriesLinePoint1[j - 1])[0];
			PointF point2 = ((PointF[])seriesLinePoint1[j])[0];
			PointF point3 = ((PointF[])seriesLinePoint0[j - 1])[0];
			PointF point4 = ((PointF[])seriesLinePoint0[j])[0];
			// Only corner 0, the front of each edge, is compared.
			if (point.Y < point3.Y && point2.Y < point4.Y)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Intersects the upper and lower layers between categories j - 1 and j, once along the
		/// front corners and once along the back corners. The returned flag is the front result
		/// only; the back result is discarded, and its point may be (0,0) or an out-of-range
		/// intersection.
		/// </summary>
		private static bool GetCrossPoints(System.Collections.IList seriesLinePoint1, System.Collections.IList seriesLinePoint0, int j, out PointF[] crossPoints)
		{
            PointF point = ((PointF[])seriesLinePoint1[j - 1])[0];
			PointF point2 = ((PointF[])seriesLinePoint1[j])[0];
			PointF point3 = ((PointF[])seriesLinePoint0[j - 1])[0];
			PointF point4 = ((PointF[])seriesLinePoint0[j])[0];
            
            bool crosses = TryGetIntersection(point, point2, point3, point4, out PointF crossPoint);
			
			point = ((PointF[])seriesLinePoint1[j - 1])[1];
			point2 = ((PointF[])seriesLinePoint1[j])[1];
			point3 = ((PointF[])seriesLinePoint0[j - 1])[1];
			point4 = ((PointF[])seriesLinePoint0[j])[1];
			// The back crossing is always computed so callers get both corners of the crossing
			// line.
			TryGetIntersection(point, point2, point3, point4, out PointF crossPoint2);
			
            crossPoints = new PointF[2];
			crossPoints[0] = crossPoint;
			crossPoints[1] = crossPoint2;
			
			// Callers read crossPoints only when this returns true.
			return crosses;
		}
	}
}
