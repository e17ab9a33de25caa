/*
 * Stores a minimum, maximum and step as integers; Copy takes all three values from another
 * instance, and SameAs requires all three to be equal.
 */
namespace Snapshots
{
	internal class LimitValues
	{
		internal int Minimum;
		internal int Maximum;
		internal int Step;

		internal void Copy(LimitValues other)
		{
			this.Minimum = other.Minimum;
			this.Maximum = other.Maximum;
			this.Step = other.Step;
		}

		internal bool SameAs(LimitValues other)
		{
			if (this.Minimum != other.Minimum)
			{
				return false;
			}
			if (this.Maximum != other.Maximum)
			{
				return false;
			}
			if (this.Step != other.Step)
			{
				return false;
			}
			return true;
		}
	}
}
