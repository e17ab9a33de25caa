/*
 * Holds one unsigned value, settable and readable, whose kind reported through the ITypedValue
 * interface is fixed at const_10.
 */
using System;

namespace App.Nodes
{
	internal class ConstantValue : ITypedValue
	{
		// Fields
		private uint value;

		internal ConstantValue()
		{
		}

		ValueKind ITypedValue.Type
		{
			get
			{
				return ValueKind.const_11;
			}
		}
		
		public uint GetValue()
		{
			return this.value;
		}

		public void SetValue(uint newValue)
		{
			this.value = newValue;
		}
    }

}
