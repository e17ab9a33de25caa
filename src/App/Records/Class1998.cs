namespace App.Records
{
	/// <summary>
	/// What a worksheet kept from the package it was read from: its entries (class1812_0) and its
	/// stored sheet id (string_4), reused when the package is written again.
	/// </summary>
	internal class Class1998
	{
		internal Class1812 class1812_0 = new Class1812();

		internal string string_4;
	}
}
