namespace App.Nodes
{
	/// <summary>
	/// The page navigator a render context makes with itself; nothing asks it anything, so it
	/// keeps only its context.
	/// </summary>
	internal class Navigator
	{
		private PageContext context;

		internal Navigator(PageContext context)
		{
			this.context = context;
		}
	}
}
