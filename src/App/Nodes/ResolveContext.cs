namespace App.Nodes
{
	/// <summary>
	/// What links are resolved into: the writer their annotations are written through.
	/// </summary>
	internal class ResolveContext
	{
		internal PdfWriter Writer;

		internal ResolveContext(PdfWriter writer)
		{
			this.Writer = writer;
		}
	}
}
