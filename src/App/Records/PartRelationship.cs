namespace App.Records
{
	/// <summary>
	/// A relationship of a part: its target (string_0), id (string_1) and type (string_2).
	/// </summary>
	internal class PartRelationship
	{
		internal string string_0;

		internal string string_1;

		internal string string_2;

		internal PartRelationship(string target, string id, string type)
		{
			this.string_0 = target;
			this.string_1 = id;
			this.string_2 = type;
		}
	}
}
