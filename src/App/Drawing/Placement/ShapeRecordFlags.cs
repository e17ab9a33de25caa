namespace App.Drawing.Placement
{
	/// <summary>
	/// The flags of a stored shape record: 0x1 group, 0x2 child, 0x40 flipped horizontally,
	/// 0x80 flipped vertically, 0x200 has an anchor, and so on.
	/// </summary>
	internal class ShapeRecordFlags
	{
		internal void SetFlags(int value)
		{
			this.flags = value;
		}

		/// <summary>
		/// Whether the shape is flipped vertically.
		/// </summary>
		internal bool IsFlippedVertically()
		{
			return (this.flags & 0x80) != 0;
		}

		/// <summary>
		/// Whether the shape is flipped horizontally.
		/// </summary>
		internal bool IsFlippedHorizontally()
		{
			return (this.flags & 0x40) != 0;
		}

		private int flags;
	}
}
