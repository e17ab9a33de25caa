namespace App.Records
{
	/// <summary>
	/// An ActiveX control of a sheet: its shape id and the id of its part's relationship.
	/// </summary>
	internal class Class588
	{
		internal int int_0;

		internal string string_0;
	}
}
