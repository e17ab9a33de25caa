/*
 * Hands back the stored value from every MoveNext call; seeking, resetting and bounds calls change
 * nothing.
 */
using ArrayCollections;
namespace App.Layout
{
	internal class ConstantRowIterator : ICellEnumerator
	{
		private readonly int value;

		public int MoveNext()
		{
			return this.value;
		}

		public void SeekTo(int row)
		{
		}

		public void Reset()
		{
		}

		public void SetBounds(int start, int end)
		{
		}
	}
}
