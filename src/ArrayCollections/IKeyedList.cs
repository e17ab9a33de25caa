namespace ArrayCollections
{
	/// <summary>
	/// A list whose entries carry int keys in ascending order, searched by ArraySearch.
	/// </summary>
	internal interface IKeyedList
	{
		int Count
		{
			get;
		}

		int GetKey(int index);
	}
}
