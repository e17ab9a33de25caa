namespace Biff8Records
{
	/// <summary>
	/// A COUNTRY record's country: the international dialling code (1, 33, 49, ...); Default (0)
	/// takes the code from the current culture.
	/// </summary>
	internal enum CountryCode : ushort
	{
		Default = 0
	}
}
