namespace App.Records
{
	/// <summary>
	/// An ActiveX control of a sheet as its record (NameHashBlock) writes it: the shape id as
	/// text, the id of its part's relationship and the control's name.
	/// </summary>
	internal class NameSource
	{
		/// <summary>
		/// The shape id, as digits.
		/// </summary>
		internal string shapeId;

		/// <summary>
		/// The relationship id of the control's part.
		/// </summary>
		internal string relationshipId;

		/// <summary>
		/// The control's name.
		/// </summary>
		internal string name;
	}
}
