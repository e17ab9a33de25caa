namespace App.Shapes
{
	/// <summary>
	/// The state a check box or option button draws.
	/// </summary>
	internal enum CheckState
	{
		Unchecked = 0,
		const_0 = Unchecked,
		Checked = 1,
		const_1 = Checked,
		Mixed = 2,
		const_2 = Mixed
	}
}
