/*
 * Defines the permission that grants creating and editing templates, exposing a fixed identifier,
 * a display name, a description and a single category.
 */
using System.Collections.Generic;
using Pleasant.Authorization;

namespace Pleasant.Templating.Mvc
{
    public class AdministerTemplatesPermission : Permission
    {
        public const string Id = "12A7A698-DF8B-4459-BCA5-8B7232371D10";

        public override string Identifier
        {
            get { return Id; }
        }

        public override string Name
        {
            get { return "Administer Templates"; }
        }

        public override string Description
        {
            get { return "Allows the user to create and edit templates."; }
        }

        /// <summary>
        /// An iterator that yields one category, "Admin"; each enumeration produces a fresh
        /// sequence.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<string> Category
        {
            get { yield return "Admin"; }
        }
    }
}
