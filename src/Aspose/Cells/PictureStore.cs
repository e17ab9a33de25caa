namespace Aspose.Cells
{
	/// <summary>
	/// The pictures a workbook keeps for its drawing objects.
	/// </summary>
	internal class PictureStore
	{
		private ImageCollection images = new ImageCollection();

		internal ImageCollection GetImages()
		{
			return this.images;
		}
	}
}
