/*
 * Collects link annotations and named destinations, then ResolveLinks binds each named link to the
 * destination stored under its name, matched case-insensitively, and has every link write its
 * destination. Destinations must be added before ResolveLinks runs; a name with no entry sets a
 * null destination.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace App.Nodes
{
	internal class LinkRegistry
	{
		internal ArrayList links;

		internal Hashtable destinationsByName;

		internal LinkRegistry()
		{
			links = new ArrayList();
			destinationsByName = CollectionsUtil.CreateCaseInsensitiveHashtable();
		}

		internal void AddLink(LinkAnnotation link)
		{
			try
			{
				links.Add(link);
			}
			catch (Exception)
			{
			}
		}

		internal void AddDestination(string name, XyzDestination destination)
		{
			try
			{
				// A repeated name replaces the earlier destination.
				destinationsByName[name] = destination;
			}
			catch (Exception)
			{
			}
		}

		internal void ResolveLinks(ResolveContext context)
		{
			for (int i = 0; i < links.Count; i++)
			{
				LinkAnnotation link = (LinkAnnotation)links[i];
				if (link.HasName())
				{
					link.Destination = (XyzDestination)destinationsByName[link.GetName()];
				}
				link.WriteDestination(context);
			}
		}
	}
}
