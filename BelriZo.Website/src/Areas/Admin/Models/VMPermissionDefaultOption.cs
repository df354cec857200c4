/*
 * Copies a permission set's id and name into a flat pair. It has no parameterless constructor, so
 * the default MVC model binder cannot create it.
 */
using System;
using BelriZo.Business;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMPermissionDefaultOption
    {
        public Guid Id { get; set; }
        public String Name { get; set; }

        public VMPermissionDefaultOption(PermissionSet model)
        {
            Id = model.Id;
            Name = model.Name;
        }
    }
}
