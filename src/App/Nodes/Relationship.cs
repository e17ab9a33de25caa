/*
 * Read-only record of one package relationship. It holds an id, a type and a target, each passed
 * to a not-null check when the object is built, plus a flag that marks an external target.
 */
using System;

namespace App.Nodes
{
    internal class Relationship
    {
        public Relationship(string id, string type, string target, bool isExternal)
        {
            App.Helpers.ArgumentChecks.EnsureNotNull(id, "id");
            App.Helpers.ArgumentChecks.EnsureNotNull(type, "type");
            App.Helpers.ArgumentChecks.EnsureNotNull(target, "target");
            this.id = id;
            this.target = target;
            this.type = type;
            // The flag is stored as given, and the target string is never compared with it.
            this.isExternal = isExternal;
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Unlike Id and Type, the target and the external flag are exposed as methods, so callers
        /// must invoke them with parentheses.
        /// </summary>
        public string Target()
        {
            return target;
        }

        public bool IsExternal()
        {
            return isExternal;
        }

        private readonly string id;

        private readonly string type;

        private readonly string target;

        private readonly bool isExternal;
    }
}
