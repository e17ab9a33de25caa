namespace Aspose.Cells
{
	/// <summary>
	/// The kind of a defined name: BuiltIn for a built-in name (Print_Area, Print_Titles ...),
	/// kept in the file as its one-byte code; UserDefined for a name kept as its text.
	/// </summary>
	internal enum DefinedNameKind
	{
		BuiltIn,
		UserDefined
	}
}
