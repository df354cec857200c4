/*
 * Carries one comment trigger's id and six permission-style flags in the shape the API returns.
 * Serializer is an expression tree that copies a data-layer trigger into this shape and renames
 * two fields along the way. Or merges two instances flag by flag.
 */
using System;
using System.Linq.Expressions;

namespace BelriZo.Business.Api
{
    ///<serializer-surface/>
    public class CommentTriggerForApi
    {
        public Guid Id { get; set; } 
        public bool ViewPassword { get; set; } 
        public bool ViewOffline { get; set; } 
        public bool ModifyEntries { get; set; } 
        public bool MoveEntries { get; set; } 
        public bool ModifyFolders { get; set; } 
        public bool MoveFolders { get; set; }

        /// <summary>
        /// Built as an expression tree rather than a delegate, so it can be compiled or translated
        /// by a LINQ provider. ViewEntryPassword maps to ViewPassword and ModifyFolderNames maps to
        /// ModifyFolders.
        /// </summary>
        public static Expression<Func<Data.ICommentTrigger, CommentTriggerForApi>> Serializer {
            get
            {
                return
                    model => new CommentTriggerForApi  {
                        Id = model.Id,
                        ViewPassword = model.ViewEntryPassword,
                        ViewOffline = model.ViewOffline,
                        ModifyEntries = model.ModifyEntries,
                        MoveEntries = model.MoveEntries,
                        ModifyFolders = model.ModifyFolderNames,
                        MoveFolders = model.MoveFolders,
                    };
            }
        }

        /* Used to combine triggers from multiple predecessor etc. */
        public static CommentTriggerForApi Or(CommentTriggerForApi lhs, CommentTriggerForApi rhs) {
            // The result gets Guid.Empty because it is a merge, not a stored trigger. Each flag is
            // true when either input has it, so ViewOffline true and false gives true. Neither
            // argument may be null, since both are dereferenced.
            return new CommentTriggerForApi {
                Id = Guid.Empty,
                ViewPassword = lhs.ViewPassword || rhs.ViewPassword,
                ViewOffline = lhs.ViewOffline || rhs.ViewOffline,
                ModifyEntries = lhs.ModifyEntries || rhs.ModifyEntries,
                MoveEntries = lhs.MoveEntries || rhs.MoveEntries,
                ModifyFolders = lhs.ModifyFolders || rhs.ModifyFolders,
                MoveFolders = lhs.MoveFolders || rhs.MoveFolders,
            };
        }
    }
}
