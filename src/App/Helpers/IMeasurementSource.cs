namespace App.Helpers
{
	/// <summary>
	/// A source of text measures that GraphicsPathHelper hands out by name. Nothing reads it yet,
	/// so it declares no members.
	/// </summary>
	internal interface IMeasurementSource
	{
	}
}
