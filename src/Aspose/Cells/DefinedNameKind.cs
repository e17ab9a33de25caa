namespace Aspose.Cells
{
	/// <summary>
	/// The kind of a defined name: const_0 for a built-in name (Print_Area, Print_Titles ...),
	/// kept in the file as its one-byte code; const_1 for a name kept as its text.
	/// </summary>
	internal enum DefinedNameKind
	{
		const_0,
		const_1
	}
}
