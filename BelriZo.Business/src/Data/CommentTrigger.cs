/*
 * Defines the concrete comment-trigger record, which is stored in the CredObjAction hierarchy
 * under the discriminator value "CommentTrigger". All of its mapped data and its required-comment
 * collection come from CommentTriggerBase. It also groups string constants that name actions.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.ComponentModel.DataAnnotations;
using MelveTec;
using Pleasant.Templating;
using Pleasant.Processing;
using BeltaTor.Model;
using Pleasant.VirtualFileSystem;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;

namespace BelriZo.Business.Data
{
    // this is mostly a 'marker', we only set this to value "CommentTrigger" on db level
    [ActiveRecord(Lazy = true, DiscriminatorValue = "CommentTrigger")]
    public class CommentTrigger : CommentTriggerBase
    {
        #region ctor

        /// <summary>
        /// ActiveRecord needs a public parameterless constructor to create instances; all setup
        /// happens in the base constructors.
        /// </summary>
        public CommentTrigger()
        {
        }

        #endregion ctor

        /// <summary>
        /// Each constant's value is spelled exactly like its identifier, so keep them identical
        /// when adding one.
        /// </summary>
        public struct Actions
        {
            public const string ViewEntryPassword = "ViewEntryPassword";

            public const string ModifyEntries = "ModifyEntries";
            public const string ModifyFolderNames = "ModifyFolderNames";

            public const string DeleteEntries = "DeleteEntries";
            public const string DeleteFolders = "DeleteFolders";

            public const string MoveEntries = "MoveEntries";
            public const string MoveFolders = "MoveFolders";
       
            public const string GrantPermissions = "GrantPermissions";

            public const string ViewOffline = "ViewOffline";
            public const string ModifyCommentSettings = "ModifyCommentSettings";
            public const string ModifyProxySettings = "ModifyProxySettings";
            public const string ModifyNotificationSettings = "ModifyNotificationSettings";
            public const string ModifyPasswordAutoChangeSettings = "ModifyPasswordAutoChangeSettings";
        }
    }
}
