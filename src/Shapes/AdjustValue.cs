namespace Shapes
{
	/// <summary>
	/// One adjust value of a legacy drawing shape: the drawing property id it was stored under
	/// (327 to 336 for the first to tenth adjust value) and its value on the 21600-unit grid.
	/// </summary>
	internal class AdjustValue
	{
		private int id;

		internal int Value;

		internal AdjustValue()
		{
		}

		internal AdjustValue(int id, int value)
		{
			this.id = id;
			this.Value = value;
		}

		internal int GetPropertyId()
		{
			return this.id;
		}

		internal void SetPropertyId(int id)
		{
			this.id = id;
		}
	}
}
