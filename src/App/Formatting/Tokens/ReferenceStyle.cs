namespace App.Formatting.Tokens
{
	/// <summary>
	/// The notation a linked workbook's reference is written in.
	/// </summary>
	internal enum ReferenceStyle
	{
		A1
	}
}
