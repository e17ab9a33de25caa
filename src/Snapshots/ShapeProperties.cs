/*
 * Pairs a shape with its property table and reads entries from the table by numeric id, cast to
 * ushort.
 */
using Aspose.Cells.Drawing;
using App.Drawing.Placement;

namespace Snapshots;

internal class ShapeProperties
{
	private Shape shape;

	private App.Drawing.Placement.ShapeProperties properties;

	internal ShapeProperties(Shape shape, App.Drawing.Placement.ShapeProperties properties)
	{
		this.properties = properties;
		this.shape = shape;
	}

	internal App.Drawing.Placement.ShapeProperties Properties()
	{
		return properties;
	}

	internal int GetPropertyValue(int id)
	{
		// Both overloads cast the id to ushort and pass 0 as the second argument of GetIntValue.
		return Properties().GetIntValue((ushort)id, 0);
	}

	internal int GetPropertyValue(ShapePropertyId id)
	{
		return Properties().GetIntValue((ushort)id, 0);
	}

	internal bool HasProperty(ShapePropertyId id)
	{
		return Properties()[(ushort)id] != null;
	}

	internal bool HasProperty(int id)
	{
		return Properties()[(ushort)id] != null;
	}

	/// <summary>
	/// Counts how many of the nine ids from 327 through 335 have an entry, so the result ranges
	/// from 0 to 9.
	/// </summary>
	internal int CountProperties()
	{
		int num = 0;
		for (ushort num2 = 327; num2 < 336; num2 = (ushort)(num2 + 1))
		{
			if (Properties()[num2] != null)
			{
				num++;
			}
		}
		return num;
	}
}
