namespace App.Drawing.Placement
{
	/// <summary>
	/// What a shape stores of itself in the drawing records: its property table and its record
	/// flags.
	/// </summary>
	internal class ShapeRecord
	{
		internal ShapeProperties method_2()
		{
			return this.properties;
		}

		internal ShapeRecordFlags method_9()
		{
			return this.flags;
		}

		private ShapeProperties properties = new ShapeProperties();

		private ShapeRecordFlags flags = new ShapeRecordFlags();
	}
}
