/*
 * Wraps one sparkline of a group as a drawable item. The constructor fixes the pixel box and a
 * caller assigns Host. Draw then hands the group, the sparkline's values, the box and Host to a
 * SparklineDrawer.
 */
using System;
using Aspose.Cells.Charts;
using App.DrawingSurfaces;

namespace App.Sparklines
{
	internal class SparklineRenderer : ISparklineItem
	{
		private SparklineGroup sparklineGroup;
		private Sparkline sparkline;
		private int width;
		private int height;
		private IGraphicsContext host;
		private bool visible;

		/// <summary>
		/// Draws sparkline of sparklineGroup in a box of width by height pixels.
		/// </summary>
		internal SparklineRenderer(SparklineGroup sparklineGroup, Sparkline sparkline, int width, int height)
		{
			this.sparklineGroup = sparklineGroup;
			this.sparkline = sparkline;
			this.width = width;
			this.height = height;
			this.visible = true;
		}

		public IGraphicsContext Host
		{
			get
			{
				return this.host;
			}
			set
			{
				this.host = value;
			}
		}
		/// <summary>
		/// Line, Column and Stacked groups take the same path and build a new SparklineDrawer on
		/// each call; any other Type draws nothing. Host is read here, so it must be assigned
		/// before Draw.
		/// </summary>
		public void Draw()
		{
			if (this.sparklineGroup.Type == SparklineType.Line)
			{
				SparklineDrawer drawer = new SparklineDrawer(this.sparklineGroup, this.sparkline.GetValues(), this.width, this.height, this.Host);
				drawer.Draw();
				return;
			}
			if (this.sparklineGroup.Type == SparklineType.Column)
			{
				SparklineDrawer drawer2 = new SparklineDrawer(this.sparklineGroup, this.sparkline.GetValues(), this.width, this.height, this.Host);
				drawer2.Draw();
				return;
			}
			if (this.sparklineGroup.Type == SparklineType.Stacked)
			{
				SparklineDrawer drawer3 = new SparklineDrawer(this.sparklineGroup, this.sparkline.GetValues(), this.width, this.height, this.Host);
				drawer3.Draw();
			}
		}

		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}
		/// <summary>
		/// Fixed at 0 for every renderer.
		/// </summary>
		public int Priority
		{
			get
			{
				return 0;
			}
		}
	}
}
