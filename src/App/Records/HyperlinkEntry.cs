/*
 * Holds one hyperlink's display text, reference, subaddress, target and target mode. Index stays
 * -1 until something sets it, and an optional registry entry can gain a reference through
 * GetIndex. The four-argument constructor rewrites external drive-letter paths into file URLs.
 */
using System;
using App.Drawing.Placement;
using Aspose.Cells;
namespace App.Records
{
	internal class HyperlinkEntry
	{
		internal string DisplayText;

		internal string Reference;

		internal string Subaddress;

		internal string Target;

		internal string TargetMode;

		internal int Index;

		internal OleImageEntry registry;

		internal byte[] data;

		internal HyperlinkEntry()
		{
			this.Reference = null;
			this.Subaddress = null;
			this.Target = null;
			this.TargetMode = null;
			this.Index = -1;
		}

		/// <summary>
		/// With refresh, the registry entry gains a reference before Index is read.
		/// </summary>
		internal int GetIndex(bool refresh)
		{
			int result;
			if (refresh && this.registry != null)
			{
				this.registry.AddReference();
			}
			result = this.Index;
			return result;
		}

		internal HyperlinkEntry(string reference, string subaddress, string target, string targetMode)
		{
			this.Reference = reference;
			this.Subaddress = subaddress;
			if ((object)targetMode != null && targetMode.Equals("External") && (object)target != null && target.Length > 3 && target[1] == ':')
			{
				if (target[2] == '/' || target[2] == '\\')
				{
					if ((target[0] >= 'a' && target[0] <= 'z') || (target[0] >= 'A' && target[0] <= 'Z'))
					{
						target = "file:///" + target;
					}
				}
			}
			this.Target = target;
			this.TargetMode = targetMode;
			this.Index = -1;
		}
	}
}
