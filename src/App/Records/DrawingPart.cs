namespace App.Records
{
	/// <summary>
	/// The drawing part of a sheet: the id of its relationship, null when the sheet has none.
	/// </summary>
	internal class DrawingPart
	{
		internal string relationshipId;
	}
}
