namespace App.Rendering
{
	/// <summary>
	/// The axis group a series is plotted on: Primary the primary axes, Secondary the secondary.
	/// </summary>
	internal enum AxisGroup
	{
		Primary,
		Secondary
	}
}
