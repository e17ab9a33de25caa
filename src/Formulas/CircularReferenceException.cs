using System;

namespace Formulas
{
	/// <summary>
	/// Thrown when a cell is met again while it is being calculated, or the stack of cells being
	/// calculated is full.
	/// </summary>
	internal class CircularReferenceException : Exception
	{
		internal CircularReferenceException() : base("Circular reference")
		{
		}
	}
}
