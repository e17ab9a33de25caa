namespace App.DrawingSurfaces
{
	/// <summary>
	/// Something that draws itself on a drawing surface: the surface is set as its Host and
	/// Draw puts it there.
	/// </summary>
	internal interface ISparklineItem
	{
		IGraphicsContext Host { get; set; }

		void Draw();

		bool Visible { get; set; }

		int Priority { get; }
	}
}
