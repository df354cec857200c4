/*
 * Full credential group carrying the same extras as SCredential. Children and Credentials hide the
 * base lists with typed versions, so code working through CredentialGroupServiceModel sees
 * different fields from code using SCredentialGroup.
 */
using System.Collections.Generic;

namespace BelriZo.Client.ServiceModels
{
    public class SCredentialGroup : CredentialGroupServiceModel
    {
        public Dictionary<string, string> CustomUserFields;
        public Dictionary<string, string> CustomApplicationFields;
        public List<SAttachment> Attachments;
        public new List<SCredentialGroup> Children;
        public new List<SCredential> Credentials;
        public List<STag> Tags;
        public bool HasModifyEntriesAccess;
        public bool HasViewEntryContentsAccess;
        public SCommentPrompt CommentPrompts;

        /// <summary>
        /// Children and Credentials are not set here and stay null unless assigned or deserialized.
        /// </summary>
        public SCredentialGroup()
        {
            CustomUserFields = new Dictionary<string, string>();
            CustomApplicationFields = new Dictionary<string, string>();
            Attachments = new List<SAttachment>();
            Tags = new List<STag>();
            CommentPrompts = new SCommentPrompt();
        }
    }
}
