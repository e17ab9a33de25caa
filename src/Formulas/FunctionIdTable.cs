/*
 * Maps function names to small integer identifiers and gives -1 for any name the table lacks. The
 * exact name is tried first, so a correctly cased key costs one lookup.
 */
using System;

using Aspose.Cells;

namespace Formulas
{
	internal abstract class FunctionIdTable
	{
		private static System.Collections.Hashtable functionIds;

		public static int GetFunctionId(string functionName)
		{
			string name = null;
			object id = FunctionIdTable.functionIds[functionName];
			int result;
			if (id != null)
			{
				result = (int)id;
			}
			else
			{
				// A miss retries in upper case with a leading "_XLFN." removed, so "_xlfn.days"
				// becomes "DAYS" and maps to 2.
				name = functionName.ToUpper();
				if (name.StartsWith("_XLFN."))
				{
					name = name.Substring(6);
				}
				id = FunctionIdTable.functionIds[name];
				if (id != null)
				{
					result = (int)id;
				}
				else
				{
					result = -1;
				}
			}
			return result;
		}

		static FunctionIdTable()
		{
			FunctionIdTable.functionIds = new System.Collections.Hashtable();
			FunctionIdTable.functionIds.Add("WORKDAY.INTL", 1);
			FunctionIdTable.functionIds.Add("NETWORKDAYS.INTL", 0);
			FunctionIdTable.functionIds.Add("DAYS", 2);
			FunctionIdTable.functionIds.Add("XIRR", 3);
			FunctionIdTable.functionIds.Add("CONVERT", 4);
		}
	}
}
