namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How many items of a list box can be selected at once.
	/// </summary>
	public enum SelectionType
	{
		Single,
		Multi
	}
}
