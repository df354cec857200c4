using System;
using BelriZo.Business.PasswordProfile;

namespace BelriZo.Website.Areas.Admin.Models
{
    /// <summary>
    /// A password generation profile as a row of the profiles grid; the id travels as text.
    /// </summary>
    public class VMPasswordProfile
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Length { get; set; }
        public bool Uppercase { get; set; }
        public bool Lowercase { get; set; }
        public bool Digits { get; set; }
        public bool Symbols { get; set; }

        public VMPasswordProfile()
        {
        }

        public VMPasswordProfile(PasswordProfile profile)
        {
            Id = profile.Id.ToString();
            Name = profile.Name;
            Length = profile.Length;
            Uppercase = profile.Uppercase;
            Lowercase = profile.Lowercase;
            Digits = profile.Digits;
            Symbols = profile.Symbols;
        }

        /// <summary>
        /// A new row has no id yet: it gets the empty id.
        /// </summary>
        public PasswordProfile ToBusinessObject()
        {
            Guid id;
            return new PasswordProfile
            {
                Id = Guid.TryParse(Id, out id) ? id : Guid.Empty,
                Name = Name,
                Length = Length,
                Uppercase = Uppercase,
                Lowercase = Lowercase,
                Digits = Digits,
                Symbols = Symbols
            };
        }
    }
}
