/*
 * Wraps a sparse source iterator, which visits only filled cells, so that every position of the
 * range is visited and each source value is turned into the subclass's expression through
 * CreateCellValue. A dimension object chosen from the source's shape walks all positions, the
 * source is advanced alongside it, and positions the source skipped receive one shared empty value
 * built from CreateCellValue(null). The inSync and sourceExhausted flags record whether the source
 * still sits on the dimension's position or has run out. After EnableCache, converted values are
 * kept per cell, and once the cache reports full, iteration reads only from the cache and leaves
 * the source alone.
 */
using Aspose.Cells;
using App.Layout;

namespace Formulas
{
	internal abstract class CachedRangeView : GridIteratorBase
	{
		public CachedRangeView(CalcContext2 context, ICellIterator source) : base(context)
		{
			this.source = source;
			// The order of tests matters: a source that reports both horizontal and vertical, such
			// as a single cell, gets a horizontal dimension.
			if (source.IsHorizontal())
			{
				this.dimension = new HorizontalDimension(source.ColumnCount);
				return;
			}
			if (source.IsVertical())
			{
				this.dimension = new VerticalDimension(source.RowCount);
				return;
			}
			this.dimension = new GridDimension(source.RowCount, source.ColumnCount);
		}

		protected abstract IExpression CreateCellValue(IExpression value);

		protected abstract ICellIterator CreateView(ICellIterator view);

		public override IExpression GetCell(int row, int column)
		{
			if (this.cache != null)
			{
				ValueHolder holder = this.cache.GetCell(row, column);
				// A holder without a value can be the shared cachedValue, which EnableCache hands
				// to the cache unfilled; filling it here also serves later EnsureEmptyValue calls.
				if (holder != null)
				{
					if (!holder.GetHasValue())
					{
						IExpression emptyValue = this.CreateCellValue(null);
						emptyValue.Refresh();
						holder.SetValue(emptyValue);
					}
					return holder.GetValue();
				}
			}
			IExpression value = this.source.GetCell(row, column);
			// A null from the source is an empty cell; it gets the shared empty value, and that
			// holder is stored in the cache so later reads skip the source.
			if (value == null)
			{
				this.EnsureEmptyValue();
				if (this.cache != null)
				{
					this.cache.SetCell(row, column, this.cachedValue);
				}
				return this.cachedValue.GetValue();
			}
			IExpression result;
			// With caching the converted value is refreshed once and stored; without it every call
			// converts again and does not refresh.
			if (this.cache != null)
			{
				ValueHolder newHolder = new ValueHolder();
				value = this.CreateCellValue(value);
				value.Refresh();
				newHolder.SetValue(value);
				this.cache.SetCell(row, column, newHolder);
				result = value;
			}
			else
			{
				result = this.CreateCellValue(value);
			}
			return result;
		}

