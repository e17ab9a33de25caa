namespace App.Formatting.Tokens
{
	/// <summary>
	/// The kind of characters phonetic text is written in: FullwidthKatakana full-width katakana (the
	/// default), HalfwidthKatakana half-width katakana, Hiragana hiragana, NoConversion no conversion.
	/// </summary>
	internal enum PhoneticCharacterType
	{
		FullwidthKatakana,
		HalfwidthKatakana,
		Hiragana,
		NoConversion
	}
}
