namespace App.Formatting
{
	/// <summary>
	/// The kind of a format section, token or result.
	/// </summary>
	internal enum TokenKind
	{
		Literal = 1,
		Number = 2,
		Date = 3,
		Fraction = 4,
		Scientific = 5,
		Conditional = 6,
		/// <summary>
		/// A date result whose value is in range and still waits for its tokens' text.
		/// </summary>
		Pending = 7
	}
}
