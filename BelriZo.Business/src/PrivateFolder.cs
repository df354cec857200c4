/*
 * Read-only row describing a user's private folder, built from IUser through SelectExpr; the
 * Display attributes take their labels from website resources.
 */
using System;
using BelriZo.Localization;
using Pleasant.Extensions;
using Pleasant.Reflection;
using BelriZo.Business.Data;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;

namespace BelriZo.Business
{
    [ReadOnly(true)]
    public class PrivateFolder
    {
        /// <summary>
        /// Kept as an expression tree so a LINQ provider can translate it inside a query. Directory
        /// users get name@alias, e.g. user1@corp, and local users get the bare name. HasFolder is
        /// true when the user has at least one private credential group.
        /// </summary>
        public static readonly Expression<Func<IUser, PrivateFolder>> SelectExpr = user => new PrivateFolder
        {
            Id = user.Id,
            FullName = user.DisplayName,
            UserName = user.Directory == null ? user.UserName : user.UserName + "@" + user.Directory.Alias,
            HasFolder = user.PrivateCredentialGroups.Any()
        };

        public Guid Id { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "FullName")]
        public string FullName { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "PrivateFolderUserName")]
        public string UserName { get; set; }
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "PrivateFolderExistsForUser")]
        public bool HasFolder { get; set; }
    }
}
