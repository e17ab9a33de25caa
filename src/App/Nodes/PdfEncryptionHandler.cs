namespace App.Nodes
{
	/// <summary>
	/// The encryption handler PdfSaveOptions and PageContext hand out; nothing sets one, so the
	/// document is not encrypted and the class holds nothing.
	/// </summary>
	internal class PdfEncryptionHandler
	{
	}
}
