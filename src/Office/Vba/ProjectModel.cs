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

		internal Encoding encoding_0 = Encoding.GetEncoding(1252);

		/// <summary>
		/// The project name.
		/// </summary>
		internal string string_0 = "VBAProject";

		/// <summary>
		/// The description.
		/// </summary>
		internal string string_1 = "";

		/// <summary>
		/// The help file path and its second copy.
		/// </summary>
		internal string string_2 = "";

		internal string string_3 = "";

		/// <summary>
		/// The help topic.
		/// </summary>
		internal int int_0;

		/// <summary>
		/// The library flags.
		/// </summary>
		internal int int_1;

		/// <summary>
		/// The major and minor version.
		/// </summary>
		internal int int_2 = 1;

		internal short short_0;

		/// <summary>
		/// The conditional compilation constants.
		/// </summary>
		internal string string_4 = "";

		/// <summary>
		/// The reference records, each as its encoded bytes; null for none.
		/// </summary>
		internal ArrayList arrayList_0;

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
			this.modules.Add(new ModuleInfo(name, code, this.encoding_0));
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
					list.Add(new ProjectProperty("Module", module.string_0));
				}
				list.Add(new ProjectProperty("Name", "\"" + this.string_0 + "\""));
				list.Add(new ProjectProperty("HelpContextID", "\"" + this.int_0 + "\""));
				list.Add(new ProjectProperty("VersionCompatible32", "\"393222000\""));
				return list;
			}
		}
	}
}
