using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A picture on a worksheet: its image bytes, or the file or address it is linked to.
	/// </summary>
	[ComVisible(true)]
	public class Picture : Shape
	{
		internal Picture(ShapeCollection shapes) : base(shapes, MsoDrawingType.Picture, shapes)
		{
		}

		public byte[] Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}

		public string SourceFullName
		{
			get
			{
				return this.sourceFullName;
			}
			set
			{
				this.sourceFullName = value;
			}
		}

		/// <summary>
		/// Whether the picture is linked rather than embedded.
		/// </summary>
		internal bool HasSourceFullName()
		{
			return this.sourceFullName != null && this.sourceFullName != "";
		}

		private byte[] data;

		private string sourceFullName;
	}
}
