namespace App.Formatting.Tokens
{
	/// <summary>
	/// The alignment of phonetic text over its base text: const_0 centre, const_1 distributed,
	/// const_2 left (the default), const_3 no control.
	/// </summary>
	internal enum PhoneticAlignment
	{
		const_0,
		const_1,
		const_2,
		const_3
	}
}
