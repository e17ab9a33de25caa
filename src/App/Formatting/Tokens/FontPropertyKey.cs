namespace App.Formatting.Tokens
{
	/// <summary>
	/// Keys of the properties kept in a RowMetadata: a linked sheet's cached rows' refresh error,
	/// the colour of a font the palette has not.
	/// </summary>
	internal enum FontPropertyKey
	{
		RefreshError,
		FontColor
	}
}
