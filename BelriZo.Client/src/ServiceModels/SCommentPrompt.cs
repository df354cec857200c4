/*
 * Flags that say which view, modify or move actions require a usage comment before they proceed.
 */
namespace BelriZo.Client.ServiceModels
{
    public class SCommentPrompt
    {
        public bool AskForCommentOnViewPassword;
        public bool AskForCommentOnViewOffline;
        public bool AskForCommentOnModifyEntries;
        public bool AskForCommentOnMoveEntries;
        public bool AskForCommentOnMoveFolders;
        public bool AskForCommentOnModifyFolders;

        /// <summary>
        /// Sets each flag to false explicitly, which matches the field defaults, so only the
        /// server's data turns a prompt on.
        /// </summary>
        public SCommentPrompt()
        {
            AskForCommentOnViewPassword = false;
            AskForCommentOnViewOffline = false;
            AskForCommentOnModifyEntries = false;
            AskForCommentOnMoveEntries = false;
            AskForCommentOnModifyFolders = false;
            AskForCommentOnMoveFolders = false;
        }
    }
}
