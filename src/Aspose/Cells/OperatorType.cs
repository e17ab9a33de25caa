namespace Aspose.Cells
{
	/// <summary>
	/// How a value is compared with one or two operands.
	/// </summary>
	public enum OperatorType
	{
		Between,
		Equal,
		GreaterThan,
		GreaterOrEqual,
		LessThan,
		LessOrEqual,
		None,
		NotBetween,
		NotEqual
	}
}
