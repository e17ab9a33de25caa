/*
 * Tracks a position on a grid of equal steps from a start, capped at maxSteps steps. In Configure,
 * a negative origin pins the position at its absolute value, and Seek then never moves it.
 */
using System;
using Aspose.Cells;
namespace App.Layout {
	internal class StepCounter : IBufferPolicy {
		private bool isFixed;
		private int start;
		private int maxSteps;
		private int step;
		private int position;
		public void SetMaxSteps(int steps) {
			this.maxSteps = steps;
		}
		public void Configure(int origin, int stepSize) {
			if (origin < 0) {
				this.isFixed = true;
				this.start = -origin;
				this.position = this.start;
			}
			else {
				this.isFixed = false;
				this.start = origin;
			}
			this.step = stepSize;
		}
		/// <summary>
		/// Snaps down to the grid. With start 10, step 4 and max 5, target 23 gives 22 and target
		/// 100 gives 30. Below start, the position jumps to the last step and the method returns
		/// false.
		/// </summary>
		public bool Seek(int target) {
			if (target < this.start) {
				if (!this.isFixed) {
					this.position = this.start + this.maxSteps * this.step;
				}
				return false;
			}
			if (!this.isFixed) {
				this.position = this.start + Math.Min((target - this.start) / this.step, this.maxSteps) * this.step;
			}
			return true;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public int Position() {
			return this.position;
		}
	}
}
