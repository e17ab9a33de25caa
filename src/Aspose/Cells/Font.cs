using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The font of a style: name, size, weight, slant, effects and colour.
	/// </summary>
	[ComVisible(true)]
	public class Font
	{
		private string name = "Calibri";

		private double size = 11;

		private bool isBold;

		private bool isItalic;

		private bool isStrikeout;

		private bool isSuperscript;

		private bool isSubscript;

		private Color color = Color.Black;

		internal Font()
		{
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Size in points.
		/// </summary>
		public int Size
		{
			get
			{
				return (int)this.size;
			}
			set
			{
				this.size = value;
			}
		}

		/// <summary>
		/// Size in points, with halves.
		/// </summary>
		public double DoubleSize
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		public bool IsBold
		{
			get
			{
				return this.isBold;
			}
			set
			{
				this.isBold = value;
			}
		}

		public bool IsItalic
		{
			get
			{
				return this.isItalic;
			}
			set
			{
				this.isItalic = value;
			}
		}

		public bool IsStrikeout
		{
			get
			{
				return this.isStrikeout;
			}
			set
			{
				this.isStrikeout = value;
			}
		}

		/// <summary>
		/// Superscript and subscript exclude each other: setting one clears the other.
		/// </summary>
		public bool IsSuperscript
		{
			get
			{
				return this.isSuperscript;
			}
			set
			{
				this.isSuperscript = value;
				if (value)
				{
					this.isSubscript = false;
				}
			}
		}

		public bool IsSubscript
		{
			get
			{
				return this.isSubscript;
			}
			set
			{
				this.isSubscript = value;
				if (value)
				{
					this.isSuperscript = false;
				}
			}
		}

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		internal void Copy(Font source)
		{
			this.name = source.name;
			this.size = source.size;
			this.isBold = source.isBold;
			this.isItalic = source.isItalic;
			this.isStrikeout = source.isStrikeout;
			this.isSuperscript = source.isSuperscript;
			this.isSubscript = source.isSubscript;
			this.color = source.color;
		}
	}
}