		private void EnsureEmptyValue()
		{
			// The empty value is built lazily, and the holder can exist without a value when
			// EnableCache created it, so both cases fill it.
			if (this.cachedValue == null)
			{
				this.cachedValue = new ValueHolder();
				IExpression value = this.CreateCellValue(null);
				value.Refresh();
				this.cachedValue.SetValue(value);
				return;
			}
			if (!this.cachedValue.GetHasValue())
			{
				IExpression value2 = this.CreateCellValue(null);
				value2.Refresh();
				this.cachedValue.SetValue(value2);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override void SetTransposed(bool value)
		{
			this.source.SetTransposed(value);
		}

		public override void Reset()
		{
			this.dimension.Reset();
			// Once every cell is cached, MoveTo and MoveNext read only from the cache, so the
			// source is neither reset nor moved.
			if (this.cache != null && this.cache.IsFull())
			{
				return;
			}
			this.source.Reset();
			this.inSync = true;
			this.sourceExhausted = false;
		}

		public override bool MoveTo(int row, int column)
		{
			if (this.dimension.MoveTo(row, column))
			{
				if (this.cache != null && this.cache.IsFull())
				{
					this.current = this.cache.GetCell(row, column).GetValue();
					return true;
				}
				if (this.source.MoveTo(row, column))
				{
					this.sourceExhausted = false;
					// The source can land on a later filled cell than the target; Compare
					// returning zero means it sits on the dimension's position, otherwise the
					// target is empty and the view waits for the dimension to catch up.
					if (this.dimension.Compare(this.source) == 0)
					{
						this.inSync = true;
						if (this.cache != null)
						{
							ValueHolder holder = this.cache.GetCell(row, column);
							if (holder != null)
							{
								this.current = holder.GetValue();
							}
							else
							{
								holder = new ValueHolder();
								this.current = this.CreateCellValue(this.source.Current);
								this.current.Refresh();
								holder.SetValue(this.current);
								this.cache.SetCell(row, column, holder);
							}
						}
						else
						{
							this.current = this.CreateCellValue(this.source.Current);
						}
						return true;
					}
					this.inSync = false;
					this.EnsureEmptyValue();
					this.current = this.cachedValue.GetValue();
					if (this.cache != null && this.cache.GetCell(row, column) == null)
					{
						this.cache.SetCell(row, column, this.cachedValue);
					}
				}
				else
				{
					// With no filled cell left in the source, every later position is empty until
					// Reset or a successful MoveTo clears the flag.
					this.sourceExhausted = true;
					this.EnsureEmptyValue();
					this.current = this.cachedValue.GetValue();
				}
				return true;
			}
			return false;
		}

		public override bool MoveNext()
		{
			if (this.dimension.MoveNext())
			{
				if (this.cache != null && this.cache.IsFull())
				{
					this.current = this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn()).GetValue();
					return true;
				}
				if (this.sourceExhausted)
				{
					this.EnsureEmptyValue();
					this.current = this.cachedValue.GetValue();
					return true;
				}
				// While in sync the source is advanced with the dimension; when out of sync it
				// already sits ahead on a filled cell, so it stays put and positions are emptied
				// until the dimension reaches it.
				if (this.inSync)
				{
					if (!this.source.MoveNext())
					{
						this.sourceExhausted = true;
						this.EnsureEmptyValue();
						this.current = this.cachedValue.GetValue();
						// Checking for null first stores the shared empty holder only once per
						// cell; each in-range SetCell on SparseCellCache raises its fill count,
						// which IsFull compares with the cell total.
						if (this.cache != null && this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn()) == null)
						{
							this.cache.SetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn(), this.cachedValue);
						}
						return true;
					}
					if (this.dimension.Compare(this.source) != 0)
					{
						this.inSync = false;
						this.EnsureEmptyValue();
						this.current = this.cachedValue.GetValue();
						if (this.cache != null && this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn()) == null)
						{
							this.cache.SetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn(), this.cachedValue);
						}
						return true;
					}
				}
				else
				{
					if (this.dimension.Compare(this.source) != 0)
					{
						this.EnsureEmptyValue();
						this.current = this.cachedValue.GetValue();
						if (this.cache != null && this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn()) == null)
						{
							this.cache.SetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn(), this.cachedValue);
						}
						return true;
					}
					this.inSync = true;
				}
				// Reached only when the source sits on the dimension's position: a cached
				// conversion is reused, or a new one is made, refreshed and stored.
				if (this.cache != null)
				{
					ValueHolder holder = this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn());
					if (holder != null)
					{
						this.current = holder.GetValue();
					}
					else
					{
						holder = new ValueHolder();
						this.current = this.CreateCellValue(this.source.Current);
						this.current.Refresh();
						holder.SetValue(this.current);
						this.cache.SetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn(), holder);
					}
				}
				else
				{
					this.current = this.CreateCellValue(this.source.Current);
				}
				return true;
			}
			return false;
		}

		public override ICellIterator GetRow(int row)
		{
			// A one-row range is its own row, a one-column range answers a row with one cell, and
			// only a true grid asks the subclass for a view over the source's row.
			if (this.dimension.RowCount == 1)
			{
				return this;
			}
			if (this.dimension.ColumnCount == 1)
			{
				return new SingleValueReference(this.GetCell(row, 0));
			}
			return this.CreateView(this.source.GetRow(row));
		}

		public override ICellIterator GetColumn(int column)
		{
			if (this.dimension.ColumnCount == 1)
			{
				return this;
			}
			if (this.dimension.RowCount == 1)
			{
				return new SingleValueReference(this.GetCell(0, column));
			}
			return this.CreateView(this.source.GetColumn(column));
		}

		public override ICellIterator EnableCache()
		{
			if (this.cache != null)
			{
				return this;
			}
			// A source whose MaxRow is below zero has no filled rows, so no cache is made.
			if (this.source.MaxRow() < 0)
			{
				return this;
			}
			if (this.cachedValue == null)
			{
				this.cachedValue = new ValueHolder();
			}
			// The cache covers only the source's filled bounding box, and cachedValue is the
			// holder it gives back for cells outside it, as SparseCellCache does.
			if (this.source.RowCount == 1)
			{
				this.cache = new ColumnCache(this.source.MinColumn(), this.source.MaxColumn(), this.cachedValue);
			}
			else if (this.source.ColumnCount == 1)
			{
				this.cache = new RowCache(this.source.MinRow(), this.source.MaxRow(), this.cachedValue);
			}
			else
			{
				this.cache = new SparseCellCache(this.source.MinRow(), this.source.MinColumn(), this.source.MaxRow(), this.source.MaxColumn(), this.cachedValue);
			}
			return this;
		}

		private readonly ICellIterator source;

		private bool inSync = true;

		private bool sourceExhausted;
	}
}
