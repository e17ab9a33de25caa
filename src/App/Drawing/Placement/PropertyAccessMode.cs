namespace App.Drawing.Placement
{
	/// <summary>
	/// How a drawing property's value is held: const_0 a number in the property itself, const_2
	/// a value kept apart from the fixed part (a string, for one).
	/// </summary>
	internal enum PropertyAccessMode
	{
		const_0,
		const_1,
		const_2
	}
}
