/*
 * Default behaviour for expressions that already hold a single value. Calculating or dereferencing
 * returns the object itself, its size is one row by one column, and SingleValueReference wraps it
 * as a reference. Conversions to number or boolean dereference first: an empty result maps to a
 * default, a different object is asked in turn, and the object itself yields null. Equality
 * compares the category and then the raw value.
 */
using System;
using System.Text;

using App.Calculation;
using Aspose.Cells;

namespace Formulas
{
	internal abstract class ValueBase : IExpression
	{
		public abstract void ToString(StringBuilder builder, CalcContext2 context);

		public abstract byte GetTypeCode();

		public abstract CalcResultType GetValueCategory();

		public abstract object GetRawValue();

		public virtual ArgumentKind GetValueMode()
		{
			return ArgumentKind.Value;
		}
		public virtual ArgumentKind GetValueModeIn(CalcContext2 context)
		{
			return this.GetValueMode();
		}
		public virtual object GetRawValueIn(CalcContext2 context)
		{
			return this.GetRawValue();
		}

		public virtual bool IsVolatile(CalcContext2 context)
		{
			return false;
		}
		public virtual IExpression Calculate(CalcContext2 context)
		{
			return this;
		}
		public virtual IExpression Dereference(CalcContext2 context)
		{
			return this;
		}

		public virtual bool IsSingleValue()
		{
			return true;
		}
		public virtual IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool flag)
		{
			// A single value always fills one row and one column.
			dims[0] = 1;
			dims[1] = 1;
			return this;
		}
		public virtual IExpression GetRow(int[] dims, CalcContext2 context)
		{
			dims[0] = 1;
			return this;
		}
		public virtual IExpression GetColumn(int[] dims, CalcContext2 context)
		{
			dims[0] = 1;
			return this;
		}
		public virtual NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			IExpression dereferenced = this.Dereference(context);
			NumberValue result;
			// An empty value converts to 0 only when the mode has option bit 4.
			if (dereferenced == null)
			{
				if (FormulaOperations.HasOptionBit4(mode))
				{
					result = NumberValue.Zero;
				}
				else
				{
					result = null;
				}
			}
			else if (dereferenced != this)
			{
				result = dereferenced.GetNumberValue(context, mode);
			}
			else
			{
				// Dereferencing gave back this object, so there is nothing further to ask and no
				// number results.
				result = null;
			}
			return result;
		}
		public virtual ResultKind GetResultKind(CalcContext2 context)
		{
			IExpression dereferenced = this.Dereference(context);
			ResultKind result;
			if (dereferenced != null && dereferenced != this)
			{
				result = dereferenced.GetResultKind(context);
			}
			else
			{
				result = null;
			}
			return result;
		}
		public virtual BooleanValue GetBooleanValue(CalcContext2 context)
		{
			IExpression dereferenced = this.Dereference(context);
			BooleanValue result;
			if (dereferenced == null)
			{
				// An empty value reads as FALSE.
				result = FalseValue.Instance;
			}
			else if (dereferenced != this)
			{
				result = dereferenced.GetBooleanValue(context);
			}
			else
			{
				result = null;
			}
			return result;
		}
		public virtual ICellIterator CreateReference(CalcContext2 context, bool flag)
		{
			return new SingleValueReference(this);
		}

		public virtual string ToString(CalcContext2 context)
		{
			StringBuilder stringBuilder = new StringBuilder();
			this.ToString(stringBuilder, context);
			return stringBuilder.ToString();
		}

		public override string ToString()
		{
			// Passes a null context, so ToString(builder, context) overrides must accept null, as
			// the error classes here do by ignoring it.
			return this.ToString(null);
		}

		public virtual bool IsReference()
		{
			return false;
		}

		public virtual void Refresh()
		{
		}

		public virtual ValueHolder GetValueHolder()
		{
			return null;
		}

		public virtual void SetValueHolder(ValueHolder holder)
		{
		}

		public virtual bool IsEqualTo(IExpression other)
		{
			// Values of different categories never match. After that, both raw values must be null
			// or be equal by Equals.
			if (other.GetValueCategory() != this.GetValueCategory())
			{
				return false;
			}
			object value = this.GetRawValue();
			object otherValue = other.GetRawValue();
			if (value != null)
			{
				if (otherValue == null)
				{
					return false;
				}
				if (!value.Equals(otherValue))
				{
					return false;
				}
			}
			else if (otherValue != null)
			{
				return false;
			}
			return true;
		}
		public virtual IExpression MatchValue(IExpression other)
		{
			if (this.IsEqualTo(other))
			{
				return this;
			}
			return null;
		}
	}
}
