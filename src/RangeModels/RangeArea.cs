/*
 * Holds one row span and a flag, written out by RangeAreaRecord.
 */
namespace RangeModels
{
	internal class RangeArea
	{
		internal ushort FirstRow;

		internal ushort LastRow;

		internal ushort Flag;
	}

}
