namespace App.Nodes
{
	/// <summary>
	/// The render options a context hands out.
	/// </summary>
	internal class OptionSet
	{
	}
}
