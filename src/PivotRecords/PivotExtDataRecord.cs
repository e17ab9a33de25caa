/*
 * Builds a variable-length record from either a PivotSourceBlock or a FilterField: a two-byte
 * formula length, a two-byte item count, then the formula bytes. Both constructors set Length
 * before allocating recordData, because the buffer size is taken from it.
 */
using System;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotExtDataRecord : RecordBase
	{
		internal PivotExtDataRecord(PivotSourceBlock block)
		{
			SetCode(249);
			if (block.formulaData != null)
			{
				// A 10-byte formula gives a 14-byte record; without a formula only the 4-byte
				// header is written.
				SetLength((short) ((int) block.formulaData.Length + 4));
			}
			else
			{
				SetLength(4);
			}
			recordData = new byte[Length];
			if (block.formulaData != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) block.formulaData.Length), 0, recordData, 0, 2);
			}
			// A null rangeReferences leaves the count bytes at zero.
			if (block.rangeReferences != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) block.rangeReferences.Count), 0, recordData, 2, 2);
			}
			if (block.formulaData != null)
			{
				Array.Copy(block.formulaData, 0, recordData, 4, block.formulaData.Length);
			}
		}

		/// <summary>
		/// This uses the same layout as the block overload, taking its count from discreteGroups.
		/// </summary>
		internal PivotExtDataRecord(FilterField filterField)
		{
			SetCode(249);
			if (filterField.formulaTokens != null)
			{
				SetLength((short) (filterField.formulaTokens.Length + 4));
			}
			else
			{
				SetLength(4);
			}
			recordData = new byte[Length];
			if (filterField.formulaTokens != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) filterField.formulaTokens.Length), 0, recordData, 0, 2);
			}
			// A null discreteGroups leaves bytes 2–3 at zero.
			if (filterField.discreteGroups != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) filterField.discreteGroups.Count), 0, recordData, 2, 2);
			}
			if (filterField.formulaTokens != null)
			{
				Array.Copy(filterField.formulaTokens, 0, recordData, 4, filterField.formulaTokens.Length);
			}
		}
	}
}
