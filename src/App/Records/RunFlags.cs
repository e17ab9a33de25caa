namespace App.Records
{
	/// <summary>
	/// How a text run is drawn beside its font.
	/// </summary>
	internal enum RunFlags
	{
		Normal
	}
}
