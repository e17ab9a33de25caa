/*
 * Plain holder for one name and value pair written under the Workspace section.
 */
namespace Office.Vba {
    internal class WorkspaceEntry {
        internal string Name;
        internal string Value;

        internal WorkspaceEntry(string name, string value) {
            this.Name = name;
            this.Value = value;
        }
    }
}
