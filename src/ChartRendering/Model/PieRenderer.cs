using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ChartRendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// Draws the slices of a pie in a box and places their labels. Slices run clockwise from
	/// the first slice angle, measured from twelve o'clock, each taking its share of 360
	/// degrees; a 3-D pie stands on a darker side as thick as the chart's pie depth, and a
	/// doughnut's slices are cut to a ring.
	/// </summary>
	internal class PieRenderer
	{
		private RectangleF bounds;

		private double[] values;

		private Color[] colors;

		private int firstSliceAngle;

		private string[] labels;

		private DataPointCollection points;

		private ChartSeries series;

		private ArrayList sliceLabels = new ArrayList();

		internal PieRenderer(float x, float y, float width, float height, double[] values, Color[] colors, int firstSliceAngle, string[] labels, DataPointCollection points)
		{
			this.bounds = new RectangleF(x, y, width, height);
			this.values = values;
			this.colors = colors;
			this.firstSliceAngle = firstSliceAngle;
			this.labels = labels;
			this.points = points;
		}

		internal double[] Values
		{
			get
			{
				return this.values;
			}
		}

		internal ChartSeries GetSeries()
		{
			return this.series;
		}

		/// <summary>
		/// The label of each slice, null where the point has none.
		/// </summary>
		internal IList GetSliceLabels()
		{
			return this.sliceLabels;
		}

		/// <summary>
		/// Takes the series the pie shows and puts each slice's geometry and text on its label.
		/// </summary>
		internal void LayOutLabels(ChartSeries series)
		{
			this.series = series;
			this.sliceLabels.Clear();
			float depth = this.GetDepth();
			RectangleF top = new RectangleF(this.bounds.X, this.bounds.Y, this.bounds.Width, this.bounds.Height - depth);
			float start = this.GetStartAngle();
			double total = this.GetTotal();
			for (int i = 0; i < this.values.Length; i++)
			{
				float sweep = total == 0.0 ? 0f : (float)(this.values[i] / total * 360.0);
				DataPoint2 point = this.points.GetPoint(i);
				DataLabel label = point == null ? null : point.GetDataLabel();
				if (label != null)
				{
					label.sliceCenter = new PointF(top.X + top.Width / 2f, top.Y + top.Height / 2f);
					label.sliceRadiusX = top.Width / 2f;
					label.sliceRadiusY = top.Height / 2f;
					label.sliceAngle = Normalize(start + sweep / 2f);
					label.sliceDepth = depth;
					label.Text = i < this.labels.Length && this.labels[i] != null ? this.labels[i] : "";
				}
				this.sliceLabels.Add(label);
				start += sweep;
			}
		}

		/// <summary>
		/// Fills each slice in its colour and outlines it with its point's line; a 3-D pie first
		/// gets its side, the slices repeated downwards in a darker shade.
		/// </summary>
		internal void Draw(IGraphicsContext graphics)
		{
			double total = this.GetTotal();
			if (total == 0.0)
			{
				return;
			}
			float depth = this.GetDepth();
			RectangleF top = new RectangleF(this.bounds.X, this.bounds.Y, this.bounds.Width, this.bounds.Height - depth);
			if (top.Width <= 0f || top.Height <= 0f)
			{
				return;
			}
			for (int layer = (int)depth; layer > 0; layer--)
			{
				this.FillSlices(graphics, new RectangleF(top.X, top.Y + (float)layer, top.Width, top.Height), total, 0.7f, false);
			}
			this.FillSlices(graphics, top, total, 1f, true);
		}

		/// <summary>
		/// Draws the slice labels: in the rectangle the layout gave them, else centred on the
		/// middle of their slice.
		/// </summary>
		internal void DrawLabels(IGraphicsContext graphics)
		{
			foreach (DataLabel label in this.sliceLabels)
			{
				if (label == null || label.Text.Length == 0)
				{
					continue;
				}
				ChartBarFormat frame = label.GetFrame();
				SizeF size = graphics.MeasureString(label.Text, frame.Font);
				RectangleF box = label.pieLabelBounds;
				if (box.Width <= 0f || box.Height <= 0f)
				{
					float angle;
					PointF anchor = label.vmethod_0(0.5f, out angle);
					box = new RectangleF(anchor.X - size.Width / 2f, anchor.Y - size.Height / 2f, size.Width, size.Height);
				}
				using (Brush brush = new SolidBrush(frame.FontColor))
				{
					using (StringFormat format = new StringFormat())
					{
						format.Alignment = StringAlignment.Center;
						format.LineAlignment = StringAlignment.Center;
						graphics.DrawFormattedString(label.Text, frame.Font, brush, box, format);
					}
				}
			}
		}

		private void FillSlices(IGraphicsContext graphics, RectangleF box, double total, float shade, bool outline)
		{
			float start = this.GetStartAngle();
			for (int i = 0; i < this.values.Length; i++)
			{
				float sweep = (float)(this.values[i] / total * 360.0);
				if (sweep > 0f)
				{
					Color color = i < this.colors.Length ? this.colors[i] : Color.Gray;
					DataPoint2 point = this.points.GetPoint(i);
					if (this.IsDoughnut())
					{
						// A doughnut's slice is the part of its ring between the rim and a hole
						// of half the diameter.
						using (GraphicsPath ring = new GraphicsPath())
						{
							ring.AddArc(box, start, sweep);
							ring.AddArc(box.X + box.Width / 4f, box.Y + box.Height / 4f, box.Width / 2f, box.Height / 2f, start + sweep, -sweep);
							ring.CloseFigure();
							using (Brush brush = new SolidBrush(color))
							{
								graphics.FillPath(brush, ring);
							}
							if (outline && point != null && point.GetLine().IsVisible)
							{
								using (Pen pen = PenFactory.CreatePen(point.GetLine()))
								{
									graphics.DrawPath(pen, ring);
								}
							}
						}
						start += sweep;
						continue;
					}
					using (Brush brush = new SolidBrush(shade == 1f ? color : ColorShading.Shade(color, shade - 1f)))
					{
						graphics.FillPie(brush, box.X, box.Y, box.Width, box.Height, start, sweep);
					}
					if (outline && point != null && point.GetLine().IsVisible)
					{
						using (Pen pen = PenFactory.CreatePen(point.GetLine()))
						{
							graphics.DrawPie(pen, box.X, box.Y, box.Width, box.Height, start, sweep);
						}
					}
				}
				start += sweep;
			}
		}

		/// <summary>
		/// The first slice angle turned into GDI+ terms, clockwise from three o'clock.
		/// </summary>
		private float GetStartAngle()
		{
			return (float)(this.firstSliceAngle - 90);
		}

		private double GetTotal()
		{
			double total = 0.0;
			foreach (double value in this.values)
			{
				total += value;
			}
			return total;
		}

		private float GetDepth()
		{
			if (this.series == null)
			{
				return 0f;
			}
			Chart2 chart = this.series.Chart;
			if (chart.Type != ChartTypeChart.Pie3D && chart.Type != ChartTypeChart.Pie3DExploded)
			{
				return 0f;
			}
			return chart.pieDepth * this.bounds.Height;
		}

		private bool IsDoughnut()
		{
			return this.series != null && (this.series.Chart.Type == ChartTypeChart.Doughnut || this.series.Chart.Type == ChartTypeChart.DoughnutExploded);
		}

		private static float Normalize(float angle)
		{
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}
	}
}
