namespace App.Formatting.Tokens
{
	/// <summary>
	/// The kind of characters phonetic text is written in: const_0 full-width katakana (the
	/// default), const_1 half-width katakana, const_2 hiragana, const_3 no conversion.
	/// </summary>
	internal enum PhoneticCharacterType
	{
		const_0,
		const_1,
		const_2,
		const_3
	}
}
