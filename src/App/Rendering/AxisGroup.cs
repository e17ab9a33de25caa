namespace App.Rendering
{
	/// <summary>
	/// The axis group a series is plotted on: const_0 the primary axes, const_1 the secondary.
	/// </summary>
	internal enum AxisGroup
	{
		const_0,
		const_1
	}
}
