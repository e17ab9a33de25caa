using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Sparklines of one kind, made together from one data range.
	/// </summary>
	[ComVisible(true)]
	public class SparklineGroup
	{
		private Worksheet worksheet;

		private SparklineType type;

		private ArrayList sparklines = new ArrayList();

		internal SparklineGroup(Worksheet worksheet, SparklineType type)
		{
			this.worksheet = worksheet;
			this.type = type;
		}

		public SparklineType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		/// <summary>
		/// The number of sparklines in the group.
		/// </summary>
		public int Count
		{
			get
			{
				return this.sparklines.Count;
			}
		}

		public Sparkline this[int index]
		{
			get
			{
				return (Sparkline)this.sparklines[index];
			}
		}

		internal Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}

		internal void Add(Sparkline sparkline)
		{
			this.sparklines.Add(sparkline);
		}
	}
}
