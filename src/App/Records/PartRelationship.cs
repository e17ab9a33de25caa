namespace App.Records
{
	/// <summary>
	/// A relationship of a part: its target (target), id (id) and type (type).
	/// </summary>
	internal class PartRelationship
	{
		internal string target;

		internal string id;

		internal string type;

		internal PartRelationship(string target, string id, string type)
		{
			this.target = target;
			this.id = id;
			this.type = type;
		}
	}
}
