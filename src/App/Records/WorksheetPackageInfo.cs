namespace App.Records
{
	/// <summary>
	/// What a worksheet kept from the package it was read from: its entries (entries) and its
	/// stored sheet id (sheetId), reused when the package is written again.
	/// </summary>
	internal class WorksheetPackageInfo
	{
		internal StoredPartEntries entries = new StoredPartEntries();

		internal string sheetId;
	}
}
