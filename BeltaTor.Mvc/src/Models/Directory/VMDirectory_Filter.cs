/*
 * Holds one attribute/value filter row for a directory query, with a negation flag. In the
 * key/value form the flag is encoded as a '!' prefix on the attribute name.
 */
namespace BeltaTor.Mvc.Models.Directory
{
    using BeltaTor.DirectoryServices;
    using BeltaTor.Mvc.Localization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    
    public class VMDirectory_Filter
    {
        public VMDirectory_Filter() { }
        public VMDirectory_Filter(string attribute, string filter)
        {
            // A leading '!' marks negation, so "!cn" gives Attribute "cn" with Not set.
            // FirstOrDefault yields '\0' for an empty string, so "" passes through unchanged. A
            // null attribute throws.
            if (attribute.FirstOrDefault() == '!')
            {
                this.Not = true;
                attribute = attribute.Substring(1);
            }
            this.Attribute = attribute;
            this.Filter = filter;

            return;
        }

        public VMDirectory_Filter(string attribute, string filter, bool not)
        {
            this.Attribute = attribute;
            this.Filter = filter;
            this.Not = not;

            return;
        }

        [Display(Name = "LDAPAttribute", ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Attribute { get; set; }
        public string Filter { get; set; }
        public bool Not { get; set; }

        public bool IsValidFilter()
        {
            // Both attribute and filter need non-whitespace text.
            return !string.IsNullOrWhiteSpace(this.Attribute) && !string.IsNullOrWhiteSpace(this.Filter);
        }

        public KeyValuePair<string, string> ToModel()
        {
            // Reverses the two-string constructor: with Not set and Attribute "cn", the key
            // becomes "!cn".
            return new KeyValuePair<string, string>((this.Not ? "!" : "") + this.Attribute, this.Filter);
        }
    }
}
