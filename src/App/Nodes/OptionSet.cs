namespace App.Nodes
{
	/// <summary>
	/// The render options a context hands out; nothing asks for them, so it holds nothing.
	/// </summary>
	internal class OptionSet
	{
	}
}
