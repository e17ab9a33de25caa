namespace App.Formatting.Tokens
{
	/// <summary>
	/// A shared-string entry that carries an object beside its text and runs; it is never
	/// shared by text.
	/// </summary>
	internal class ObjectEntry : RichTextString
	{
		internal object Value;

		internal ObjectEntry(string text, byte[] formatRuns, object value) : base(text, formatRuns, 0)
		{
			this.Value = value;
		}
	}
}
