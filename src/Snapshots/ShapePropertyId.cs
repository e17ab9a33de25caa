namespace Snapshots
{
	/// <summary>
	/// Ids of the drawing properties a shape stores in its legacy drawing record. The adjust
	/// values take ids 327 to 336; callers cast those ids in as numbers.
	/// </summary>
	internal enum ShapePropertyId
	{
		/// <summary>
		/// The first adjust value (a callout's pointer x on the 21600 grid).
		/// </summary>
		AdjustValue1 = 327,
		/// <summary>
		/// The second adjust value (a callout's pointer y).
		/// </summary>
		AdjustValue2 = 328
	}
}
