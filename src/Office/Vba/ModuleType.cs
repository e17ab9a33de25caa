namespace Office.Vba
{
	/// <summary>
	/// The kind of a module, as the id of its dir-stream type record.
	/// </summary>
	internal enum ModuleType
	{
		/// <summary>
		/// A standard (procedural) module.
		/// </summary>
		Procedural = 0x21
	}
}
