/*
 * Carries one permission set's id and four access flags as the API returns them. Serializer maps
 * the data-layer permission set into this shape, and Or merges two sets into their combined
 * rights.
 */
using System;
using System.Linq.Expressions;

namespace BelriZo.Business.Api
{
    ///<serializer-surface/>
    public class PermissionSetForApi
    {
        public Guid Id { get; set; }
        public bool ModifyEntries { get; set; }
        public bool ViewEntryContents { get; set; }
        public bool ViewEntryNames { get; set; }
        public bool ViewFolders { get; set; }

        /// <summary>
        /// An expression tree, so it can be compiled or used by a LINQ provider. All four flags
        /// copy across under the same names.
        /// </summary>
        public static Expression<Func<Data.IPermissionSet, PermissionSetForApi>> Serializer {
            get
            {
                return
                    model => new PermissionSetForApi {
                        Id = model.Id,
                        ModifyEntries = model.ModifyEntries,
                        ViewEntryContents = model.ViewEntryContents,
                        ViewEntryNames = model.ViewEntryNames,
                        ViewFolders = model.ViewFolders,
                    };
            }
        }

        /* Used to combine permissions from multiple groups etc. */
        public static PermissionSetForApi Or(PermissionSetForApi lhs, PermissionSetForApi rhs)
        {
            // Id becomes Guid.Empty because the merged set is not stored. Each right is granted
            // when either side grants it: ViewFolders false with true gives true. Both arguments
            // must be non-null.
            return new PermissionSetForApi {
                Id = Guid.Empty,
                ModifyEntries = lhs.ModifyEntries || rhs.ModifyEntries,
                ViewEntryContents = lhs.ViewEntryContents || rhs.ViewEntryContents,
                ViewEntryNames = lhs.ViewEntryNames || rhs.ViewEntryNames,
                ViewFolders = lhs.ViewFolders || rhs.ViewFolders,
            };
        }
    }
}
