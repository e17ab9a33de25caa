namespace App.Drawing.Placement
{
	/// <summary>
	/// How a drawing property's value is held: Simple a number in the property itself, Complex
	/// a value kept apart from the fixed part (a string, for one).
	/// </summary>
	internal enum PropertyAccessMode
	{
		Simple,
		const_1,
		Complex
	}
}
