namespace App.Formatting
{
	/// <summary>
	/// What the last translated token was: 17 year, 18 month, 19 day, 20 other date letter, 48 an
	/// escaped literal, and 0 when the translator only copied text.
	/// </summary>
	internal class DateTranslationState
	{
		internal int TokenKind;

		internal void Reset()
		{
			this.TokenKind = 0;
		}

		internal bool IsDateTime
		{
			get
			{
				return this.TokenKind != 0 && this.TokenKind != 48;
			}
		}
	}
}
