namespace App.Nodes
{
	/// <summary>
	/// Moves through the pages of the render context it belongs to.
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
