/*
 * Applies the same seek rules as ZeroPaddedBuffer without holding packed content. A target at or
 * past limit, or at or past the threshold computed when first needed, is accepted; any other
 * target moves the position to limit and returns false.
 */
using Aspose.Cells;
namespace App.Layout {
	internal class ZeroRunReader : IBufferPolicy {
		private byte[] buffer = new byte[PackedCellList.GetHeaderLength(268435455)];
		private int baseOffset;
		private int length;
		private int span;
		private int position;
		private int threshold;
		private int limit;
		public void SetBaseOffset(int offset) {
			this.baseOffset = offset;
		}
		public bool Seek(int target) {
			if (target >= this.limit) {
				this.position = this.limit;
				return true;
			}
			if (this.threshold < 0) {
				this.threshold = this.length + PackedCellList.ScaleByTwo(this.span);
			}
			if (target >= this.threshold) {
				this.position = target;
				return true;
			}
			this.position = this.limit;
			return false;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int Position() {
			return this.position;
		}
	}
}
