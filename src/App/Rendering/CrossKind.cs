namespace App.Rendering
{
	/// <summary>
	/// Where the other axis crosses an axis.
	/// </summary>
	internal enum CrossKind
	{
		Automatic,
		Maximum,
		Custom
	}
}
