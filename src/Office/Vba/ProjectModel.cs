using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Office.Vba
{
	/// <summary>
	/// A workbook's VBA project: its name and settings, its modules, and the lines of the PROJECT
	/// stream. Source is kept in the Windows-1252 code page.
	/// </summary>
	internal class ProjectModel
	{
		internal ProjectSysKind sysKind = ProjectSysKind.Win32;

		internal Encoding encoding = Encoding.GetEncoding(1252);

		/// <summary>
		/// The project name.
		/// </summary>
		internal string name = "VBAProject";

		/// <summary>
		/// The description.
		/// </summary>
		internal string description = "";

		/// <summary>
		/// The help file path and its second copy.
		/// </summary>
		internal string helpFile = "";

		internal string helpFile2 = "";

		/// <summary>
		/// The help topic.
		/// </summary>
		internal int helpTopic;

		/// <summary>
		/// The library flags.
		/// </summary>
		internal int libFlags;

		/// <summary>
		/// The major and minor version.
		/// </summary>
		internal int majorVersion = 1;

		internal short minorVersion;

		/// <summary>
		/// The conditional compilation constants.
		/// </summary>
		internal string constants = "";

		/// <summary>
		/// The reference records, each as its encoded bytes; null for none.
		/// </summary>
		internal ArrayList references;

		/// <summary>
		/// The [Host Extender Info] lines.
		/// </summary>
		internal ProjectPropertyList hostExtenderInfo = new ProjectPropertyList();

		/// <summary>
		/// The [Workspace] lines.
		/// </summary>
		internal WorkspaceList workspace = new WorkspaceList();

		private List<ModuleInfo> modules = new List<ModuleInfo>();

		private Guid id = Guid.NewGuid();

		internal ProjectModel()
		{
			this.hostExtenderInfo.Add(new ProjectProperty("&H00000001", "{3832D640-CF90-11CF-8E43-00A0C911005A};VBE;&H00000000"));
		}

		/// <summary>
		/// The modules.
		/// </summary>
		internal List<ModuleInfo> GetModules()
		{
			return this.modules;
		}

		/// <summary>
		/// Adds a standard module with the code given; it opens in the editor's first window place.
		/// </summary>
		internal void AddModule(string name, string code)
		{
			this.modules.Add(new ModuleInfo(name, code, this.encoding));
			this.workspace.Add(new WorkspaceEntry(name, "0, 0, 0, 0, C"));
		}

		/// <summary>
		/// The project's lines of the PROJECT stream: its id, one line per module, its name and
		/// help topic.
		/// </summary>
		internal ProjectPropertyList Properties
		{
			get
			{
				ProjectPropertyList list = new ProjectPropertyList();
				list.Add(new ProjectProperty("ID", "\"" + this.id.ToString("B").ToUpperInvariant() + "\""));
				foreach (ModuleInfo module in this.modules)
				{
					list.Add(new ProjectProperty("Module", module.name));
				}
				list.Add(new ProjectProperty("Name", "\"" + this.name + "\""));
				list.Add(new ProjectProperty("HelpContextID", "\"" + this.helpTopic + "\""));
				list.Add(new ProjectProperty("VersionCompatible32", "\"393222000\""));
				return list;
			}
		}
	}
}
