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
		internal bool method_5()
		{
			return this.name != null;
		}

		internal string method_3()
		{
			return this.name;
		}

		/// <summary>
		/// Writes the link's destination entry; a name that found no destination writes none.
		/// </summary>
		internal virtual void vmethod_1(ResolveContext context)
		{
			if (this.Destination != null)
			{
				context.Writer.Write("/Dest ");
				this.Destination.WriteTo(context.Writer);
			}
		}
	}
}
