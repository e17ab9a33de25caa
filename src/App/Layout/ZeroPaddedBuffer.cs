/*
 * Holds one packed cell format and decides how far a caller may seek past it. Initialize packs the
 * format and fixes limit from the span. Seek accepts a target at or past a threshold that is
 * computed once per Initialize, and sends any lower target to limit. CopyTo writes the packed
 * bytes, plus one zero byte when the position lies past them.
 */
using System;
using Aspose.Cells;
namespace App.Layout {
	internal class ZeroPaddedBuffer : IBufferPolicy {
		private readonly byte[] buffer = new byte[PackedCellList.GetHeaderLength(268435455)];
		private int baseOffset;
		private int length;
		private int span;
		private int position;
		private int threshold;
		private int limit;
		public void SetBaseOffset(int offset) {
			this.baseOffset = offset;
		}
		public void Initialize(CellFormat format, int count) {
			this.length = PackedCellList.PackCell(this.buffer, 0, this.buffer.Length, format);
			// A negative count takes the span from SetBaseOffset, which must therefore be called
			// first.
			this.span = ((count < 0) ? this.baseOffset : count);
			this.limit = this.length + PackedCellList.ScaleBySeven(this.span);
			this.threshold = -1;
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
		public void CopyTo(byte[] destination, int offset) {
			Array.Copy(this.buffer, 0, destination, offset, this.length);
			if (this.position > this.length) {
				destination[offset + this.length] = 0;
			}
		}
	}
}
