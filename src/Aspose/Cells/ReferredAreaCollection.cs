/*
 * Stores ReferredArea items in a list, either appended as given by AddRaw or added by Add only
 * when no stored area already contains it.
 */
using System;
using System.Collections;
using Aspose.Cells;

namespace Aspose.Cells;

/// <summary>
/// Represents a collection of <see cref="ReferredArea" />.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
public class ReferredAreaCollection : CollectionBase
{
	private bool isEnabled = true;

	internal ReferredAreaCollection(bool enabled)
	{
		isEnabled = enabled;
	}

	internal ReferredAreaCollection()
	{
		isEnabled = true;
	}

	internal void AddRaw(ReferredArea area)
	{
		InnerList.Add((object)area);
	}

	/// <summary>
	/// Adds area to the collection.
	/// </summary>
	internal void Add(ReferredArea area)
	{
		for (int i = 0; i < Count; i++)
		{
			// Null entries are skipped. If any stored area contains the new one, nothing is added.
			// An existing smaller area is not removed when a larger one covering it arrives.
			if (this[i] != null && this[i].Contains(area))
			{
				return;
			}
		}
		InnerList.Add((object)area);
	}

	public ReferredArea this[int index] => (ReferredArea)InnerList[index];
}
