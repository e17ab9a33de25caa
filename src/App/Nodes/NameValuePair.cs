/*
 * Pairs a name string with a value string as a small, mutable value type.
 */
namespace App.Nodes
{
    internal struct NameValuePair
    {
        internal NameValuePair(string name, string value)
        {
            Name = name;
            Value = value;
        }

        internal string Name;

        internal string Value;
    }
}
