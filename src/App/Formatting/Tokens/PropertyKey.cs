namespace App.Formatting.Tokens
{
	/// <summary>
	/// Keys of the properties kept with a linked sheet's cached rows.
	/// </summary>
	internal enum PropertyKey
	{
		RefreshError
	}
}
