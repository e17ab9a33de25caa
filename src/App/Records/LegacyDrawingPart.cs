namespace App.Records
{
	/// <summary>
	/// A legacy drawing part of a sheet (comments' shapes, or header and footer pictures): the id
	/// of its relationship, null when the sheet has none.
	/// </summary>
	internal class LegacyDrawingPart
	{
		internal string relationshipId;
	}
}
