namespace App.Nodes
{
	/// <summary>
	/// Encrypts a PDF's strings and streams; nothing sets one, so the document is not encrypted.
	/// </summary>
	internal class PdfEncryptionHandler
	{
	}
}
