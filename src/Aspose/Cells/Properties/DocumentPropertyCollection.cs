using System;
using System.Collections;
using System.Runtime.InteropServices;
using CompoundFiles;
using App.Helpers;

namespace Aspose.Cells.Properties
{
	/// <summary>
	/// Class that represents Aspose.Cells.Workbook Document Properties
	/// </summary>
	[ComVisible(true)]
	public abstract class DocumentPropertyCollection : IEnumerable
	{
		/// <summary>
		/// Holds DocumentProperty items in insertion order; the int indexer and IndexOf use
		/// positions in this list.
		/// </summary>
		private ArrayList properties = new ArrayList();

		/// <summary>
		/// Number of properties contained in this collection.
		/// </summary>
		public int Count => properties.Count;

		/// <summary>
		/// Indexer with property name.
		/// </summary>
		public virtual DocumentProperty this[string name]
		{
			get
			{
				// A null or empty name throws CellsException. A name that is not found returns
				// null instead of throwing.
				if (ArgumentChecks.IsNotNullOrEmpty(name))
				{
					ArgumentChecks.EnsureNotNull(name, "name");
					for (int i = 0; i < properties.Count; i++)
					{
						DocumentProperty documentProperty = (DocumentProperty)properties[i];
						// Names are compared after ToLower, so "Title" and "TITLE" find the same
						// entry. If names repeat, the first match wins.
						if (documentProperty.Name.ToLower() == name.ToLower())
						{
							return documentProperty;
						}
					}
					return null;
				}
				throw new CellsException(ExceptionType.InvalidOperator, "The argument cannot be null or empty string.");
			}
		}

		/// <summary>
		/// Indexer with the index of the property.
		/// </summary>
		public DocumentProperty this[int index] => (DocumentProperty)properties[index];

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>The IEnumerator for the System.Collections.IEnumerable interface.</returns>
		public IEnumerator GetEnumerator()
		{
			return properties.GetEnumerator();
		}

		/// <summary>
		/// There is no duplicate-name check, so adding an existing name leaves two entries.
		/// </summary>
		internal DocumentProperty Add(PropertyType type, int id, string name, object value, bool isLink)
		{
			DocumentProperty documentProperty = new DocumentProperty(this, type, id, name, value, isLink);
			properties.Add(documentProperty);
			return documentProperty;
		}

		/// <summary>
		/// Determines whether the specified property is contained in this collection.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>True if the specified property is contained in this collection,otherwise false.</returns>
		public bool Contains(string name)
		{
			int num = IndexOf(name);
			return num != -1;
		}

		/// <summary>
		/// Gets the property's index in this collection.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>Property's index in this collection.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < properties.Count; i++)
			{
				DocumentProperty documentProperty = (DocumentProperty)properties[i];
				if (documentProperty.Name.ToLower() == name.ToLower())
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes the specified property from the collection.
		/// </summary>
		/// <param name="name">Property name.</param>
		public void Remove(string name)
		{
			ArgumentChecks.EnsureNotNull(name, "name");
			int index = IndexOf(name);
			// A name that is not in the collection is ignored without error.
			if (index != -1)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes the property at the specified index in this collection.
		/// </summary>
		/// <param name="index">The index of property to remove.</param>
		public void RemoveAt(int index)
		{
			DocumentProperty documentProperty = this[index];
			properties.RemoveAt(index);
			// Scans the list after the removal, so entries past the removed slot have already
			// moved down by one.
			for (int i = 0; i < Count; i++)
			{
				DocumentProperty linkedProperty = this[i];
				// Only the first property linked to the removed property's Id is dropped, because
				// the scan stops there.
				if (linkedProperty.IsLink && linkedProperty.GetLinkSourceId() == documentProperty.Id)
				{
					properties.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Clears the entire collection.
		/// </summary>
		public void Clear()
		{
			properties.Clear();
		}
	}
}
