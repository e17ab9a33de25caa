using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// DataTable interface. Used for importing data to a worksheet from a DataTable object.
	/// </summary>
	[ComVisible(true)]
	public interface ICellsDataTable
	{
		/// <summary>
		/// Returns an array containing the column names of the DataTable.
		/// </summary>
		string[] Columns{get;}

		/// <summary>
		/// Gets the number of the objects in the DataTable.
		/// </summary>
		int Count{get;}

		/// <summary>
		/// Rewinds the number counter to the first record in the DataTable.
		/// </summary>
		void BeforeFirst();

		/// <summary>
		/// Gets a value that contains the object according to the column index.
		/// </summary>
		object this [int columnIndex] {get;}

		/// <summary>
		/// Gets a value that contains the object according to the column name.
		/// </summary>
		object this [string columnName] {get;}

		/// <summary>
		/// Moves to next row
		/// </summary>
		bool Next();
	}
}
