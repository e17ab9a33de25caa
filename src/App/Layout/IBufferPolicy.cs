namespace App.Layout
{
	/// <summary>
	/// Decides how many bytes a block needs: Seek offers the room there is (-1 for none) and says
	/// whether it is enough; Position then gives the size to use.
	/// </summary>
	internal interface IBufferPolicy
	{
		bool Seek(int target);

		[System.Runtime.CompilerServices.SpecialName]
		int Position();
	}
}
