/*
 * Provides one shared factory that turns a CacheItem into the value record matching the runtime
 * type of its Value.
 */
using System;
using System.Threading;
using RangeModels;

namespace BiffRecords
{
	internal class ValueRecordFactory : BinaryRecord
	{
		private static ValueRecordFactory instance = null;

		private static object syncRoot = new object();

		private ValueRecordFactory()
		{
		}

		/// <summary>
		/// Creates the instance on first use under a lock.
		/// </summary>
		internal static ValueRecordFactory GetInstance()
		{
			if (ValueRecordFactory.instance == null)
			{
				object obj;
				Monitor.Enter(obj = ValueRecordFactory.syncRoot);
				try
				{
					// Checked again inside the lock so that a thread which waited on it reuses the
					// instance already created.
					if (ValueRecordFactory.instance == null)
					{
						ValueRecordFactory.instance = new ValueRecordFactory();
					}
				}
				finally
				{
					Monitor.Exit(obj);
				}
			}
			return ValueRecordFactory.instance;
		}

		internal BinaryRecord CreateRecord(CacheItem item)
		{
			BinaryRecord result = null;
			// double, int and long all become NumberValueRecord. Other values are tested as
			// string, bool, DateTime, then null. Anything left becomes ObjectValueRecord.
			if (!(item.Value is double) && !(item.Value is int) && !(item.Value is long))
			{
				if (item.Value is string)
				{
					result = new StringValueRecord(item);
				}
				else if (item.Value is bool)
				{
					result = new BoolValueRecord(item);
				}
				else if (item.Value is DateTime)
				{
					result = new DateValueRecord(item);
				}
				else if (item.Value == null)
				{
					result = new BlankValueRecord(item);
				}
				else
				{
					result = new ObjectValueRecord(item);
				}
			}
			else
			{
				result = new NumberValueRecord(item);
			}
			return result;
		}
	}

}
