/*
 * Defines an attribute that carries one boolean flag, fixed when the attribute is constructed.
 */
namespace App.Helpers
{
	using System;

	internal class EnabledAttribute : Attribute
	{
		#region Fields

		public readonly bool Enabled;

		#endregion

		#region Constructors

		public EnabledAttribute(bool enabled)
		{
			this.Enabled = enabled;
		}
		#endregion
	}
}
