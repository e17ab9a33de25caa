/*
 * Plain holder pairing a property name with its text value, both freely assignable fields.
 */
namespace Office.Vba {
    internal class ProjectProperty {
        internal string Name;
        internal string Value;

        internal ProjectProperty(string name, string value) {
            this.Name = name;
            this.Value = value;
        }
    }
}
