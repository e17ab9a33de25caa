namespace App.Formatting.Tokens
{
	/// <summary>
	/// The alignment of phonetic text over its base text: Center centre, Distributed distributed,
	/// Left left (the default), NoControl no control.
	/// </summary>
	internal enum PhoneticAlignment
	{
		Center,
		Distributed,
		Left,
		NoControl
	}
}
