/*
 * Small id-and-name summary of a role.
 */
using System;
using BelriZo.Business.Data;
using Pleasant.Extensions;

namespace BelriZo.Business
{
    public class RoleBrief
    {
        public RoleBrief() { }

        public RoleBrief(IRole role)
        {
            if (role == null) throw new ArgumentNullException(nameof(role));
            Id = role.Id;
            Name = role.Name;
            // Directory roles show name@alias, e.g. Admins@corp; local roles show just the name.
            DetailedName = role.Directory == null ? role.Name : $"{role.Name}@{role.Directory.Alias}";
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DetailedName { get; set; }
    }
}
