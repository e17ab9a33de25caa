namespace App.Drawing.Placement
{
	/// <summary>
	/// What a shape stores of itself in the drawing records: its property table and its record
	/// flags.
	/// </summary>
	internal class ShapeRecord
	{
		internal ShapeProperties GetProperties()
		{
			return this.properties;
		}

		internal ShapeRecordFlags GetFlags()
		{
			return this.flags;
		}

		private ShapeProperties properties = new ShapeProperties();

		private ShapeRecordFlags flags = new ShapeRecordFlags();
	}
}
