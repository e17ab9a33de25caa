namespace App.Rendering.Common
{
	/// <summary>
	/// Which of the sources a value comes from.
	/// </summary>
	internal enum TargetKind
	{
		First,
		Second,
		Third,
		Other
	}
}
