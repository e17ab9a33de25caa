namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// States of a check box.
	/// </summary>
	public enum CheckValueType
	{
		UnChecked,
		Checked,
		Mixed
	}
}
