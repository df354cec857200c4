using System;
using System.Linq.Expressions;
using Castle.ActiveRecord;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Concrete class for RoleBase
    /// </summary>
    [ActiveRecord(Lazy = true)]
    public class Role : RoleBase
    {
        /// <summary>
        /// Local roles (no directory) keep their bare name; others get "@" plus the directory alias.
        /// </summary>
        public static readonly Expression<Func<IRole, string>> DirectoryQualifiedNameExpr = role => role.Directory == null ? role.Name : role.Name + "@" + role.Directory.Alias;

        /// <summary>
        /// A directory role without a unique directory id has lost its link to the directory; local roles never do.
        /// </summary>
        public static readonly Expression<Func<IRole, bool>> IsDisconnectedExpr = role => role.Directory != null && String.IsNullOrEmpty(role.UniqueDirectoryId);

        /// <summary>
        /// The data entity is the business layer's role object.
        /// </summary>
        public override IRole ToBusinessLayerObject()
        {
            return this;
        }
    }
}
