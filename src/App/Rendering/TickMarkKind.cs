namespace App.Rendering
{
	/// <summary>
	/// How tick marks are drawn on an axis.
	/// </summary>
	internal enum TickMarkKind
	{
		None,
		Inside,
		Outside,
		Cross
	}
}
