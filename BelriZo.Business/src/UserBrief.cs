/*
 * Id, display name and a disambiguating label for a user.
 */
using System;
using BelriZo.Business.Data;
using Pleasant.Extensions;

namespace BelriZo.Business
{
    public class UserBrief
    {
        public UserBrief() { }

        public UserBrief(IUser user)
        {
            if(user == null) throw new ArgumentNullException(nameof(user));
            Id = user.Id;
            DisplayName = user.DisplayName;
            // E.g. display name Ann with user name ann gives "Ann (ann)" for a local user and "Ann
            // (ann@corp)" for a directory with alias corp.
            DetailedName = user.Directory == null 
                ? $"{user.DisplayName} ({user.UserName})" 
                : $"{user.DisplayName} ({user.UserName}@{user.Directory.Alias})";
        }

        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        public string DetailedName { get; set; }
    }
}
