namespace App.Nodes
{
	/// <summary>
	/// A link on a page to a named destination, which LinkRegistry looks up before the link is
	/// written.
	/// </summary>
	internal class LinkAnnotation
	{
		private string name;

		internal XyzDestination Destination;

		internal LinkAnnotation(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Whether the link goes to a named destination.
		/// </summary>
		internal bool HasName()
		{
			return this.name != null;
		}

		internal string GetName()
		{
			return this.name;
		}

		/// <summary>
		/// Writes the link's destination entry; a name that found no destination writes none.
		/// </summary>
		internal virtual void WriteDestination(ResolveContext context)
		{
			if (this.Destination != null)
			{
				context.Writer.Write("/Dest ");
				this.Destination.WriteTo(context.Writer);
			}
		}
	}
}
