/*
 * Stores setting values in a list keyed by SettingKey and finds them by a linear scan that
 * compares keys with ==. Set overwrites the value of an existing key and appends only for a new
 * key. Copy merges another collection into this one through Set, and ContentEquals compares counts
 * first, then each key's value.
 */
using System;
using System.Collections;

namespace App.CellTools
{
	internal class SettingCollection : CollectionBase
	{
		/// <summary>
		/// The first item whose key matches is updated. Because Set never appends a key that is
		/// already present, each key appears at most once when the list is only filled through Set.
		/// </summary>
		internal void Set(SettingKey key, object value)
		{
			if (base.InnerList.Count > 0)
			{
				foreach (SettingItem item in base.InnerList)
				{
					if (item.key == key)
					{
						item.object_0 = value;
						return;
					}
				}
			}
			SettingItem newItem = new SettingItem();
			newItem.key = key;
			newItem.object_0 = value;
			base.InnerList.Add(newItem);
		}

		/// <summary>
		/// Null is returned both for a missing key and for a key stored with a null value; Find
		/// tells the two apart.
		/// </summary>
		internal object Get(SettingKey key)
		{
			if (base.InnerList.Count > 0)
			{
				foreach (SettingItem item in base.InnerList)
				{
					if (item.key == key)
					{
						return item.object_0;
					}
				}
			}
			return null;
		}

		internal SettingItem Find(SettingKey key)
		{
			if (base.InnerList.Count > 0)
			{
				foreach (SettingItem item in base.InnerList)
				{
					if (item.key == key)
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Keys already present keep their position and take the source's value; new keys are
		/// appended.
		/// </summary>
		internal void Copy(SettingCollection source)
		{
			foreach (SettingItem item in source)
			{
				Set(item.key, item.object_0);
			}
		}

		internal bool ContentEquals(SettingCollection other)
		{
			if (Count != other.Count)
			{
				return false;
			}
			foreach (SettingItem item in base.InnerList)
			{
				SettingItem match = other.Find(item.key);
				// Values are compared with != on object, so this checks reference identity and not
				// value equality.
				if (match == null || item.object_0 != match.object_0)
				{
					return false;
				}
			}
			return true;
		}
	}
}
