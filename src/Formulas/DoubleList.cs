using System;

namespace Formulas
{
	/// <summary>
	/// A growing list of doubles kept in one buffer.
	/// </summary>
	internal class DoubleList
	{
		private double[] buffer;

		private int count;

		internal DoubleList(int capacity, int count)
		{
			this.buffer = new double[Math.Max(capacity, Math.Max(count, 1))];
			this.count = count;
		}

		internal int Count
		{
			get
			{
				return this.count;
			}
		}

		internal double this[int index]
		{
			get
			{
				return this.buffer[index];
			}
		}

		internal double[] GetBuffer()
		{
			return this.buffer;
		}

		internal void Add(double value)
		{
			if (this.count == this.buffer.Length)
			{
				double[] grown = new double[this.buffer.Length * 2];
				Array.Copy(this.buffer, grown, this.count);
				this.buffer = grown;
			}
			this.buffer[this.count] = value;
			this.count++;
		}
	}
}
